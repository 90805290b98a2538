/*
 * A boss that chases the player until it is within range, then stops steering and sets the
 * ReadyLaunch animator flag. When FireRocket sets isLaunch, it flies straight along its facing at
 * launchSpeed. Once it is farther than range again, both flags clear and the chase resumes.
 * Entering a trigger contact with a Player-tagged collider damages the player.
 */
using UnityEngine;

public class RocketBoss : BaseEnemy
{
    [SerializeField] Animator myAnimator;
    [SerializeField] float range;
    bool readyLaunch;
    bool isLaunch;
    [SerializeField] float launchSpeed = 16f;
    void Start()
    {
        BaseEnemyStart();
    }

    // Update is called once per frame
    void Update()
    {
        if(!readyLaunch)
        {
            Move();
            Rotate();
        }
        if(isLaunch)
        {
            StraightMove();
        }
        
        // This check runs every frame. While the boss is within range, readyLaunch stays true even
        // during flight.
        if(Vector3.Distance(playerPos.position, transform.position) < range)
        {
            readyLaunch = true;
            myAnimator.SetBool("ReadyLaunch", true);
        }

        // A launch only ends by leaving the range, so a rocket that misses flies on until it is
        // farther than range from the player.
        if(isLaunch && Vector3.Distance(playerPos.position, transform.position) > range)
        {
            isLaunch = false;
            readyLaunch = false;
            myAnimator.SetBool("ReadyLaunch", false);
        }
    }
    public void StraightMove()
    {
        myRB.velocity = transform.forward * launchSpeed;
    }
    public void FireRocket()
    {
        isLaunch = true;
    }

    private void OnTriggerEnter(Collider other) {
        if(other.CompareTag("Player"))
        {
            other.gameObject.GetComponent<Player>().TakeDamage();
        }
    }
}
