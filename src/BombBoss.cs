using UnityEngine;

//Script do Comportamento do Chefe Bomba;
//Possui o comportamento de se mover na direção do player e parar a uma certa distancia de ataque
//Trama o script da classe BASE, incluindo assim, as varieveis e metodos ja existentes

public class BombBoss : BaseEnemy
{
    #region Variaveis
    [Header("Bomb Boss")]
    [SerializeField] private GameObject explosiveEnemy; //Prefab de inimigo
    [SerializeField] private Animator myAnimator; //Controle de Animação
    [SerializeField] private Transform spawnPoint; //Posição de spawn para o inimigo da instanciaçao
    [SerializeField] private float explosionDelay = 3f; //Delay para a instanciação do
    [SerializeField] private float range = 10f; //Range Ranged de ataque do boss Bomb

    #endregion

    #region Unity Methods

    private void Start()
    {
        BaseEnemyStart();
        //Invoca de forma repetida o metodo de spawn
        InvokeRepeating("SpawnEnemy", 0f, explosionDelay);
    }
    private void Update()
    {
        Rotate();
        Move();
    }

    #endregion

    #region Custom Methods

    //Metodo de movimentação do inimigo em direção ao player e sua parada para o ataque
    public override void Move()
    {
        Vector3 direction = playerPos.position - transform.position;
        //Determina a distancia do inimigo em relação ao player
        float distance = Vector3.Distance(playerPos.position, transform.position);
        //Caso esteja fora do Range do ataque, executa a movimentação em DIREÇÃO ao player
        if(distance > range)
        {
            base.Move();
        }
        else
        {
            //Caso esteja proximo de mais, executa a movimentação OPOSTA ao player
            if(distance < range - 2)
            {
                myRB.velocity = direction.normalized * moveSpeed * -1 * speedFactor;
            }
            else
            {
                //Caso esteja na REDE do ataque, movimenta o inimigo lateralmente
                myRB.velocity = transform.right * moveSpeed * speedFactor;
            }
        }
    }
   
    //Sobreescreve a funcionalidade de Dano
    //Chama a mesma função da BASE, mas, acresenta o particle de impacto no inimigo
    public override void TakeDamage()
    {
        base.TakeDamage();
        // The base call may destroy the boss at zero health; the particle is still created this
        // frame.
        Instantiate(damageParticle, spawnPoint.position, damageParticle.transform.rotation);
    }


    //Metodo de Spawn de inimigo chamado a cada [Delay]
    private void SpawnEnemy()
    {
        myAnimator.SetTrigger("SpawnEnemy"); //Executa a animação do chefe
        GameObject newEnemy = Instantiate (explosiveEnemy, spawnPoint.position, Quaternion.identity); //Instancia o inimigo novo
        // Marked as a spawn so killing it does not count toward the wave or receive event scaling.
        newEnemy.GetComponent<BaseEnemy>().isSpawn = true; //Determina o novo inimigo como SPAWN
    }

    #endregion
}
