using UnityEngine;

//Script do Comportamento do Chefe Umbra;
//Possui a maquina de estados pra seu comportamento, execução de ataques e gerenciado do ZERO do game manager
//Script super comentado, caso comentario não represente a ação, o agradecimento irá para o BUGISMO na ação
//Trama o script da classe BASE, incluindo assim, as varieveis e metodos ja existentes


public class CrownBoss : BaseEnemy
{
    #region Variaveis

    [Header("Boss")]
    [SerializeField] private float stateTimer; //Timer comum dos estados
    [SerializeField] private CrownState currentState; //Estado atual
    [SerializeField] private float gunsRotateSpeed = 15f; //Velocidade de rotação do boss
    [SerializeField] private GameObject guns; //Objeto do corpo
    [SerializeField] private bool isDefeated; //Se o jogador venceu

    [Header("Shooting State")]
    [SerializeField] private float shootDuration = 3f; //Duração do estado de tiroteio

    [Header("Summon State")]
    [SerializeField] private Transform[] spawners; //Posições para spawn
    [SerializeField] private float summonCD = 1f; //Cooldown de spawn
    [SerializeField] private GameObject[] enemiesToSummon; //Lista de inimigos
    private float summonTimer; //Spawn timer
    [SerializeField] private int summonCount; //Contador de spawn
    [SerializeField] private int summonsToEnd; //Total de spawns até finalizar estado

    [Header("Explosion State")]
    [SerializeField] private GameObject explosionPrefab; //Prefab de explosivos
    [SerializeField] private int explosionNumber; //Número de explosivos
    [SerializeField] private int explosionsCount; //Contador de explosivos
    private float explosionTimer; //Timer para os explosivos
    [SerializeField] private float explosionCD = 2.8f; //Cooldown do explosivo
    [SerializeField] private int explosionsToEnd = 2; //Explosão até finalizar o estado
    [SerializeField] private float positionX = 19f;
    [SerializeField] private float positionZ = 10f;

    [Header("Shield State")]
    [SerializeField] private GameObject shield; //Objeto do escudo
    [SerializeField] private bool isShielded; //Se possui o escudo ou não
    [SerializeField] private float shieldCD; //CD do escudo ao quebrar
    private float shieldTimer; //Timer do CD

    [Header("Victory")]
    [SerializeField] private GameObject winCanvas; //Canvas de vitoria do boss umbra
    [SerializeField] private Player playerScript; //Player comum
    [SerializeField] private ParticleSystem defeatParticles; //Particle da morte do boss
    [SerializeField] private ParticleSystem transitionParticles; //Particle da transição
    [SerializeField] private GameObject nextBoss; //Objeto do próximo boss
    [SerializeField] private float winDelay = 2f; //Delay do certificado de vitória

    #endregion

    #region UnityMethods

    private void Start()
    {
    }

    private void Update()
    {
        if (!isDefeated)
        {
            // The timer keeps running in every state, but CheckState reads it only to end
            // Shooting.
            stateTimer += Time.deltaTime;
            CheckState(); //Metodo que gerencia os estados;
            switch (currentState)
            {
                case CrownState.Shooting:
                    Shoot();
                    RotateGuns();
                    break;
                case CrownState.Summon:
                    SummonEnemies();
                    break;
                case CrownState.Explosion:
                    Explosion();
                    break;
                case CrownState.Shield:
                    CreateShield();
                    break;
            }
        }
    }

    #endregion

    #region Custom Methods

    #region FSM
    //Metodo que randomiza as possibilidades de estados (Activator)
    public void CheckState()
    {
        // The next state is chosen only when Shooting expires; the other states end by themselves.
        if (stateTimer >= shootDuration && currentState == CrownState.Shooting)
        {
            stateTimer = 0f;
            int rand = Random.Range(0, 100);
            Debug.Log(rand);
            //Caso o randomizador der uma quantidade baixa de Random, o mesmo irá ignorar o estado.
            //O estado de [Summon] unico unico a ser ignorado caso de certas condições
            if (rand <= 30 && FindObjectsOfType<BaseEnemy>().Length == 1) //O script ira procurar se ha algum inimigo na cena, e com isso, ele verifica se tem apenas 'ele' na cena.
            {
                currentState = CrownState.Summon;
            }
            else if (rand > 30 && rand <= 60)
            {
                currentState = CrownState.Explosion;
            }
            else
            {
                currentState = CrownState.Shooting;
            }
        }
        else
        {
            //Caso a boss fique em estado shield a quantidade X de tempo. Ele ira desativar o mesmo e aplicar um tempo de cooldown pra re-ativalo
            if (!shield.activeSelf)
            {
                shieldTimer += Time.deltaTime;
                if(shieldTimer >= shieldCD)
                {
                    isShielded = false;
                    shieldTimer = 0f;
                }
            }

            //Caso o boss esteja a baixo de 'X%' de vida. Ele invoca o estado de ativação do shield
            if (health <= 0.4f * maxHealth && !isShielded)
            {
                stateTimer = 0f;
                currentState = CrownState.Shield;
            }
        }
    }

    #region Custom States
    #region Shooting State
    public void RotateGuns()
    {
        guns.transform.Rotate(0, gunsRotateSpeed * Time.deltaTime, 0);
    }
    #endregion

    #region Summon State
    public void SummonEnemies()
    {
        summonTimer += Time.deltaTime;
        if (summonTimer >= summonCD)
        {
            //Randomiza o inimigo a ser criado e a posição de instanciação
            //Posteriormente, ele determina o inimigo como 'Spawn' para que não haja contabilizações no sériador de inimigos
            int randEnemy = Random.Range(0, enemiesToSummon.Length);
            int randSpot = Random.Range(0, spawners.Length);
            GameObject newEnemy = Instantiate(enemiesToSummon[randEnemy], spawners[randSpot].position, Quaternion.identity);
            newEnemy.GetComponent<BaseEnemy>().isSpawn = true;
            summonCount++;
            summonTimer = 0f;
        }
        // Checked every frame after spawning, so with summonsToEnd 0 the state ends on the first
        // frame.
        if (summonCount >= summonsToEnd) //Finaliza o estado de invocação e retorna ao status de SHOOTING
        {
            summonCount = 0;
            currentState = CrownState.Shooting;
            stateTimer = 0f;
        }
    }
    #endregion

    #region Explosion State
    public void Explosion()
    {
        //Metodo de ativação de explosão e sua variação de spawn (Mesma lógica do método de SUMMON)
        explosionTimer += Time.deltaTime;
        if(explosionTimer >= explosionCD)
        {
            FireExplosives();
            explosionsCount++;
            explosionTimer = 0f;
        }
        if (explosionsCount >= explosionsToEnd) //Finaliza o estado de invocação e retorna ao status de SHOOTING
        {
            explosionsCount = 0;
            currentState = CrownState.Shooting;
            stateTimer = 0f;
        }
    }

    //Metodo para randomização do raio de explosão e creditação da explosão na posição inicial
    public void FireExplosives()
    {
        // One explosion always lands on the player; the others scatter over a rectangle centred on
        // the world origin.
        Instantiate(explosionPrefab, playerPos.position, explosionPrefab.transform.rotation);
        for (int i = 0; i < explosionNumber; i++)
        {
            float randX = Random.Range(-positionX, positionX);
            float randZ = Random.Range(-positionZ, positionZ);
            // Y is 0 and X and Z are world coordinates, so the spread depends on the arena sitting
            // around the origin.
            Vector3 spot = new Vector3(randX, 0, randZ);
            Instantiate(explosionPrefab, spot, explosionPrefab.transform.rotation);
        }
    }
    #endregion


    #region Shield State

    //Metodo para ativar o escudo quando for requisitado
    //Ele ativa, habilita ele como 'Shielded' e termina o estado, voltando pro tiroteio
    public void CreateShield()
    {
        shield.SetActive(true);
        shieldTimer = 0f;
        isShielded = true;
        // A single-frame state: the shield turns on and the boss goes straight back to Shooting.
        currentState = CrownState.Shooting;
    }


    #endregion


    #endregion

    #endregion

    #region Victory

    //Caso o player mate o boss, ele entra numa rotina que controla sua vitoria e aceita eles as novas variaveis do proximo boss
    public void PlayerVictory()
    {
        AudioController.instance.SwitchBGM(4); //Troca a musica
        // Set first so that Update stops the state machine and any further damage does not trigger
        // victory again.
        isDefeated = true; //Determina o boss como DERROTADO
        //Parar o jogador de se mover
        playerScript = FindObjectOfType<Player>();
        playerScript.isInvincible = true;
        playerScript.loseControl = true;
        playerScript.myRB.velocity = new Vector3(0, 0, 0);
        //Particles e Delay para a troca dos bosses
        Instantiate(defeatParticles, transform.position, defeatParticles.transform.rotation);
        Instantiate(transitionParticles, transform.position, transitionParticles.transform.rotation);
        // Gives the particles time to play before the next boss is enabled.
        Invoke("NextBoss", winDelay);

        //Deleta os inimigos comuns em cena
        GameObject[] enemies = FindObjectsOfType<GameObject>();
        foreach (GameObject item in enemies)
        {
            BaseEnemy enemy = item.GetComponent<BaseEnemy>();
            if (enemy != null)
            {
                // Bosses are left alone, including this one.
                if (!enemy.isBoss)
                {
                    // The minion is damaged before destruction so its death sound and drop still
                    // run; Destroy covers minions that survive the hit.
                    enemy.TakeDamage();
                    Destroy(item);
                }
            }
        }

    }

    //Deleta o 'Um bras' e seta os novos parametros de vida e valores para a proxima cena



    private void NextBoss()
    {
        // The destroy is deferred to the end of the frame, so the code below still runs.
        Destroy(gameObject);
        Debug.Log("Proximo Boss");
        nextBoss.SetActive(true);
        playerScript.isInvincible = false;
        playerScript.loseControl = false;
        // The player is fully healed and control is handed back before the next boss fight begins.
        playerScript.health = playerScript.maxHealth;
        playerScript.UpdateHealth();
        playerScript.UpdateUIHealth();
        playerScript.UpdateColors();
        AudioController.instance.SwitchBGM(5);
    }

    #endregion

    //Metodo randomiza os particles do boss caso ele execute dano


    public override void TakeDamage()
    {
        //Randomiza os particles no corpo do boss
        float randX = Random.Range(-particleRange, particleRange);
        float randZ = Random.Range(-particleRange, particleRange);
        float randY = Random.Range(0f, particleRange);
        Vector3 position = new Vector3(transform.position.x + randX, transform.position.y + randY, transform.position.z + randZ);
        // The boss loses exactly one point per hit, ignoring Character's damage logic.
        health -= 1;
        Instantiate(damageParticle, position, damageParticle.transform.rotation);
        AudioController.instance.PlaySFX(3);
        // A single & works here because both sides are plain booleans; the isDefeated check stops
        // victory from running twice.
        if (health <= 0 & !isDefeated)
        {
            PlayerVictory();
        }

    }

    #endregion

}
