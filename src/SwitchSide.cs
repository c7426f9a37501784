/*
 * Flips a networked enemy to face the nearest player. Only the owning client, where PV.IsMine is
 * true, runs this each frame. It refetches every PlayerController, picks the closest one when
 * there are one to four players, and sets localScale.x to -1 when the enemy is at or to the right
 * of that player, otherwise 1.
 */
using UnityEngine;
using Photon.Pun;

public class SwitchSide : MonoBehaviour
{
    Enemy enemy;
    PlayerController[] players;
    PlayerController nearestPlayer;

    [SerializeField] PhotonView PV;

    // Start is called before the first frame update
    void Start()
    {
        enemy = FindObjectOfType<Enemy>();
        players = FindObjectsOfType<PlayerController>();
    }

    // Update is called once per frame
    void Update()
    {
        if(!PV.IsMine)
        {
            return;
        }

        if(enemy != null)
        {
            enemy = FindObjectOfType<Enemy>();
        }

        // Refetching every frame picks up players who joined or left after Start.
        players = FindObjectsOfType<PlayerController>();

        if(players.Length == 1)
        {
            nearestPlayer = players[0];
        }

        // Both comparisons are strict, so with equal distances neither branch runs and
        // nearestPlayer keeps its value from the previous frame.
        if(players.Length == 2)
        {
            float distanceToPlayer = Vector2.Distance(transform.position, players[0].transform.position);
            float distanceToPlayer2 = Vector2.Distance(transform.position, players[1].transform.position);

            if(distanceToPlayer < distanceToPlayer2)
            {
                nearestPlayer = players[0];
            }

            if (distanceToPlayer2 < distanceToPlayer)
            {
                nearestPlayer = players[1];
            }
        }

        if (players.Length == 3)
        {
            float distanceToPlayer = Vector2.Distance(transform.position, players[0].transform.position);
            float distanceToPlayer2 = Vector2.Distance(transform.position, players[1].transform.position);
            float distanceToPlayer3 = Vector2.Distance(transform.position, players[2].transform.position);

            // A player is chosen only if strictly closer than all the others. With distances 2, 2
            // and 5, no branch runs and the previous target stays.
            if (distanceToPlayer < distanceToPlayer2 && distanceToPlayer < distanceToPlayer3)
            {
                nearestPlayer = players[0];
            }

            if (distanceToPlayer2 < distanceToPlayer && distanceToPlayer2 < distanceToPlayer3)
            {
                nearestPlayer = players[1];
            }

            if (distanceToPlayer3 < distanceToPlayer && distanceToPlayer3 < distanceToPlayer2)
            {
                nearestPlayer = players[2];
            }
        }

        // Player counts of zero or above four match no block, so nearestPlayer stays as it was
        // last frame.
        if (players.Length == 4)
        {
            float distanceToPlayer = Vector2.Distance(transform.position, players[0].transform.position);
            float distanceToPlayer2 = Vector2.Distance(transform.position, players[1].transform.position);
            float distanceToPlayer3 = Vector2.Distance(transform.position, players[2].transform.position);
            float distanceToPlayer4 = Vector2.Distance(transform.position, players[3].transform.position);

            if (distanceToPlayer < distanceToPlayer2 && distanceToPlayer < distanceToPlayer3 && distanceToPlayer < distanceToPlayer4)
            {
                nearestPlayer = players[0];
            }

            if (distanceToPlayer2 < distanceToPlayer && distanceToPlayer2 < distanceToPlayer3 && distanceToPlayer2 < distanceToPlayer4)
            {
                nearestPlayer = players[1];
            }

            if (distanceToPlayer3 < distanceToPlayer && distanceToPlayer3 < distanceToPlayer2 && distanceToPlayer3 < distanceToPlayer4)
            {
                nearestPlayer = players[2];
            }

            if (distanceToPlayer4 < distanceToPlayer && distanceToPlayer4 < distanceToPlayer2 && distanceToPlayer4 < distanceToPlayer3)
            {
                nearestPlayer = players[3];
            }
        }

        Vector3 enemyScale = transform.localScale;
        // Enemy x 3 against player x 1 gives -1, and against player x 5 gives 1; equal x also
        // gives -1. Setting x to exactly ±1 replaces any other horizontal scale magnitude.
        if(transform.position.x >= nearestPlayer.transform.position.x)
        {
            enemyScale.x = -1;
        }
        else
        {
            enemyScale.x = 1;
        }

        transform.localScale = enemyScale;
    }
}
