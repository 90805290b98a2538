using UnityEngine;

/// <summary>
/// Hides the instruction arrows after screenDuration seconds.
/// </summary>
public class ArrowInstructions : MonoBehaviour
{
    [SerializeField] private float screenDuration = 5;

    // Start is called before the first frame update
    void Start()
    {
        // Invoke runs on scaled time, so a paused game delays hiding.
        Invoke("TurnOff", screenDuration);
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    void TurnOff()
    {
        gameObject.SetActive(false);
    }
}
