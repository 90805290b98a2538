using UnityEngine;

public class ObjectivePointer : MonoBehaviour
{
    public Transform objective;

    /// <summary>
    /// Points at the TerrainEvents object and looks it up again each frame while there is none,
    /// as when that object is destroyed.
    /// </summary>
    private void OnEnable()
    {
        objective = FindObjectOfType<TerrainEvents>()?.gameObject.transform;
    }

    // Update is called once per frame
    void Update()
    {
        if (objective != null)
        {
            transform.LookAt(objective);
        }
        else
        {
            objective = FindObjectOfType<TerrainEvents>()?.gameObject.transform;
        }
    }
}
