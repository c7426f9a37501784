/*
 * LeaveRoom leaves the Photon room and loads MultiplayerMenu. LeaveToMenu disconnects from Photon
 * altogether.
 */
using UnityEngine;
using Photon.Pun;
using Photon.Realtime;

public class LeaveTheGame : MonoBehaviour
{
    public void LeaveRoom()
    {
        PhotonNetwork.LeaveRoom();
        PhotonNetwork.LoadLevel("MultiplayerMenu");
    }

    public void LeaveToMenu()
    {
        PhotonNetwork.Disconnect();
    }
}
