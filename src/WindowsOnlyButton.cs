/*
 * Shows the assigned object in the Windows player or editor and hides it on every other platform,
 * overriding whatever state the scene gave it.
 */
using UnityEngine;

public class WindowsOnlyButton : MonoBehaviour
{
    public GameObject gameobject;

    void Start()
    {
        if (Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.WindowsEditor)
        {
            gameobject.SetActive(true);

        }
        else
        {
            gameobject.SetActive(false);
        }
    }
}
