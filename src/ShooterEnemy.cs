/*
 * Keeps a ranged enemy between range-2 and range from the player while it calls Shoot every frame.
 * With the default range of 7, it approaches beyond 7 units, backs away under 5 units and strafes
 * along its right axis in between.
 */
using UnityEngine;

public class ShooterEnemy : BaseEnemy
{
    [Header("Shooting Enemy")]
    [SerializeField] float range = 7f;
    private void Start()
    {
        BaseEnemyStart();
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
            myRB.velocity = lookDirection * moveSpeed * -1 * speedFactor;
        }
        else
        {
            myRB.velocity = transform.right * moveSpeed * speedFactor;
        }
    }
}
