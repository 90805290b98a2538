/*
 * An enemy that walks toward the player until it is within detonationRange. It then stops, sets
 * its bomb animation, turns its box collider into a trigger and schedules Explode after
 * explosionDelay. Explode spawns the effect, damages every Player-tagged collider inside
 * explosionRadius and destroys the enemy.
 */
using UnityEngine;

public class ExplosiveEnemy : BaseEnemy
{
    [Header("ExplosiveEnemy")]
    [SerializeField] float detonationRange;
    [SerializeField] float explosionDelay;
    [SerializeField] float explosionRadius;
    [SerializeField] ParticleSystem explosionEffect;
    private BoxCollider mycollider;
    private void Start()
    {
        BaseEnemyStart();
            
    }

    private void Update()
    {
        Rotate();
        Move();
    }

    public override void TakeDamage()
    {
       base.TakeDamage();
    }

    public override void Move()
    {
        if(Vector3.Distance(playerPos.position, transform.position) > detonationRange)
        {
            base.Move();
        }
        else
        {
            // Setting moveSpeed to zero and clearing the velocity holds the bomb in place until it
            // goes off.
            moveSpeed = 0;
            myRB.velocity = new Vector3(0, 0, 0);
            Invoke("Explode", explosionDelay);
            GetComponent<Animator>().SetTrigger("BombSet");
            mycollider = GetComponent<BoxCollider>();
            mycollider.isTrigger = true;
        }
    }
    void Explode()
    {
        // The explosion only acts while the object is still active.
        if(gameObject.activeSelf)
        {
            Instantiate(explosionEffect, transform.position, explosionEffect.transform.rotation);
            Collider[] collidersHit = Physics.OverlapSphere(transform.position, explosionRadius);
            foreach(Collider col in collidersHit)
            {
                if(col.gameObject.CompareTag("Player"))
                {
                    col.gameObject.GetComponent<Player>().TakeDamage();
                }
            }
        
            // Destroy takes effect at the end of the frame, so the sound call after it still runs.
            Destroy(gameObject);
            AudioController.instance.PlaySFX(5);
        
        }

    }
}
