using UnityEngine;

//Script do funcionamento dos inimigos base
//Possui os metodo padrões para inputs de jogador
//Player utiliza esse script pra determinar as 'TAG' dos inimigos

public class BaseEnemy : Character
{
    #region Variaveis

    [Header("Base Enemy")]
    public bool isBoss; //Determina se o inimigo é um chefe
    public bool isEvent; //Determina se o inimigo faz parte de um evento
    public bool isSpawn; //Determina se o inimigo é gerado pelo chefe
    public Transform playerPos; //Armazena o Transform do jogador
    public EventsManager eventsManager; //Armazena informações do evento atual
    public EnemySpawner enemySpawner; //Armazena o LocalDeSpawn
    public GameObject[] dropItems; //Lista os itens que podem ser dropados pelo inimigo
    private float extraSpeed = 3f; //Determina se o inimio ficara 'RUNNING' no player

    //Variaveis que determinam o aumendo do inimigo a cada evento
    [SerializeField] private int moveIncrease = 5; // a cada X eventos
    [SerializeField] private int healthIncrease = 2; // a cada X eventos
    [SerializeField] private float randomSpeed = 0.4f; //Determina a margem do random do movimento do inimigo apos o aumento de velocidade

    [Header("Freeze Controller")]
    public float speedFactor = 1f; //Speed debuffs
    public float slowDuration = 2f; //Slow debuffs

    #endregion

    #region Unity Methods
    private void Start()
    {
        BaseEnemyStart();
    }

    #endregion

    #region Custom Methods
    //Metodo para inicializar os valores caso o inimigo seja spawnado pelo boss
    public virtual void BaseEnemyStart()
    {
        eventsManager = FindObjectOfType<EventsManager>();
        // Minions spawned by a boss skip the event scaling, so they stay weak no matter how many
        // events have passed.
        if (!isSpawn)
        {
            // Integer division: with healthIncrease 2 and 5 events the boss gains 2 health, and
            // with one event it gains nothing.
            maxHealth += (eventsManager.eventsCount / healthIncrease); //Determina se o inimigo esta em evento aumenta os stats
            // Both operands are whole numbers, so the bonus moves in steps: 7 events with
            // moveIncrease 5 give 1, not 1.4.
            moveSpeed += (eventsManager.eventsCount / moveIncrease);
        }
        // The random spread is applied after the scaling, so a slow enemy can end up with a
        // smaller speed than its base value.
        moveSpeed += Random.Range(-randomSpeed, randomSpeed); //Random da speed do inimigo
        // Health is set after maxHealth has been raised, so the enemy starts at its scaled
        // maximum.
        health = maxHealth; //Reinicia a vida do inimigo
        myRB = GetComponent<Rigidbody>(); //Acesso ao RB
        FindPlayer(); //Localiza o jogador
    }

    #endregion

    //Metodo para ler os inputs do movimento do inimigo
    private void Update()
    {
        Rotate();
        Move();
    }

    //Metodo de virar o inimigo em direção ao player
    public virtual void Rotate()
    {
        transform.LookAt(playerPos);
    }

    //Metodo pra localizar a posição do player no mapa
    public void FindPlayer()
    {
        // Throws if no Player exists in the scene when the enemy starts.
        playerPos = FindObjectOfType<Player>().gameObject.transform;
    }

    //Metodo para inimigo se movimentar em direção ao player
    public virtual void Move()
    {
        if (Vector3.Distance(playerPos.position, transform.position) >= 15f)
        {
            // Far enemies get a speed boost, for example speed 4 becomes 7 at 15 metres or more,
            // so they reach the player sooner.
            extraSpeed = 3f; //Caso o inimigo estejá fora dos 15 metros de alcance, causa um BOOST de velocidade para facilitar o encontro
        }
        else { extraSpeed = 0f; }

        //Determina a direção do inimigo a partir da normalização do vetor direção
        Vector3 direction = playerPos.position - transform.position;
        direction.Normalize();
        // speedFactor scales the total speed, boost included, so a slow of 0.5 also halves the
        // catch-up boost.
        myRB.velocity = direction * (moveSpeed + extraSpeed) * speedFactor;
    }

    //Funcao que determina o dano que o player exerce no inimigo
    public override void TakeDamage()
    {
        base.TakeDamage();
        AudioController.instance.PlaySFX(3);
        if (health <= 0)
        {
            // Only enemies that are not boss spawns count toward ending the wave.
            if (!isSpawn) //Caso o inimigo não seja "Spawn", aumento do contador de inimigos mortos determina o fim do 'Wave'
            {
                IncreaseCount(); 
            }
            // Destroy takes effect at the end of the frame, so the sound and drop below still run
            // and can read the position.
            Destroy(gameObject);
            AudioController.instance.PlaySFX(5);
            Drop(); //Script pra dropar itens do player
        }

    }

    //Determina se o inimigo faz parte de um evento e executa a ação para incrementar o contador de inimigos mortos
    public virtual void IncreaseCount()
    {
        // Normal enemies raise the kill counter, while event enemies lower the count of event
        // enemies still alive.
        if (!isEvent)
        {
            eventsManager.EnemyCountIncrease(); //Incrementa o contador de inimigos mortos
        }
        else { eventsManager.EnemyEventDecrease(); }
    }


    public override void RecoverHealth()
    {
        base.RecoverHealth();
    }

    //Caso o inimigo colida com o jogador, ele chama a função de dano
    private void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.tag == "Player")
        {
            collision.gameObject.GetComponent<Player>().TakeDamage();
        }
    }

    //Metodo pra randomizar o drop de itens do player
    public virtual void Drop()
    {
        // dropChance is a probability from 0 to 1; with 1 an item always drops and with 0 one
        // drops almost never.
        if (PlayerStats.instance.dropChance >= Random.Range(0f, 1f))
        {
            // Needs at least one item in dropItems, or the index is out of range.
            Instantiate(dropItems[Random.Range(0, dropItems.Length)], transform.position, Quaternion.identity);
        }
    }

}
