/*
 * Holds settings flags across scenes: whether UI text shows Portuguese, and whether the how-to
 * screen was seen.
 */
using UnityEngine;

public class Configurations : MonoBehaviour
{
    public static Configurations instance;

    public bool isTranslated = false;
    public bool seenHowTo = false;

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            Destroy(this.gameObject);
        }

        DontDestroyOnLoad(this.gameObject);
    }
}
