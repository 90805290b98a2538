/*
 * Shield pieces that pass each hit to the shared ShieldBoss, taking one point of shield away
 * instead of their own health.
 */
using UnityEngine;

public class ShieldIndividuals : BaseEnemy
{
    [SerializeField] ShieldBoss shieldBoss;
    public override void TakeDamage()
    {
        shieldBoss.shieldHealth--;
        Instantiate(damageParticle, transform.position, damageParticle.transform.rotation);
    }
}
