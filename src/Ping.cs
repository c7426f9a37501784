/*
 * Shows the current Photon round-trip time, in milliseconds, every frame.
 */
using UnityEngine;
using UnityEngine.UI;
using Photon.Pun;
using Photon.Realtime;

public class Ping : MonoBehaviour
{
    public Text PlayerPing;
    void Update()
    {
        PlayerPing.text = "Ping: " + PhotonNetwork.GetPing();
    }
}
