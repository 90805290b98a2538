using UnityEngine;
using UnityEngine.UI;

//Script do veiculo do jogador
//Movimento pelos inputs, tiro, especial escolhido no menu e vida com a sua UI

public class Player : Character
{
    #region Variaveis

    [Header("Player")]
    public bool isInvincible; //Não recebe dano
    public bool loseControl; //Não se move nem dispara
    public float xMinClamp = -20f, xMaxClamp = 20f; //Limites da arena em X
    public float zMinClamp = -12f, zMaxClamp = 12f; //Limites da arena em Z

    [Header("Guns")]
    public int gunNumb = 1; //Armas em uso
    public int piercingBullet; //Inimigos que cada projetil atravessa
    [SerializeField] private GameObject firstGunModel; //Modelo de duas armas
    [SerializeField] private GameObject secondGunModel; //Modelo de até quatro armas
    [SerializeField] private Transform[] secondGunTransform; //Armas do segundo modelo

    [Header("Special")]
    public float maxSpecial = 10f; //Carga para o especial
    public float special; //Carga atual
    public Slider[] specialSlider; //Barras do especial
    public GameObject specialIcon; //Aviso de especial pronto
    [SerializeField] private SpecialType specialType; //Especial do veiculo escolhido
    [SerializeField] private GameObject shieldObject; //Escudo do especial Shield
    [SerializeField] private float shieldDuration = 3f; //Duração do escudo
    [SerializeField] private float explosionRadius = 6f; //Raio do especial Explosive

    [Header("Health")]
    public Slider healthSlider; //Barra de vida
    [SerializeField] private Image healthFill; //Preenchimento da barra de vida
    [SerializeField] private Color lowHealthColor = Color.red; //Cor com pouca vida
    [SerializeField] private Color fullHealthColor = Color.green; //Cor com a vida cheia
    [SerializeField] private GameObject loseCanvas; //Tela de derrota

    #endregion

    #region Unity Methods

    private void Start()
    {
        myRB = GetComponent<Rigidbody>();
        specialType = SpecialSingleton.instance.GetSpecialType();
        //Proxima fase ou reinicio: aplica os status guardados; senão guarda os do inicio da fase
        if (PlayerStats.instance.transferStats)
        {
            PlayerStats.instance.SetPlayerStats();
        }
        else
        {
            health = maxHealth;
            PlayerStats.instance.GetPlayerStats();
        }
        healthSlider.maxValue = maxHealth;
        for (int i = 0; i < specialSlider.Length; i++)
        {
            specialSlider[i].maxValue = maxSpecial;
        }
        UpdateHealth();
        UpdateColors();
        UpdateSpecial();
    }

    private void Update()
    {
        if (loseControl)
        {
            return;
        }
        Move();
        if (Input.GetButton("Fire1"))
        {
            Shoot();
        }
        if (special < maxSpecial)
        {
            special = Mathf.Min(special + Time.deltaTime, maxSpecial);
            UpdateSpecial();
        }
        if (Input.GetButtonDown("Jump") && special >= maxSpecial)
        {
            UseSpecial();
        }
    }

    #endregion

    #region Custom Methods

    //Move pelos eixos, vira para a direção do movimento e fica dentro da arena
    private void Move()
    {
        Vector3 input = new Vector3(Input.GetAxis("Horizontal"), 0, Input.GetAxis("Vertical"));
        myRB.velocity = input * moveSpeed;
        if (input != Vector3.zero)
        {
            transform.rotation = Quaternion.LookRotation(input);
        }
        Vector3 pos = transform.position;
        transform.position = new Vector3(Mathf.Clamp(pos.x, xMinClamp, xMaxClamp), pos.y, Mathf.Clamp(pos.z, zMinClamp, zMaxClamp));
    }

    //Dispara só das primeiras [gunNumb] armas
    protected override int GunsInUse()
    {
        return Mathf.Min(gunNumb, gunTransform.Length);
    }

    protected override Bullet FireBullet(Transform gun)
    {
        Bullet bullet = base.FireBullet(gun);
        bullet.piercing = piercingBullet;
        return bullet;
    }

    //Uma arma a mais (power up); a partir de 3 troca o modelo
    public void GunChange()
    {
        gunNumb++;
        if (gunNumb >= 3)
        {
            ReplaceGun();
        }
    }

    //Troca o modelo de duas armas pelo de quatro, que passa a disparar
    public void ReplaceGun()
    {
        firstGunModel.SetActive(false);
        secondGunModel.SetActive(true);
        gunTransform = secondGunTransform;
    }

    //Usa o especial do veiculo e esvazia a carga
    private void UseSpecial()
    {
        special = 0;
        UpdateSpecial();
        switch (specialType)
        {
            case SpecialType.Shield:
                isInvincible = true;
                shieldObject.SetActive(true);
                Invoke("EndShield", shieldDuration);
                break;

            case SpecialType.Explosive:
                foreach (Collider hit in Physics.OverlapSphere(transform.position, explosionRadius))
                {
                    Character enemy = hit.GetComponent<Character>();
                    if (hit.CompareTag("Enemy") && enemy != null)
                    {
                        enemy.TakeDamage();
                    }
                }
                break;

            case SpecialType.Line:
                //Um disparo à frente que atravessa todos os inimigos
                FireBullet(transform).piercing = int.MaxValue;
                break;
        }
    }

    private void EndShield()
    {
        isInvincible = false;
        shieldObject.SetActive(false);
    }

    //Barras do especial e aviso de especial pronto
    public void UpdateSpecial()
    {
        for (int i = 0; i < specialSlider.Length; i++)
        {
            specialSlider[i].value = special;
        }
        specialIcon.SetActive(special >= maxSpecial);
    }

    //Enche a carga do especial (SpecialPickup)
    public void RecoverSpecial()
    {
        special = maxSpecial;
        UpdateSpecial();
    }

    //Perde um ponto de vida; com 0 perde o controle e mostra a tela de derrota
    public override void TakeDamage()
    {
        if (isInvincible || health <= 0)
        {
            return;
        }
        base.TakeDamage();
        UpdateHealth();
        UpdateUIHealth();
        UpdateColors();
        if (health <= 0)
        {
            loseControl = true;
            myRB.velocity = Vector3.zero;
            loseCanvas.SetActive(true);
            Time.timeScale = 0f;
        }
    }

    public void UpdateHealth()
    {
        healthSlider.value = health;
    }

    public void UpdateUIHealth()
    {
        FindObjectOfType<GameplayCanvas>().UpdateUIHealth();
    }

    //Cor da barra de vida entre a cor de pouca vida e a de vida cheia
    public void UpdateColors()
    {
        healthFill.color = Color.Lerp(lowHealthColor, fullHealthColor, (float)health / maxHealth);
    }

    #endregion
}
