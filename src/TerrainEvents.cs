using UnityEngine;

//Area do evento: quando o jogador entra, o evento preparado começa

public class TerrainEvents : MonoBehaviour
{
    EventsManager eventsManager;

    void Awake()
    {
        eventsManager = FindObjectOfType<EventsManager>();
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player") && eventsManager.eventPrep)
        {
            eventsManager.StartEvent();
        }
    }
}
