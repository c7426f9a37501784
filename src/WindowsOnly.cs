/*
 * Hides the resolution and fullscreen controls when running on Android; on other platforms they
 * keep their scene state.
 */
using UnityEngine;

public class WindowsOnly : MonoBehaviour
{
    public GameObject resolution;
    public GameObject fullscreen;

    void Start()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            resolution.SetActive(false);
            fullscreen.SetActive(false);
        }
    }
}
