/*
 * Handles main-menu buttons: loading the Loading or MiniHorrorLoading scene, swapping the menu,
 * credits, settings and disconnected panels, and opening settings sub-panels in place of image. It
 * also stores the server region and FPS choice in PlayerPrefs. Update polls PlayerPrefs every
 * frame for a disconnect flag and for the region to show.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Lean.Localization;


public class GameManager : MonoBehaviour
{
    public GameObject menu, credits, settings, disconnected;

    public Text reason;

    public GameObject image, languages, serverRegion;
    public Text regionSelected;

    public GameObject video, sound, controls;

    public void PlayMultiplayer()
    {
        SceneManager.LoadScene("Loading");
    }

    public void CreditsOn()
    {
        credits.SetActive(true);
        disconnected.SetActive(false);
        menu.SetActive(false);
        settings.SetActive(false);
    }

    public void CreditsOff()
    {
        disconnected.SetActive(false);
        credits.SetActive(false);
        menu.SetActive(true);
        settings.SetActive(false);
    }

    public void SettingsOn()
    {
        credits.SetActive(false);
        disconnected.SetActive(false);
        menu.SetActive(false);
        settings.SetActive(true);
    }

    /// <summary>
    /// Returns to the menu from the disconnect notice and leaves settings as it was.
    /// </summary>
    public void DisconnectedOff()
    {
        disconnected.SetActive(false);
        credits.SetActive(false);
        menu.SetActive(true);
    }

    public void ExitGame()
    {
        Application.Quit();
    }

    void Update()
    {
        // Disconnected = 1 with an Error string shows the notice once. Both keys are deleted right
        // after, so later frames skip this block.
        if(PlayerPrefs.GetInt("Disconnected") == 1)
        {
            disconnected.SetActive(true);
            menu.SetActive(false);
            reason.text = LeanLocalization.GetTranslationText("Disconnected from the server for the reason") + PlayerPrefs.GetString("Error");
            
            PlayerPrefs.DeleteKey("Disconnected");
            PlayerPrefs.DeleteKey("Error");
        }

        // An empty or missing Region is shown as eu.
        if (string.IsNullOrEmpty(PlayerPrefs.GetString("Region")))
        {
            regionSelected.text = "Region selected: eu";
        }
        else
        {
            regionSelected.text = "Region selected: " + PlayerPrefs.GetString("Region");
        }
    }

    public void LanguagesOn()
    {
        image.SetActive(false);
        languages.SetActive(true);
    }

    public void ServerRegionOn()
    {
        image.SetActive(false);
        serverRegion.SetActive(true);
    }

    public void VideoOn()
    {
        image.SetActive(false);
        video.SetActive(true);
    }

    public void SoundOn()
    {
        image.SetActive(false);
        sound.SetActive(true);
    }

    public void ControlsOn()
    {
        image.SetActive(false);
        controls.SetActive(true);
    }

    /// <summary>
    /// Closes every settings sub-panel, whichever one is open, and shows image again.
    /// </summary>
    public void LanguagesOff()
    {
        image.SetActive(true);
        languages.SetActive(false);
        serverRegion.SetActive(false);
        video.SetActive(false);
        sound.SetActive(false);
        controls.SetActive(false);
    }

    /// <summary>
    /// Each region button stores the code that Update reads back for the label.
    /// </summary>
    public void US()
    {
        PlayerPrefs.SetString("Region", "us");
    }

    public void SA()
    {
        PlayerPrefs.SetString("Region", "sa");
    }

    public void EU()
    {
        PlayerPrefs.SetString("Region", "eu");
    }

    public void Asia()
    {
        PlayerPrefs.SetString("Region", "asia");
    }

    /// <summary>
    /// The stored FPS is read at startup by FPSLock and by the Awake methods of the player scripts.
    /// Save writes it to disk at once.
    /// </summary>
    public void FPS30()
    {
        PlayerPrefs.SetInt("FPS", 30);
        PlayerPrefs.Save();
    }

    public void FPS60()
    {
        PlayerPrefs.SetInt("FPS", 60);
        PlayerPrefs.Save();
    }

    public void MiniHorrorPlay()
    {
        SceneManager.LoadScene("MiniHorrorLoading");
    }
}
