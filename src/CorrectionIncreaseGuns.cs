/*
 * Shows a text in English or Portuguese, following Configurations. When the player already has
 * four or more guns at Start, both versions are swapped for alternate texts.
 */
using UnityEngine;
using TMPro;

public class CorrectionIncreaseGuns : MonoBehaviour
{
    TextMeshProUGUI text;
    private string englishText;
    [Multiline]
    [SerializeField] private string newText;

    [Multiline]
    [SerializeField] private string portugueseText;
    [Multiline]
    [SerializeField] private string newPortugueseText;

    // Start is called before the first frame update
    void Start()
    {
        text = GetComponent<TextMeshProUGUI>();
        englishText = text.text;

        Player player = FindObjectOfType<Player>();
        if (player.gunNumb >= 4)
        {
            text.text = newText;
            englishText = newText;
            portugueseText = newPortugueseText;
        }
    }

    // Update is called once per frame
    void Update()
    {
        // This runs every frame so a language toggle takes effect at once. englishText holds the
        // text found on the component at Start, unless it was replaced there.
        if (Configurations.instance.isTranslated)
        {
            text.text = portugueseText;
        }
        else if (!Configurations.instance.isTranslated)
        {
            text.text = englishText;
        }
    }
}
