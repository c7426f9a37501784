/*
 * Activates ghostPlayer in Awake only on the client that owns this object's PhotonView; other
 * clients leave it as placed.
 */
using Photon.Pun;
using UnityEngine;

public class ghostStart : MonoBehaviour
{
    //Start game for ghost

    public GameObject ghostPlayer;

    private PhotonView view;

    void Awake()
    {
        view = GetComponent<PhotonView>();

        if (view.IsMine)
        {
            ghostPlayer.SetActive(true);
        }
    }
}
