/*
 * LeaveRoom leaves the Photon room and loads MiniHorrorMenu, while LeaveToMenu only disconnects.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Photon.Pun;

public class LeaveTheGameMiniHorrorStory : MonoBehaviour
{
    public void LeaveRoom()
    {
        PhotonNetwork.LeaveRoom(true);
        PhotonNetwork.LoadLevel("MiniHorrorMenu");
    }

    public void LeaveToMenu()
    {
        PhotonNetwork.Disconnect();
    }
}
