using UnityEngine;

//Script do metodo das explosões, fornecidas pelo boss Umbra

public class Explosions : MonoBehaviour
{
    [SerializeField] private float explosionRadius = 1.5f; //Raio total de explosão
    [SerializeField] private float delay = 2.5f; //Tempo para a explosão ser ativada

    private void Start()
    {
        //Invoca a função de dano pelo tempo total de [DELAY]
        Invoke("Detonation", delay);
    }

    //Metodo para causar o dano na explosão
    private void Detonation()
    {
        // Damage is checked only once, at detonation, and anything tagged Player inside the radius
        // is hit once per collider.
        Collider[] hits = Physics.OverlapSphere(transform.position, explosionRadius);
        foreach (Collider hit in hits)
        {
            if (hit.gameObject.CompareTag("Player"))
            {
                hit.gameObject.GetComponent<Player>().TakeDamage();
            }
        }

    }
}
