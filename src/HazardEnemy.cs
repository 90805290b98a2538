/*
 * An enemy that drifts around the player and fires from every gun on a shared cooldown. Move picks
 * a new random point within randomXZ of the player on each axis. It does so when moveChangeCD
 * seconds have passed or when it is within 1 unit of the current point, and it steers the
 * rigidbody there at moveSpeed.
 */
using UnityEngine;

public class HazardEnemy : BaseEnemy
{

    [Header("Hazard Enemy")]
    [SerializeField] float moveChangeCD = 1f;
    [SerializeField] float randomXZ;
    float moveCount;
    Vector3 target;
    private void Start()
    {
        BaseEnemyStart();
    }

    private void Update()
    {
        Move();
        Shoot();
    }

    public override void Shoot()
    {
        cooldownTimer += Time.deltaTime;
        if(cooldownTimer >= shootCooldown)
        {
            // Every gun transform fires one bullet in the same frame, so a volley has as many
            // bullets as gunTransform has entries.
            for(int i=0; i<gunTransform.Length;i++)
            {
                Instantiate(bulletPrefab, gunTransform[i].position, Quaternion.identity);
                cooldownTimer = 0;
            }
        }    
    }
    public override void Move()
    {
        moveCount += Time.deltaTime;
        float distance = Vector3.Distance(target, transform.position);
        // With moveChangeCD 1, a new point is chosen at least once a second, and sooner if the
        // enemy arrives first.
        if(moveCount > moveChangeCD || distance <= 1f)
        {
            target = ChangeTarget();
            moveCount = 0f;
        }
        Vector3 direction = target - transform.position;
        // Normalising keeps the speed at moveSpeed whatever the distance to the point.
        direction.Normalize();
        myRB.velocity = direction * moveSpeed;
    }

    private Vector3 ChangeTarget()
    {
        float randX = Random.Range(-randomXZ, randomXZ);
        float randZ = Random.Range(-randomXZ, randomXZ);
        return new Vector3(playerPos.position.x + randX, playerPos.position.y, playerPos.position.z + randZ);
    }
    public override void TakeDamage()
    {
        base.TakeDamage();
    }
}
