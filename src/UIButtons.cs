/*
 * Handlers for menu and battle-screen buttons; each plays the click effect and then loads a scene,
 * switches music, toggles a panel or flips a Configurations flag. Time scale is restored where a
 * paused screen closes. Scene changes use build indices, and music clip ids follow the same
 * numbers, so scene 0 pairs with clip 0 and scene 1 with clip 1.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class UIButtons : MonoBehaviour
{
    [SerializeField] private GameObject eventUI, powerUpUI, instructionMenu, creditsCanvas, configMenu, altInstructionMenu, mainMenu;

    private void Awake()
    {
        
    }

    public void StartButton()
    {
        AudioController.instance.PlaySFX(1);
        SceneManager.LoadScene(1);
        AudioController.instance.SwitchBGM(1);
        Time.timeScale = 1f;
    }

    public void QuitGame()
    {
        Debug.Log("Quit");
        Application.Quit();
    }

    public void EventAccept() // Used by Events Battles
    {
        AudioController.instance.PlaySFX(1);
        Time.timeScale = 1f;
        eventUI.SetActive(false);
    }

    public void PowerUpConfirm() // Used by all Battles
    {
        AudioController.instance.PlaySFX(1);
        Time.timeScale = 1f;
        powerUpUI.SetActive(false);
    }

    public void BrazilButton()
    {
        AudioController.instance.PlaySFX(1);
        Configurations.instance.isTranslated = true;
    }

    public void EnglishButton()
    {
        AudioController.instance.PlaySFX(1);
        Configurations.instance.isTranslated = false;
    }

    public void ReturnButton()
    {
        AudioController.instance.PlaySFX(1);
        // Removing the persistent PlayerStats drops any carried stats, so a PlayerStats that
        // awakes later claims the instance slot.
        Destroy(PlayerStats.instance.gameObject); // Reset Stats
        AudioController.instance.SwitchBGM(0);
        SceneManager.LoadScene(0);
    }

    public void ToggleInstrutions()
    {
        AudioController.instance.PlaySFX(1);

        if (instructionMenu.activeSelf)
        {
            instructionMenu.SetActive(false);
            // Closing this panel marks the how-to as seen, which makes ToggleMenu skip the
            // alternate instructions.
            Configurations.instance.seenHowTo = true;
        }
        else
        {
            instructionMenu.SetActive(true);
        }
    }

    public void ToggleCongif()
    {
        AudioController.instance.PlaySFX(1);
        if (configMenu.activeSelf)
        {
            configMenu.SetActive(false);
            // Only closing restores time scale; opening does not pause here.
            Time.timeScale = 1f;
        }
        else
        {
            configMenu.SetActive(true);
        }
    }

    public void ToggleCredits()
    {
        AudioController.instance.PlaySFX(1);
        if (creditsCanvas.activeSelf)
        {
            creditsCanvas.SetActive(false);
        }
        else
        {
            creditsCanvas.SetActive(true);
        }
    }

    public void LoadNextLevel() // Battle Win
    {
        AudioController.instance.PlaySFX(1);
        // Stats are copied and flagged before the load, while the current Player still exists. The
        // music then moves to the clip with the next scene's index, so scene 2 loads scene 3 and
        // plays clip 3.
        PlayerStats.instance.GetPlayerStats();
        PlayerStats.instance.transferStats = true;
        int currentScene = SceneManager.GetActiveScene().buildIndex;

        SceneManager.LoadScene(currentScene+1);
        AudioController.instance.SwitchBGM(currentScene+1);
        Time.timeScale = 1f;
    }

    public void ReloadLevel() // Battle Lose
    {
        AudioController.instance.PlaySFX(1);
        // A reload sets the flag without copying, so the values from the last GetPlayerStats call
        // are the ones carried.
        PlayerStats.instance.transferStats = true;
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
        Time.timeScale = 1f;
    }

    public void ToggleMenu() // Used by Main Menu, special case that skips Instruction
    {
        AudioController.instance.PlaySFX(1);

        // The first call opens the alternate instructions and hides the menu instead of toggling
        // it. Later calls just toggle mainMenu.
        if (!Configurations.instance.seenHowTo)
        {
            Configurations.instance.seenHowTo = true;
            altInstructionMenu.SetActive(true);
            mainMenu.SetActive(false);
        }
        else
        {
            if (mainMenu.activeSelf)
            {
                mainMenu.SetActive(false);
            }
            else
            {
                mainMenu.SetActive(true);
            }
        } 
    }

    public void AltInstructionPlay()
    {
        AudioController.instance.PlaySFX(1);
        altInstructionMenu.SetActive(false);
    }
}
