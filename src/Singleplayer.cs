/*
 * Button handlers that store the "Offline" preference: 1 for single-player mode, 0 for multiplayer
 * mode.
 */
using UnityEngine;

public class Singleplayer : MonoBehaviour
{
    public void SingleplayerMode()
    {
        PlayerPrefs.SetInt("Offline", 1);
    }

    public void MultiplayerMode()
    {
        PlayerPrefs.SetInt("Offline", 0);
    }
    
}
