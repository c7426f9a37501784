/*
 * Eases the owning player's camera toward its player and removes the camera on every other client.
 */
using UnityEngine;
using Photon.Pun;

public class CameraFollow : MonoBehaviour
{
    [SerializeField]
    GameObject localPlayer;
    [SerializeField]
    private PhotonView PV;

    [SerializeField]
    float speed;


    private void Start()
    {
        if (!PV.IsMine)
        {
            Destroy(gameObject);
        }
    }

    private void FixedUpdate()
    {
        // Each physics step closes speed × fixedDeltaTime of the gap. Speed 5 at 0.02 s moves 10%
        // of the way each step, with z held at -1.
        if (localPlayer != null)
        transform.position = Vector3.Lerp(transform.position, (new Vector3(localPlayer.transform.position.x, localPlayer.transform.position.y, -1f)), speed * Time.fixedDeltaTime);
    }
}
