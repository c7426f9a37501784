/*
 * Starts a solo session. If the "Offline" pref is 0, it connects to Photon in the saved region, or
 * "eu" if none is saved, and creates a one-player room once it reaches the master server. After
 * joining, it loads MiniHorror. A value of 1 turns on offline mode instead, and any other value
 * does neither.
 */
using UnityEngine;
using Photon.Pun;
using Photon.Realtime;

public class ConnectToServerMiniHorrorStory : MonoBehaviourPunCallbacks
{
    void Start()
    {
        if (PlayerPrefs.GetInt("Offline") == 0)
        {
            // GetString returns an empty string for a missing key, so the empty check covers an
            // unset region.
            if (PlayerPrefs.GetString("Region") == null || PlayerPrefs.GetString("Region") == "")
            {
                PhotonNetwork.PhotonServerSettings.AppSettings.FixedRegion = "eu";
            }
            else
            {
                PhotonNetwork.PhotonServerSettings.AppSettings.FixedRegion = PlayerPrefs.GetString("Region");
            }
            PhotonNetwork.ConnectUsingSettings();
        }

        if (PlayerPrefs.GetInt("Offline") == 1)
        {
            PhotonNetwork.OfflineMode = true;
        }
    }
    public override void OnConnectedToMaster()
    {
        CreateRoom();
    }
    public void CreateRoom()
    {
        RoomOptions roomOptions = new RoomOptions();
        roomOptions.MaxPlayers = 1;
        roomOptions.CleanupCacheOnLeave = true;
        // No name: Photon gives the room a unique one, so players playing at once do not collide.
        PhotonNetwork.CreateRoom(null, roomOptions);
    }
    public override void OnJoinedRoom()
    {
        PhotonNetwork.LoadLevel("MiniHorror");
    }
}
