/*
 * Drives a settings screen. On Start it restores the saved mixer volume and slider position, and
 * on Windows it fills the resolution dropdown from the available screen modes. The UI calls
 * SetResolution, SetVolume and SetFullscreen. SetVolume writes the value to both the mixer and
 * PlayerPrefs, which is what lets Start restore it on the next run.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

public class SettingsMenu : MonoBehaviour
{
    public AudioMixer audioMixer;

    public Dropdown resolutionDropdwn;
    Resolution[] resolutions;

    public GameObject slider;
    Slider volumeSlider;
    private float volumeSave;

    void Start()
    {
        // With no saved value, PlayerPrefs.GetFloat returns 0, so the mixer's "volume" parameter
        // and the slider both start at 0.
        audioMixer.SetFloat("volume", PlayerPrefs.GetFloat("volumeSave"));
        volumeSlider = slider.GetComponent<Slider>();
        volumeSlider.value = PlayerPrefs.GetFloat("volumeSave");

       
        if (Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.WindowsEditor)
        {
            resolutions = Screen.resolutions;
            resolutionDropdwn.ClearOptions();

            List<string> options = new List<string>();

            // Stays at 0 if no mode matches the current size. Only width and height are compared,
            // so with 1920x1080@60 and 1920x1080@144 both listed, the later entry's index wins.
            int currentResolutionindex = 0;
            for (int i = 0; i < resolutions.Length; i++)
            {
                // Builds labels such as "1920x1080@60hz", one per mode, in the same order as the
                // resolutions array.
                string option = resolutions[i].width + "x" + resolutions[i].height + "@" + resolutions[i].refreshRate + "hz";
                options.Add(option);

                if (resolutions[i].width == Screen.currentResolution.width && resolutions[i].height == Screen.currentResolution.height)
                {
                    currentResolutionindex = i;
                }
            }

            resolutionDropdwn.AddOptions(options);
            resolutionDropdwn.value = currentResolutionindex;
            resolutionDropdwn.RefreshShownValue();
        }
    }

    public void SetResolution(int resolutionIndex)
    {
        // The dropdown index must line up with the resolutions array that Start fills, which Start
        // does only on Windows. Refresh rate is not passed on, so only the size changes.
        Resolution resolution = resolutions[resolutionIndex];
        Screen.SetResolution(resolution.width, resolution.height, Screen.fullScreen);


    }

    public void SetVolume(float volume)
    {
        audioMixer.SetFloat("volume", volume);
        // Save writes the preference to storage right away, rather than waiting for a normal
        // application quit.
        PlayerPrefs.SetFloat("volumeSave", volume);
        PlayerPrefs.Save();
    }


    public void SetFullscreen(bool isFullscreen)
    {
        Screen.fullScreen = isFullscreen;
    }
}
