using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Draws one spinning health icon per health point plus power-up icons.
/// </summary>
public class GameplayCanvas : MonoBehaviour
{
    [SerializeField] private Image[] healthSprites;
    [SerializeField] float[] rotationSpeed = new float[13];
    [SerializeField] private Color[] hurtColors;
    [SerializeField] private Color[] healthColors;
    public Player player;

    [Header("PowerUps")]
    [SerializeField] private GameObject[] powerupImages;
    private int powerUpCount;

    // Start is called before the first frame update
    void Start()
    {
        // Colours are read from the icons at start, so healthColors always matches healthSprites
        // in length.
        healthColors = new Color[healthSprites.Length];

        for(int i = 0; i < healthSprites.Length; i++)
        {
            healthColors[i] = healthSprites[i].color;
        }

        player = FindObjectOfType<Player>();

        // Icons past the current maximum are hidden; IncreaseMaxHealth shows them again.
        for (int i=player.maxHealth; i < healthSprites.Length; i++)
        {
            healthSprites[i].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Lost points get a random hurt colour; remaining points go back to their starting colour.
    /// </summary>
    public void UpdateUIHealth()
    {
        for (int i=player.health; i < healthSprites.Length; i++)
        {
            if(healthSprites[i].gameObject.activeSelf)
            healthSprites[i].color = hurtColors[Random.Range(0, hurtColors.Length)];
        }

        for(int i = 0; i < player.health; i++)
        {
            healthSprites[i].color = healthColors[i];
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Spins only the icons of the health left.
        for(int i=0; i< player.health; i++)
        {
            healthSprites[i].rectTransform.Rotate(0,0,rotationSpeed[i] * Time.deltaTime);
        }
    }

    /// <summary>
    /// Shows icons up to the new maximum, then recolours.
    /// </summary>
    public void IncreaseMaxHealth()
    {
        for (int i = 0; i < player.maxHealth; i ++)
        {
            healthSprites[i].gameObject.SetActive(true);
        }
        UpdateUIHealth();
    }

    /// <summary>
    /// The count goes up on every call, and an icon is filled only while the count is within the
    /// number of slots, so the last slot fills too.
    /// </summary>
    public void PowerUpPutImage(Sprite powerUpSprite)
    {
        powerUpCount++;
        if(powerUpCount <= powerupImages.Length)
        {
            powerupImages[powerUpCount-1].SetActive(true);
            powerupImages[powerUpCount - 1].GetComponent<Image>().sprite = powerUpSprite;
        }
    }
}
