/*
 * Removes a networked paper on all clients. callDestroyPaper sends the paper's PhotonView ID by
 * RPC, and each client finds that view and calls PhotonNetwork.Destroy on its GameObject.
 */
using UnityEngine;
using Photon.Pun;
using Photon.Realtime;

public class paperDestroy : MonoBehaviourPunCallbacks
{
    PhotonView PV;

    void Start()
    {
        PV = transform.GetComponent<PhotonView>();
    }
    public void callDestroyPaper(GameObject paper)
    {
        // The view ID is sent instead of the GameObject because RPC parameters must be
        // serializable, and the ID identifies the same object on every client.
        PV.RPC("RpcDestroyPaper", RpcTarget.All, paper.transform.GetComponent<PhotonView>().ViewID);
    }
    [PunRPC]
    void RpcDestroyPaper(int PhotonViewId)
    {
        if (PhotonNetwork.IsMasterClient)
        {
            PhotonNetwork.Destroy(PhotonView.Find(PhotonViewId).gameObject);
        }
        if (!PhotonNetwork.IsMasterClient)
        {
            PhotonNetwork.Destroy(PhotonView.Find(PhotonViewId).gameObject);
        }
    }
}
