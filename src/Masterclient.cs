/*
 * Explicitly implements OnMasterClientSwitched: when the master role changes, this client leaves
 * the room and loads MultiplayerMenu.
 */
using UnityEngine;
using Photon.Pun;
using Photon.Realtime;

public class Masterclient : MonoBehaviourPunCallbacks, IInRoomCallbacks
{
    void IInRoomCallbacks.OnMasterClientSwitched(Player newMasterClient)
    {
        PhotonNetwork.LeaveRoom();
        PhotonNetwork.LoadLevel("MultiplayerMenu");
    }
}
