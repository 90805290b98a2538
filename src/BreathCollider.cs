using UnityEngine;

//Script do Trigger de Dano (Dragon Boss)

public class BreathCollider : MonoBehaviour
{
    [SerializeField] private float duration = 3f; //Tempo de ativo
    [SerializeField] private float damageDelay = 1.5f; //Delay entre os danos
    /// <summary>
    /// It starts equal to damageDelay, so the first Update resets it and the player can be hurt
    /// straight away.
    /// </summary>
    [SerializeField] private float timer = 1.5f; //Timer controller do dano
    [SerializeField] private bool hasDamaged; //Se o jogador recebeu o dano

    //Desativa o mesmo após o tempo de [Duration]
    private void OnEnable()
    {
        // Invoke is scheduled on each enable, so the area always turns itself off duration seconds
        // after it is activated.
        Invoke("TurnOff", duration);
    }

    private void TurnOff()
    {
        gameObject.SetActive(false);
    }

    //Update Controller para determinar o tempo de hit de acordo com os [Delays] de animação
    private void Update()
    {
        timer += Time.deltaTime;
        if(timer >= damageDelay)
        {
            // Lets the player take at most one hit per damageDelay while standing in the area.
            hasDamaged = false;
            timer = 0f;
        }
    }


    #region Damage Check
    //Caso o player fique no meio do raio do terreno, ele continua a receber [Damage]
    //Funciona ao mesmo tempo que a animação do 'FIRE BREATH'
    
    private void OnTriggerStay(Collider other)
    {
        if (other.CompareTag("Player") && !hasDamaged)
        {
            other.GetComponent<Player>().TakeDamage();
            hasDamaged = true;
        }
    }

    #endregion
}
