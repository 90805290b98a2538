using UnityEngine;

public class CameraMovement : MonoBehaviour
{
    [SerializeField] GameObject target;
    [SerializeField] float cameraSpeed = 2f;
    public float cameraOffset = 14f;
    [SerializeField] float eventOffset = 18f;
    [SerializeField] float initialOffset;
    [SerializeField] bool isBossCamera;
    bool wasEventing;

    //event manager handle
    [SerializeField] EventsManager eventsManager;

    // Start is called before the first frame update
    void Start()
    {
        initialOffset = cameraOffset;
        if(!isBossCamera)
        {
            target = FindObjectOfType<Player>().gameObject;
        }
    }

    /// <summary>
    /// Follows the player on x and z at height cameraOffset. A boss camera keeps the offset other
    /// scripts set on it, such as 25 on the mage boss's defeat, except while an event runs, and
    /// goes back to it when the event ends.
    /// </summary>
    void FixedUpdate()
    {
        if(target == null && !isBossCamera)
        {
            target = FindObjectOfType<Player>().gameObject;
        }
        Vector3 targetPos = new Vector3(target.transform.position.x, cameraOffset, target.transform.position.z);
        transform.position = Vector3.Lerp(transform.position, targetPos, cameraSpeed*Time.deltaTime);
        
        // check if event is happening and apply related offset to camera
        if (eventsManager.isEventing)
        {
            if (isBossCamera && !wasEventing) initialOffset = cameraOffset;
            cameraOffset = eventOffset;
        }
        else
        {
            if(!isBossCamera || wasEventing)
            {
                cameraOffset = initialOffset;
            }
        }
        wasEventing = eventsManager.isEventing;
    }
}
