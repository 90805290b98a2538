/*
 * Reports a failure to the scene's EventsManager whenever a collider tagged Player leaves this
 * object's trigger volume.
 */
using UnityEngine;

public class Border : MonoBehaviour
{
    EventsManager eventsManager;
    void Awake()
    {
        eventsManager = FindObjectOfType<EventsManager>();
    }
    private void OnTriggerExit(Collider other) 
    {
        if(other.CompareTag("Player"))
        {
            eventsManager.EventFail();
        }
    }
}
