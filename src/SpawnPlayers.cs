/*
 * Spawns the local player's networked character when the scene starts. If lockCharacters is off,
 * it picks a random point inside the min/max rectangle and instantiates whichever of player0 to
 * player6 matches the saved "Player" preference. The master client does this only when the saved
 * "Enemy" preference is 0. If lockCharacters is on, every client spawns lockedPlayer at this
 * object's position. PhotonNetwork.Instantiate looks prefabs up by name, so each assigned prefab's
 * name must match a networked prefab that Photon can load.
 */
using UnityEngine;
using Photon.Pun;

public class SpawnPlayers : MonoBehaviour
{
    public GameObject player0;
    public GameObject player1;
    public GameObject player2;
    public GameObject player3;
    public GameObject player4;
    public GameObject player5;
    public GameObject player6;
    public float minX;
    public float minY;
    public float maxX;
    public float maxY;
    public bool lockCharacters;
    public GameObject lockedPlayer;
    public GameObject position;

    // Start is called before the first frame update
    void Start()
    {
        if (lockCharacters == false)
        {
            // Float Random.Range includes both ends: minX -5 and maxX 5 give an x anywhere in [-5,
            // 5]. One position is shared by both branches below.
            Vector2 pos = new Vector2(Random.Range(minX, maxX), Random.Range(minY, maxY));

            // Non-master clients spawn their chosen character without checking the "Enemy"
            // preference.
            if (!PhotonNetwork.IsMasterClient)
            {
                // A "Player" value outside 0 to 6 matches no branch, so nothing spawns. An unset
                // key reads as 0 and spawns player0.
                if (PlayerPrefs.GetInt("Player") == 0)
                {
                    PhotonNetwork.Instantiate(player0.name, pos, Quaternion.identity);
                }
                if (PlayerPrefs.GetInt("Player") == 1)
                {
                    PhotonNetwork.Instantiate(player1.name, pos, Quaternion.identity);
                }
                if (PlayerPrefs.GetInt("Player") == 2)
                {
                    PhotonNetwork.Instantiate(player2.name, pos, Quaternion.identity);
                }
                if (PlayerPrefs.GetInt("Player") == 3)
                {
                    PhotonNetwork.Instantiate(player3.name, pos, Quaternion.identity);
                }
                if (PlayerPrefs.GetInt("Player") == 4)
                {
                    PhotonNetwork.Instantiate(player4.name, pos, Quaternion.identity);
                }
                if (PlayerPrefs.GetInt("Player") == 5)
                {
                    PhotonNetwork.Instantiate(player5.name, pos, Quaternion.identity);
                }
                if (PlayerPrefs.GetInt("Player") == 6)
                {
                    PhotonNetwork.Instantiate(player6.name, pos, Quaternion.identity);
                }
            }
            // When "Enemy" is anything but 0 (for example 1), the master client gets no character
            // from this script.
            if (PhotonNetwork.IsMasterClient && PlayerPrefs.GetInt("Enemy") == 0)
            {
                if (PlayerPrefs.GetInt("Player") == 0)
                {
                    PhotonNetwork.Instantiate(player0.name, pos, Quaternion.identity);
                }
                if (PlayerPrefs.GetInt("Player") == 1)
                {
                    PhotonNetwork.Instantiate(player1.name, pos, Quaternion.identity);
                }
                if (PlayerPrefs.GetInt("Player") == 2)
                {
                    PhotonNetwork.Instantiate(player2.name, pos, Quaternion.identity);
                }
                if (PlayerPrefs.GetInt("Player") == 3)
                {
                    PhotonNetwork.Instantiate(player3.name, pos, Quaternion.identity);
                }
                if (PlayerPrefs.GetInt("Player") == 4)
                {
                    PhotonNetwork.Instantiate(player4.name, pos, Quaternion.identity);
                }
                if (PlayerPrefs.GetInt("Player") == 5)
                {
                    PhotonNetwork.Instantiate(player5.name, pos, Quaternion.identity);
                }
                if (PlayerPrefs.GetInt("Player") == 6)
                {
                    PhotonNetwork.Instantiate(player6.name, pos, Quaternion.identity);
                }
            }
        }
        else
        {
            // Uses the spawner's own position instead of a random point, and ignores the "Player"
            // and "Enemy" preferences and master status.
            PhotonNetwork.Instantiate(lockedPlayer.name, transform.position, Quaternion.identity);
        }
    }
}
