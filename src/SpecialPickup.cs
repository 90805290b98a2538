using UnityEngine;

/// <summary>
/// Short-lived pickup that refills the special meter.
/// </summary>
public class SpecialPickup : MonoBehaviour
{
    [SerializeField] private float lifeTime = 2;

    // Start is called before the first frame update
    void Start()
    {
        Destroy(this.gameObject, lifeTime);
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void OnTriggerEnter(Collider other)
    {
        // Only consumed when the meter is not full, so a full player leaves it for later until it
        // expires.
        if(other.tag == "Player")
        {
            Player player = other.GetComponent<Player>();
            if(player.special < player.maxSpecial)
            {
                Destroy(this.gameObject);
                player.RecoverSpecial();
                Debug.Log("Special Recover");
            }   
        }
    }
}
