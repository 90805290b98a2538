/*
 * Activates one of three character models and its matching special object, picked by the
 * serialized specialType. It records that choice in SpecialSingleton, which persists across scene
 * loads.
 */
using UnityEngine;

public class PlayerSelection : MonoBehaviour
{
    [SerializeField] private GameObject turtleModel, planeModel, catModel;
    [SerializeField] private GameObject turtleSpecial, planeSpecial, catSpecial;
    [SerializeField] private SpecialType specialType;

    public void SwitchPlayer()
    {
        // Each case turns on one model and one special object and turns the other two of each off.
        // This way the last call decides what stays visible, rather than several selections
        // stacking.
        switch(specialType)
        {
            case SpecialType.Shield:
                turtleModel.SetActive(true);
                planeModel.SetActive(false);
                catModel.SetActive(false);
                turtleSpecial.SetActive(true);
                planeSpecial.SetActive(false);
                catSpecial.SetActive(false);
                SpecialSingleton.instance.specialType = specialType;
                break;

            case SpecialType.Line:
                turtleModel.SetActive(false);
                planeModel.SetActive(true);
                catModel.SetActive(false);
                turtleSpecial.SetActive(false);
                planeSpecial.SetActive(true);
                catSpecial.SetActive(false);
                SpecialSingleton.instance.specialType = specialType;
                break;

            case SpecialType.Explosive:
                turtleModel.SetActive(false);
                planeModel.SetActive(false);
                catModel.SetActive(true);
                turtleSpecial.SetActive(false);
                planeSpecial.SetActive(false);
                catSpecial.SetActive(true);
                SpecialSingleton.instance.specialType = specialType;
                break;

            // Any other value changes nothing, and the stored special type stays as it was.
            default:

                break;
        }
    }

}
