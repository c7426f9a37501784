/*
 * Hides the purchases object at start when running as a Windows player or in the Windows editor.
 */
using UnityEngine;

public class AndroidOnly : MonoBehaviour
{
    public GameObject purchases;
    void Start()
    {
        if (Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.WindowsEditor)
        {
            purchases.SetActive(false);
        }
    }

}
