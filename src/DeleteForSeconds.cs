/*
 * Adds up frame time and, once it reaches timerDeleteMax seconds, removes this object across the
 * network with PhotonNetwork.Destroy.
 */
using UnityEngine;
using Photon.Pun;

public class DeleteForSeconds : MonoBehaviour
{
    float timerDelete = 0f;
    public float timerDeleteMax;

    void Update()
    {
        timerDelete = timerDelete + Time.deltaTime;

        if (timerDelete >= timerDeleteMax)
        {
            timerDelete = 0f;

            PhotonNetwork.Destroy(gameObject);
        }
    }
}
