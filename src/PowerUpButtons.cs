/*
 * Each public method applies one upgrade to the scene's Player or to PlayerStats and adds the
 * card's sprite to the HUD. Then CloseCanvas plays a click, destroys every card, hides the
 * power-up canvas and resumes time. The serialized values are factors, except dropChance, which is
 * in percent.
 */
using UnityEngine;

public class PowerUpButtons : MonoBehaviour
{
    [SerializeField] private float speedIncrease = 1.1f;
    [SerializeField] private float specialReduce = 0.8f;
    [SerializeField] private float shootIncrease = 1.1f;
    [SerializeField] private float dropChance = 2;

    private GameObject powerUpCanvas;
    private Player player;

    [SerializeField] private Sprite powerUpSprite;

    private void CloseCanvas()
    {
        AudioController.instance.PlaySFX(1);

        // Destroy all other buttons, close Canvas
        PowerUpButtons[] buttons = FindObjectsOfType<PowerUpButtons>();
        // Every PowerUpButtons object is destroyed, this one included. Destroy takes effect at the
        // end of the frame, so the remaining lines still run.
        foreach(PowerUpButtons b in buttons)
        {
            Destroy(b.gameObject);
        }
            
        powerUpCanvas = FindObjectOfType<PowerUpCanvas>().gameObject;
        powerUpCanvas.SetActive(false);
        // Undoes the pause that PowerUpCanvas sets when it is enabled.
        Time.timeScale = 1f;
    }

    public void IncreaseSpeed()
    {
        AddSpriteToUI();
        player = FindObjectOfType<Player>();
        player.moveSpeed *= speedIncrease;
        CloseCanvas();
    }

    public void IncreaseHealth()
    {
        AddSpriteToUI();
        player = FindObjectOfType<Player>();
        // Both the maximum and the current health rise by one, so the added point arrives filled.
        player.maxHealth += 1;
        player.health += 1;

        player.healthSlider.maxValue = player.maxHealth;
        player.UpdateHealth();
        FindObjectOfType<GameplayCanvas>().IncreaseMaxHealth();
        CloseCanvas();
    }

    public void ReduceSpecialCD()
    {
        AddSpriteToUI();
        player = FindObjectOfType<Player>();
        player.maxSpecial *= specialReduce;

        for(int i=0; i < player.specialSlider.Length; i++)
        {
            player.specialSlider[i].maxValue = player.maxSpecial;
        }

        // With the default 0.8, a maximum of 10 becomes 8, and a stored special of 9 is clamped to
        // 8.
        if (player.special >= player.maxSpecial)
        {
            player.special = player.maxSpecial;
        }
        
        player.UpdateSpecial();
        CloseCanvas();
    }

    public void IncreaseShootSpeed()
    {
        AddSpriteToUI();
        player = FindObjectOfType<Player>();
        // Dividing shortens the cooldown; for example, 0.5 becomes about 0.455 with 1.1.
        player.shootCooldown /= shootIncrease;
        CloseCanvas();
    }

    public void IncreaseGuns()
    {
        AddSpriteToUI();
        player = FindObjectOfType<Player>();
        player.GunChange();
        CloseCanvas();
    }

    public void PiercingIncrease()
    {
        AddSpriteToUI();
        player = FindObjectOfType<Player>();
        player.piercingBullet += 1;
        CloseCanvas();
    }

    public void IncreaseDropChance()
    {
        AddSpriteToUI();
        // With the default of 2, this adds 0.02, taking 0.05 to 0.07.
        PlayerStats.instance.dropChance += dropChance/100;
        CloseCanvas();
    }

    private void AddSpriteToUI()
    {
        FindObjectOfType<GameplayCanvas>().PowerUpPutImage(powerUpSprite);
    }
}
