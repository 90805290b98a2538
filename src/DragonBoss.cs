using UnityEngine;

//Script do Comportamento do Chefe Dragão;
//Possui a maquina de estados pra seu comportamento, execução de ataques e gerenciado do ZERO do game manager
//Script do ZERO, o mesmo foi feito a partir do script do Boss (com um comentario em cada variavel)
//Script super comentado, caso comentario não represente a ação, o agradecimento irá para o BUGISMO na ação
//Trama o script da classe BASE, incluindo assim, as varieveis e metodos ja existentes
//Possui uma lógica diferente comparada ao Umbra, logo, o mesmo não possui o estado de [SUMMON]

public class DragonBoss : BaseEnemy
{
    #region Variaveis

    [Header("Dragon Boss")]
    [SerializeField] private float stateTimer; //Timer pros estados
    [SerializeField] private DragonState currentState; //Estado atual
    [SerializeField] private float currentStateDuration; //DURATION atual, esse valor vai se atualizar conforme o estado é mudado
    [SerializeField] private Animator myAnimator; //Animador do boss
    [SerializeField] private Player playerScript; //Script do player

    [Header("Shooting State")]
    [SerializeField] private float shootingDuration; //Duração total do tiroteio
    [SerializeField] private float switchAngle = 40f; //Angulo de Switch nos disparos
    [SerializeField] private GameObject gun; //Objeto da arma
    [SerializeField] private float rotateSpeed; //Velocidade da rotação

    [Header("Breath State")]
    [SerializeField] private float breathDuration; //Duração total do Breath
    [SerializeField] private ParticleSystem breathAttack; //Particle do BreathAttack
    [SerializeField] private GameObject triggerArea; //Area do BreathDamage
    
    [Header("Smash State")]
    [SerializeField] private float smashDuration; //DURATION do estado de Terremoto
    [SerializeField] private GameObject terrainPrefab; //Prefab do ATK de terreno do boss
    [SerializeField] private int terrainNum; //Número total de objetos na area de ataque
    [SerializeField] private float detonationDelay; //Delay entre os ataques

    [Header("Crystal State")]
    [SerializeField] private bool hasCrystals; //Se o boss ja teve os crystais invocados
    [SerializeField] private DragonState saveState; //Estado pra dar voltar no estado que o boss estava
    [SerializeField] private GameObject[] crystalPrefabs; //Crystais a serem invocados no [Crystal State]
    [SerializeField] private bool isInvulnerable; //Se o boss esta invulnerável

    [Header("Victory")]
    [SerializeField] private bool isDefeated; //Se o player venceu
    [SerializeField] private GameObject defeatParticles; //Particle da derrota
    [SerializeField] private float winDelay; //Delay pra ativar o objeto de vitoria
    [SerializeField] private GameObject winCanvas; //Objeto de vitoria


    [SerializeField] private float positionXMax = 19f;
    [SerializeField] private float positionXMin = 8f;
    [SerializeField] private float positionZ = 10f;

    #endregion

    #region UnityMethods
    private void Start()
    {
        // BaseEnemyStart is not called, so the dragon gets no event scaling and no speed
        // randomising.
        health = maxHealth;
        myRB = GetComponent<Rigidbody>();
        FindPlayer();
    }

    private void Update()
    {
        if (!isDefeated)
        {
            stateTimer += Time.deltaTime;
            CheckState();
            switch (currentState)
            {
                case DragonState.Shooting:
                    Shoot();
                    RotateGun();
                    break;
                case DragonState.Breath:
                    Breathing();
                    break;
                case DragonState.Smash:
                    Smashing();
                    break;
                case DragonState.Crystals:
                    Crystaling();
                    break;
            }
        }
        // Runs even after defeat; invulnerability ends only once every crystal has been destroyed.
        if (isInvulnerable && FindObjectsOfType<DragonCrystal>().Length == 0)
        {
            isInvulnerable = false;
        }
    }
    #endregion

    #region CustomMethods

    #region FSM

    public void CheckState()
    {
        //Caso o boss esta com o [health] abaixo de x%, o mesmo vai ser travado no estado de [INVOCAR CRISTAIS]
        if (health <= 0.4f * maxHealth && !hasCrystals)
        {
            saveState = currentState;
            currentState = DragonState.Crystals;
            stateTimer = 0f;
        }

        // currentStateDuration is only set when Shooting is re-rolled. Until then it keeps its
        // Inspector value.
        if (stateTimer >= currentStateDuration && currentState == DragonState.Shooting)
        {
            stateTimer = 0f;
            int rand = Random.Range(0, 100);
            Debug.Log(rand);
            // Breath covers 0 to 40 and Smash 41 to 80, about 41% and 40%; the remaining 81 to 99
            // keeps shooting.
            if (rand <= 40)
            {
                currentState = DragonState.Breath;
            }
            else if (rand > 40 && rand <= 80)
            {
                currentState = DragonState.Smash;
            }
            else
            {
                currentState = DragonState.Shooting;
                currentStateDuration = shootingDuration;
            }
        }
    }


    #region Shooting State
    private void RotateGun()
    {
        // The gun sweeps back and forth between -switchAngle and +switchAngle. DeltaAngle turns
        // 350 degrees into -10 so the check works across the wrap.
        if (Mathf.DeltaAngle(0f, gun.transform.eulerAngles.y) > switchAngle)
        {
            rotateSpeed = -Mathf.Abs(rotateSpeed);
        }
        else if (Mathf.DeltaAngle(0f, gun.transform.eulerAngles.y) < -switchAngle)
        {
            rotateSpeed = Mathf.Abs(rotateSpeed);
        }
        // The rotation is in world space, so the sweep stays horizontal even if the boss is
        // tilted.
        gun.transform.Rotate(0, rotateSpeed * Time.deltaTime, 0,Space.World);
    }
    #endregion


    #region Breath State

   private void Breathing()
    {
        // The trigger is set every frame in this state. The state is left only through
        // ReturnShootState, which the animation calls.
        myAnimator.SetTrigger("BreathFire");
    }
    //Metodo pra ser chamado na animação
    private void BreathFireOn()
    {
        // Called from animation events, which is why these methods can be private.
        breathAttack.Play();
    }

    //Metodo pra ativar o trigger de dano
    private void ActivateBreathTrigger()
    {
        // BreathCollider switches this area off again by itself after its duration.
        triggerArea.SetActive(true);
    }

    #endregion


    #region Smash State

    //Metodo para executar a animação de SMASH
    private void Smashing()
    {
        myAnimator.SetTrigger("ArenaSmash");
    }

    //Metodo chamado na animação
    private void ReturnShootState()
    {
        currentState = DragonState.Shooting;
    }

    //Metodo para criar o raio de ataque ao redor do jogador
    private void DetonateTerrain()
    {
        Instantiate(terrainPrefab, playerPos.position, terrainPrefab.transform.rotation);
        for (int i = 0; i < terrainNum; i++)
        {
            // Negative of the minimum is the lower bound, so X spans -8 to 19 with the defaults,
            // not a ring around the boss.
            float randX = Random.Range(-positionXMin, positionXMax);
            float randZ = Random.Range(-positionZ, positionZ);
            Vector3 spot = new Vector3(randX, 0, randZ);
            Instantiate(terrainPrefab, spot, terrainPrefab.transform.rotation);
        }
    }
    #endregion


    #region Crystal State

    //Metodo para invocar os crystais a partir do estado de [CRYSTAL]
    private void Crystaling()
    {
        // Restores the saved state first; all the crystal work happens within a single frame.
        currentState = saveState;
        for (int i = 0; i < crystalPrefabs.Length; i++)
        {
            // These are activated scene objects, not instances, so each crystal exists only once.
            crystalPrefabs[i].SetActive(true);
        }
        hasCrystals = true;
        isInvulnerable = true;
    }

    #endregion

    #endregion


    #region Damage
    public override void TakeDamage()
    {
        //Caso o boss não seja invulnarável, o UCB pode tomar dano
        if (!isInvulnerable)
        {
            float randX = Random.Range(-particleRange, particleRange);
            float randZ = Random.Range(-particleRange, particleRange);
            float randY = Random.Range(0f, particleRange);
            Vector3 position = new Vector3(transform.position.x + randX, transform.position.y + randY, transform.position.z + randZ);
            health -= 1;
            Instantiate(damageParticle, position, damageParticle.transform.rotation);
            AudioController.instance.PlaySFX(3); //Toca o audio de dano
            if (health <= 0 && !isDefeated)
            {
                PlayerVictory();
            }
        }
        else
        {
            AudioController.instance.PlaySFX(4); //Toca o aviso de invulnarabilidade
        }
    }
    #endregion


    #region Victory

    //Metodo é chamado ao morrer o drágão
    private void PlayerVictory()
    {
        playerScript = FindObjectOfType<Player>();
        playerScript.isInvincible = true;
        playerScript.loseControl = true;
        playerScript.myRB.velocity = new Vector3(0, 0, 0);
        Instantiate(defeatParticles, transform.position, defeatParticles.transform.rotation);
        Invoke("ShowCanvas", winDelay);
        // isDefeated is set after the Invoke, but everything runs in the same frame, so Update
        // sees it next frame.
        isDefeated = true;
        //Deleta os inimigos comuns no mapa
        GameObject[] enemies = FindObjectsOfType<GameObject>();
        foreach (GameObject item in enemies)
        {
            BaseEnemy enemy = item.GetComponent<BaseEnemy>();
            if (enemy != null)
            {
                if (!enemy.isBoss)
                {
                    enemy.TakeDamage();
                    Destroy(item);
                }
            }
        }

    }


    //Metodo pra mostrar o canvas e resetar o jogo
    private void ShowCanvas()
    {
        // The dragon is the final boss: it is not destroyed and no next boss is enabled here.
        winCanvas.SetActive(true);
        Debug.Log("Vitoria");
        AudioController.instance.SwitchBGM(7);
    }
    #endregion
    #endregion
}
