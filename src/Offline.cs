/*
 * A Photon callback object that survives scene loads. On start it resets the monster choice to AI.
 * On any disconnect it saves the cause to PlayerPrefs and loads Home.
 */
using UnityEngine;
using Photon.Pun;
using Photon.Realtime;

public class Offline : MonoBehaviourPunCallbacks
{
    static string reason;
    static string message;
    void Start()
    {
        DontDestroyOnLoad(this.gameObject);
        PlayerPrefs.SetInt("Enemy", 0);
        PlayerPrefs.SetInt("EnemyBotSlide", 0);
    }
    public override void OnDisconnected(DisconnectCause cause)
    {
        reason = cause.ToString();
        // Client-initiated disconnects and "None" don't raise the Disconnected flag, so leaving on
        // purpose isn't reported.
        if (reason != "DisconnectByClientLogic" && reason != "None")
        {
            PlayerPrefs.SetInt("Disconnected", 1);
        }
        // The stored error is the cause name with a leading space.
        message = (" " + cause);
        PlayerPrefs.SetString("Error", message);
        PlayerPrefs.Save();
        UnityEngine.SceneManagement.SceneManager.LoadScene("Home");
    }
}
