/*
 * Carries the chosen special type across scenes in one persistent instance. It starts as Shield
 * until PlayerSelection sets it.
 */
using UnityEngine;

public class SpecialSingleton : MonoBehaviour
{
    public static SpecialSingleton instance;
    public SpecialType specialType = SpecialType.Shield;
    private void Awake()
    {
        if(instance == null)
        {
            instance = this;
        }
        else
        {
            Destroy(this.gameObject);
        }

        DontDestroyOnLoad(this.gameObject);
    }

    public SpecialType GetSpecialType()
    {
        return specialType;
    }
}
