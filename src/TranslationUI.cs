using UnityEngine;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// Switches text between the scene's English and a Portuguese string.
/// </summary>
public class TranslationUI : MonoBehaviour
{
    TextMeshProUGUI uiText;
    private string englishText;
    [Multiline]
    [SerializeField] private string portugueseText;


    // Start is called before the first frame update
    void Start()
    {
        uiText = GetComponent<TextMeshProUGUI>();
        // Captures the authored text at start as the English version.
        englishText = uiText.text;
    }

    // Update is called once per frame
    void Update()
    {
        // Checked every frame so the language switches without reloading.
        if (Configurations.instance.isTranslated)
        {
            uiText.text = portugueseText;
        }
        else
        {
            uiText.text = englishText;
        }
    }
}
