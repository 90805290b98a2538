using UnityEngine;

//Classe base dos personagens: jogador, inimigos e cristais
//Guarda a vida, a velocidade e o tiro comuns a todos

public class Character : MonoBehaviour
{
    #region Variaveis

    [Header("Character")]
    public int health; //Vida atual
    public int maxHealth; //Vida maxima
    public float moveSpeed; //Velocidade de movimento
    public float shootCooldown; //Tempo entre os disparos
    public Rigidbody myRB; //Acesso ao RB

    [Header("Shooting")]
    [SerializeField] protected Transform[] gunTransform; //Posições das armas
    [SerializeField] protected GameObject bulletPrefab; //Prefab do projetil
    protected float cooldownTimer; //Timer do disparo

    [Header("Damage")]
    [SerializeField] protected GameObject damageParticle; //Particle de dano
    [SerializeField] protected float particleRange; //Raio dos particles no corpo

    #endregion

    #region Custom Methods

    //Perde um ponto de vida; as classes filhas acrescentam sons, particles e a morte
    public virtual void TakeDamage()
    {
        health--;
    }

    //Recupera um ponto de vida, nunca acima do maximo
    public virtual void RecoverHealth()
    {
        if (health < maxHealth)
        {
            health++;
        }
    }

    //Dispara um projetil de cada arma a cada [shootCooldown]
    public virtual void Shoot()
    {
        cooldownTimer += Time.deltaTime;
        if (cooldownTimer >= shootCooldown)
        {
            for (int i = 0; i < GunsInUse(); i++)
            {
                FireBullet(gunTransform[i]);
            }
            cooldownTimer = 0;
        }
    }

    //Quantas armas disparam
    protected virtual int GunsInUse()
    {
        return gunTransform.Length;
    }

    //Cria o projetil na arma, na direção para onde ela aponta
    protected virtual Bullet FireBullet(Transform gun)
    {
        GameObject newBullet = Instantiate(bulletPrefab, gun.position, gun.rotation);
        Bullet bullet = newBullet.GetComponent<Bullet>();
        bullet.direction = gun.forward;
        return bullet;
    }

    #endregion
}
