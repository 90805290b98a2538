/*
 * Keeps the player's upgradeable stats across scene loads. GetPlayerStats copies them from the
 * scene's Player, and SetPlayerStats writes them onto the current Player and refreshes its sliders
 * and the health HUD. transferStats marks that copied values are waiting to be applied, and it is
 * cleared once they are.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerStats : MonoBehaviour
{
    public static PlayerStats instance;
    public bool transferStats = false;
    public int playerMaxHealth;
    public float playerSpeed;
    public int playerGunNum;
    public float playerSpecialCD;
    public int playerPiece;
    public float playerFireSpeed;
    public Slider specialSliders;
    public GameObject specialIcon;
    public float dropChance = 0.05f;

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

    public void GetPlayerStats()
    {
        Player player = FindObjectOfType<Player>(); 

        playerMaxHealth = player.maxHealth;
        playerSpeed = player.moveSpeed;
        playerGunNum = player.gunNumb;
        playerSpecialCD = player.maxSpecial;
        playerPiece = player.piercingBullet;
        playerFireSpeed = player.shootCooldown;
        specialSliders = player.specialSlider[1];
        specialIcon = player.specialIcon;
    }

    public void SetPlayerStats()
    {
        Player player = FindObjectOfType<Player>();

        player.maxHealth = playerMaxHealth;
        player.healthSlider.maxValue = playerMaxHealth;
        // Health is reset to the full maximum, so the Player starts healed.
        player.health = player.maxHealth;

        player.moveSpeed = playerSpeed;

        player.gunNumb = playerGunNum;
        // With three or more guns it also calls ReplaceGun so the new Player's gun matches the
        // count; lower counts make no call.
        if(player.gunNumb >= 3)
        {
            player.ReplaceGun();
        }

        player.maxSpecial = playerSpecialCD;
        for(int i=0; i < player.specialSlider.Length; i++)
        {
            player.specialSlider[i].maxValue = playerSpecialCD;
        }

        player.piercingBullet = playerPiece;

        player.shootCooldown = playerFireSpeed;

        transferStats = false;

        // The HUD is pointed at this Player before it redraws, because UpdateUIHealth colours the
        // icons by that player's health.
        GameplayCanvas gameplayCanvas = FindObjectOfType<GameplayCanvas>();
        gameplayCanvas.player = player;
        gameplayCanvas.UpdateUIHealth();
    }
}
