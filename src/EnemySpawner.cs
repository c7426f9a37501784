using UnityEngine;
using Photon.Pun;
using Photon.Realtime;

public class EnemySpawner : MonoBehaviour
{
    public GameObject[] enemyCh;

    [SerializeField] private PhotonView PV;

    //Position where enemy spawn
    public Transform[] spawnPositions;

    //Spawn enemy player
    public GameObject enemyPlayer;

    public GameObject bot0;
    public GameObject bot1;
    public GameObject bot2;

    //Offline bot area
    public float minX;
    public float minY;
    public float maxX;
    public float maxY;

    private bool cheats = false;

    void Start()
    {
        // Only the client owning PV, and then only if it is the master client, goes on to spawn.
        if (!PV.IsMine)
        {
            return;
        }

        if (PhotonNetwork.IsMasterClient)
        {
            // Random.Range with int arguments excludes the upper bound, so every index of
            // spawnPositions can be drawn; an empty array would throw.
            Vector3 spawn = spawnPositions[UnityEngine.Random.Range(0, spawnPositions.Length)].position;

            if (PlayerPrefs.GetInt("Enemy") == 0)
            {
                // Prefabs are instantiated by name, so each enemyCh entry's name must match a
                // prefab Photon can load. A scene object belongs to the room rather than to this
                // client.
                PhotonNetwork.InstantiateSceneObject(enemyCh[UnityEngine.Random.Range(0, enemyCh.Length)].name, spawn, Quaternion.identity);
            }

            // Enemy 1 gives a player-owned enemyPlayer; values other than 0 and 1 spawn nothing.
            if (PlayerPrefs.GetInt("Enemy") == 1)
            {
                PhotonNetwork.Instantiate(enemyPlayer.name, spawn, Quaternion.identity);
            }
        }
    }

    private void Update()
    {
        //Spawn bots for offline scene for tests
        if (PhotonNetwork.IsMasterClient && cheats)
        {
            //Bot 0
            if (Input.GetKeyDown(KeyCode.P))
            {
                // Float Random.Range picks a point inside the minX..maxX by minY..maxY rectangle.
                Vector2 spawn = new Vector2(UnityEngine.Random.Range(minX, maxX), UnityEngine.Random.Range(minY, maxY));
                PhotonNetwork.Instantiate(bot0.name, spawn, Quaternion.identity);
                Debug.Log("Bot spawned");
            }

            //Bot 1
            if (Input.GetKeyDown(KeyCode.O))
            {
                Vector2 spawn = new Vector2(UnityEngine.Random.Range(minX, maxX), UnityEngine.Random.Range(minY, maxY));
                PhotonNetwork.Instantiate(bot1.name, spawn, Quaternion.identity);
                Debug.Log("Bot spawned");
            }

            //Bot 2
            if (Input.GetKeyDown(KeyCode.I))
            {
                Vector2 spawn = new Vector2(UnityEngine.Random.Range(minX, maxX), UnityEngine.Random.Range(minY, maxY));
                PhotonNetwork.Instantiate(bot2.name, spawn, Quaternion.identity);
                Debug.Log("Bot spawned");
            }
        }
    }
}
