/*
 * When the Photon room has one player, spawns random prefabs from objekty as networked objects at
 * random points inside the box from (minX, minY) to (maxX, maxY).
 */
using UnityEngine;
using Photon.Pun;

public class Mapa : MonoBehaviour
{
    public GameObject[] objekty;
    public float minX;
    public float minY;

    public float maxX;
    public float maxY;
    public int mnozstvi;

    void Start()
    {
        // The bound is inclusive, so mnozstvi 5 gives six iterations, each checking the player
        // count again.
        for (int a = 0; a <= mnozstvi; a++)
        {
            
            if (PhotonNetwork.CurrentRoom.PlayerCount == 1)
            {
                GameObject obj = objekty[Random.Range(0, objekty.Length)];
                Vector2 pos = new Vector2(Random.Range(minX, maxX), Random.Range(minY, maxY));

                PhotonNetwork.Instantiate(obj.name, pos, Quaternion.identity);
            }
        }
    }
}
