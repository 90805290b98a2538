/*
 * A tornado projectile that waits delay seconds before it moves and is destroyed bulletLife
 * seconds after Start in any case. Any collider whose tag equals target and that has a Character
 * component takes one TakeDamage call on contact.
 */
using UnityEngine;

public class TornadoBoss : Bullet
{
    [SerializeField] float delay;

    [SerializeField] bool isLaunch;
    private void Start()
    {
        Destroy(gameObject, bulletLife);
        // Both timers start together, so a delay at or above bulletLife means the tornado is
        // destroyed before it ever moves.
        Invoke("LaunchTornado", delay);
    }

    private void LaunchTornado()
    {
        isLaunch = true;
    }
    private void Update()
    {
        if(isLaunch)
        {
            MoveBullet();
        }
    }
    private void OnTriggerEnter(Collider other) 
    {
        if(other.tag == target)
        {
            Character characterController = other.GetComponent<Character>();
            if(characterController != null)
            {
                characterController.TakeDamage();
            }
        }
    }
}
