using UnityEngine;


//script da animação de ataque do boss
//armazena o metodo com as determinações de dano no jogador
public class GloveAnmiation : MonoBehaviour
{
    [SerializeField] private RunnerBoss runnerBoss;


    //Metodo para desferir o dano no jogador do boss Runner
    public void AttackDamage()
    { 
        // Clearing both flags first lets the boss start its next attack even if no player is in
        // range.
        runnerBoss.isAttacking = false;
        runnerBoss.startedAttack = false;
        Debug.DrawRay(transform.position,transform.forward*runnerBoss.attackRadius, Color.red, 2f);
        Debug.DrawRay(transform.position, transform.forward * -runnerBoss.attackRadius, Color.red, 2f);
        Debug.DrawRay(transform.position, transform.right * runnerBoss.attackRadius, Color.red, 2f);
        Debug.DrawRay(transform.position, transform.right * -runnerBoss.attackRadius, Color.red, 2f);
        // The draw rays only show the reach in the editor; damage comes from this sphere, so every
        // player collider inside it is hit.
        Collider[] hits = Physics.OverlapSphere(transform.position, runnerBoss.attackRadius);
        foreach (Collider hit in hits)
        {
            if (hit.gameObject.CompareTag("Player"))
            {
                // A player with several colliders inside the sphere takes damage once per
                // collider.
                hit.gameObject.GetComponent<Player>().TakeDamage();
            }
        }

    }
    


}
