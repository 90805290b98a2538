/*
 * An enemy that keeps itself between range-2 and range from the player and heals nearby enemies on
 * a repeating timer. Heal first runs healingCD seconds after Start, then every healingCD seconds.
 * It calls RecoverHealth on each Enemy-tagged collider within healRadius that is not itself a
 * HealerEnemy.
 */
using UnityEngine;

public class HealerEnemy : BaseEnemy
{
    [Header("Healing Enemy")]
    [SerializeField] float range = 8f;
    [SerializeField] float healingCD = 2f;
    [SerializeField] float healRadius = 3f;

    [SerializeField] GameObject healAnimation;
    private void Start()
    {
        BaseEnemyStart();
        InvokeRepeating("Heal", healingCD, healingCD);
    }

    private void Update()
    {
        Rotate();
        Move();
        Shoot();
    }

    public override void Move()
    {
        Vector3 lookDirection = playerPos.position - transform.position;
        float distance = Vector3.Distance(playerPos.position, transform.position);
        if(distance > range)
        {
            base.Move();
        }
        else if(distance < (range-2f))
        {
            // lookDirection is not normalised, so the retreat speed grows with distance. With
            // range 8 and the player 5 units away, the velocity is 5 × moveSpeed × speedFactor,
            // pointing away from the player.
            myRB.velocity = lookDirection * moveSpeed * -1 * speedFactor;
        }
        else
        {
            // In the band from range-2 to range (6 to 8 by default) the healer stands still.
            myRB.velocity = new Vector3(0, 0, 0);
        }
    }

    void Heal()
    {
        Instantiate(healAnimation, transform.position, healAnimation.transform.rotation);
        Collider[] collidersHit = Physics.OverlapSphere(transform.position, healRadius);
        foreach(Collider col in collidersHit)
        {
            HealerEnemy healerController = col.transform.gameObject.GetComponent<HealerEnemy>();
            // Excluding HealerEnemy components stops healers from healing each other or
            // themselves.
            if(col.gameObject.CompareTag("Enemy") && healerController == null)
            {
                col.gameObject.GetComponent<BaseEnemy>().RecoverHealth();
            }
        }
    }
}
