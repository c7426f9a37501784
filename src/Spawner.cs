/*
 * Spawns enemies only on the master client, and only while the room holds exactly two players. It
 * instantiates the enemy prefab over the network at a random spawn point every startTimeBtwSpawns
 * seconds.
 */
using UnityEngine;
using Photon.Pun;

public class Spawner : MonoBehaviour
{
    public Transform[] spawnPoints;
    public GameObject enemy;
    public float startTimeBtwSpawns;
    private float timeBtwSpawns;

    // Update is called once per frame
    void Update()
    {
        if (PhotonNetwork.IsMasterClient && PhotonNetwork.CurrentRoom.PlayerCount == 2)
        {
            // timeBtwSpawns starts at 0, so the first enemy appears on the first qualifying frame.
            // The countdown pauses whenever the player count is not 2.
            if (timeBtwSpawns <= 0)
            {
                // Integer Random.Range excludes the maximum, so with 3 spawn points rand is 0, 1
                // or 2.
                int rand = Random.Range(0, spawnPoints.Length);
                Vector3 position = spawnPoints[rand].position;
                PhotonNetwork.Instantiate(enemy.name, position, Quaternion.identity);
                timeBtwSpawns = startTimeBtwSpawns;
            }
            else
            {
                timeBtwSpawns -= Time.deltaTime;
            }
        }
    }
}
