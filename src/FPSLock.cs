/*
 * Sets Application.targetFrameRate at startup from the saved FPS choice.
 */
using UnityEngine;

public class FPSLock : MonoBehaviour
{
    //Set target fps

    void Start()
    {
        //Android and iOS fps in menu
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            // A missing FPS key reads as 0, meaning no choice was made, so phones default to 60
            // and other platforms to 30.
            if (PlayerPrefs.GetInt("FPS") == 0)
            {
                Application.targetFrameRate = 60;
            }
            else
            {
                Application.targetFrameRate = PlayerPrefs.GetInt("FPS");
            }
        }
        else
        {
            if (PlayerPrefs.GetInt("FPS") == 0)
            {
                Application.targetFrameRate = 30;
            }
            else
            {
                Application.targetFrameRate = PlayerPrefs.GetInt("FPS");
            }
        }
    }
}
