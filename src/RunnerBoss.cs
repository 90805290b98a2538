/*
 * A boss that chases the player and, once within range, stops and commits to an attack.
 * startedAttack lets RunnerAttack fire its animation trigger only on the first frame of the
 * attack. This class never clears isAttacking, so the chase does not resume here.
 */
using UnityEngine;

public class RunnerBoss : BaseEnemy
{
    [SerializeField] Animator animator;
    [SerializeField] float range = 2f;
    public bool isAttacking;

    public float attackRadius = 2f;
    public bool startedAttack;

    private void Start()
    {
        BaseEnemyStart();
    }

    private void Update()
    {
        if(!isAttacking)
        {
            Rotate();
            Move();
            if (Vector3.Distance(playerPos.position, transform.position) <= range)
            {
                isAttacking = true;
                startedAttack = true;
                myRB.velocity = new Vector3(0, 0, 0);
            }
        }
        else
        {
            if(startedAttack)
            {
                startedAttack = false;
                RunnerAttack();
            }
        }
    }
    private void RunnerAttack()
    {
        animator.SetTrigger("ActivateAttack");
    }
}
