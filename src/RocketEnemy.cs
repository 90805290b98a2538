/*
 * An enemy that hovers near range from the player and shoots, then turns into a rocket when its
 * health runs out. At zero health, TakeDamage calls LaunchRocket, which stops normal steering and
 * plays the LaunchRocket animation. FireRocket then makes its collider a trigger and starts
 * straight flight at launchSpeed. Detonate damages the player within explosionRadius, destroys the
 * enemy and reports it to the EventsManager as either a normal or an event kill.
 */
using UnityEngine;

public class RocketEnemy : BaseEnemy
{
    [Header("Rocket Enemy")]
    [SerializeField] bool isLaunch;
    [SerializeField] bool isMoving;
    [SerializeField] Animator myAnimator;
    [SerializeField] float launchSpeed = 15f;
    [SerializeField] float explosionRadius = 3f;
    [SerializeField] float range = 5f;
    [SerializeField] ParticleSystem explosionEffect;

    [SerializeField] Collider myCollider;
    private void Start()
    {
        BaseEnemyStart();
    }

    private void Update()
    {
        if(!isLaunch)
        {
            Rotate();
            Move();
            Shoot();
        }
        if(isMoving)
        {
            // moveSpeed is overwritten with launchSpeed on every flying frame.
            moveSpeed = launchSpeed;
            StraightMove();
        }
        
    }
    public override void TakeDamage()
    {
        health--;
        Instantiate(damageParticle, transform.position, damageParticle.transform.rotation);
        AudioController.instance.PlaySFX(3);

        // The !isLaunch check keeps hits taken after launch from starting the launch again.
        if(health <= 0 & !isLaunch)
        {
            LaunchRocket();
        }
    }

    void StraightMove()
    {
        myRB.velocity = transform.forward * launchSpeed;
    }
    void LaunchRocket()
    {
        isLaunch = true;
        myAnimator.SetTrigger("LaunchRocket");
    }
    public void Detonate()
    {
        Instantiate(explosionEffect, transform.position, explosionEffect.transform.rotation);
        Collider[] collidersHit = Physics.OverlapSphere(transform.position, explosionRadius);
        foreach(Collider col in collidersHit)
        {
            if(col.gameObject.CompareTag("Player"))
            {
                col.gameObject.GetComponent<Player>().TakeDamage();
                Debug.Log("Player explode");
            }
        }
    
        Destroy(gameObject);
        AudioController.instance.PlaySFX(5);

        //event implementation
        if (isEvent == false)
        {
            eventsManager.EnemyCountIncrease();
        }
        else
        {
            eventsManager.EnemyEventDecrease();
        }
    }
    private void OnTriggerEnter(Collider other) {
        if(other.CompareTag("Player"))
        {
            other.gameObject.GetComponent<Player>().TakeDamage();
        }
    }

    public override void Move()
    {
        Vector3 lookDirection = playerPos.position - transform.position;
        float distance = Vector3.Distance(playerPos.position, transform.position);

        // With the default range of 5, the enemy comes closer beyond 5 units, backs off below 3
        // units and strafes between 3 and 5.
        if(distance > range)
        {
            base.Move();
        }
        else if(distance < (range-2f))
        {
            // The retreat uses the raw offset to the player, so it is faster the farther away the
            // enemy is.
            myRB.velocity = lookDirection * moveSpeed * -1 * speedFactor;
        }
        else
        {
            myRB.velocity = transform.right * moveSpeed * speedFactor;
        }
    }

    public void FireRocket()
    {
        // As a trigger the rocket passes through colliders, and OnTriggerEnter then damages the
        // player on contact.
        myCollider.isTrigger = true;
        isMoving = true;
    }
}
