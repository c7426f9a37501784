/*
 * Deactivates its GameObject at start depending on Photon offline mode. hideOffline hides it
 * offline; showOffline hides it online.
 */
using UnityEngine;
using Photon.Pun;
using Photon.Realtime;

public class PhotonOffline : MonoBehaviour
{
    public bool hideOffline;
    public bool showOffline;
    void Start()
    {
        if(hideOffline == true && PhotonNetwork.OfflineMode == true)
        {
            gameObject.SetActive(false);
        }
        if (showOffline == true && PhotonNetwork.OfflineMode == false)
        {
            gameObject.SetActive(false);
        }
    }
}
