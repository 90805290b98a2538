using UnityEngine;

//Script dos projeteis do jogador e dos inimigos
//Um projetil sem direção fica parado onde foi criado (perigo do HazardEnemy)

public class Bullet : MonoBehaviour
{
    public Vector3 direction; //Direção do movimento
    public float bulletLife = 3f; //Tempo até ser destruido
    public string target = "Enemy"; //TAG que recebe o dano
    [SerializeField] protected float bulletSpeed = 15f; //Velocidade do projetil
    public int piercing; //Quantos inimigos ainda pode atravessar

    private void Start()
    {
        Destroy(gameObject, bulletLife);
    }

    private void Update()
    {
        MoveBullet();
    }

    //Move o projetil na sua direção
    public void MoveBullet()
    {
        transform.position += direction * bulletSpeed * Time.deltaTime;
    }

    //Causa dano no alvo e some, a menos que ainda possa atravessar
    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == target)
        {
            Character character = other.GetComponent<Character>();
            if (character != null)
            {
                character.TakeDamage();
                if (piercing > 0)
                {
                    piercing--;
                }
                else
                {
                    Destroy(gameObject);
                }
            }
        }
    }
}
