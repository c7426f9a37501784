/*
 * Connects to Photon at startup unless offline play is saved, and loads the multiplayer menu once
 * the master server is reached.
 */
using Photon.Pun;
using UnityEngine;
using UnityEngine.SceneManagement;

public class ConnectToServer : MonoBehaviourPunCallbacks
{
    private void Start()
    {
        if (PlayerPrefs.GetInt("Offline") == 0)
        {
            if (string.IsNullOrEmpty(PlayerPrefs.GetString("Region")))
            {
                // With no saved region the connection is pinned to "eu"; otherwise the stored
                // region code is used.
                PhotonNetwork.PhotonServerSettings.AppSettings.FixedRegion = "eu";
            }
            else
                PhotonNetwork.PhotonServerSettings.AppSettings.FixedRegion = PlayerPrefs.GetString("Region");

            PhotonNetwork.ConnectUsingSettings();
        }

        if (PlayerPrefs.GetInt("Offline") == 1)
        {
            // In PUN, turning on offline mode also raises OnConnectedToMaster, so this path
            // reaches the menu as well. Offline values other than 0 and 1 do neither.
            PhotonNetwork.OfflineMode = true;
        }
    }
    public override void OnConnectedToMaster()
    {
        SceneManager.LoadScene("MultiplayerMenu");
    }
}
