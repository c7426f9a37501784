/*
 * Drives a bot that chases the closest player, with all of that logic running only on the owning
 * client; other clients only react when it is touched. Each frame the owner rescans the players,
 * picks the nearest of up to four, turns its sprite toward that player, and gives the A*
 * destination setter either that player or its own transform so it stops within range. When no
 * Enemy is found, the bot goes idle and asks NoteSystem to end the game. A timer replays the
 * monster sound, and once Dead sets the flag the owner pins the destination to the bot itself.
 */
using Pathfinding;
using Photon.Pun;
using UnityEngine;

public class BotAI : MonoBehaviour
{
    Enemy enemy;
    PlayerController[] players;
    PlayerController nearestPlayer;
    [SerializeField]
    private PhotonView PV;

    /// <summary>
    /// Distance in world units inside which the bot stops; beyond 2 units it keeps pathing toward
    /// the player.
    /// </summary>
    int range = 2;

    Animator animator;

    public AudioSource soundMonster;
    float timerSound;
    public float timerSoundMax;

    NoteSystem scriptNoteSystem;

    AIPath aipath;
    AIDestinationSetter aidestination;

    public GameObject name;
    public GameObject light;

    bool dead;

    private void Start()
    {
        // Dead runs on every client that sees the bot touched, so the animator is set first.
        animator = GetComponent<Animator>();

        // Non-owners skip these lookups, so enemy, players and the pathing components stay null
        // there, and Update returns before it would use them.
        if (!PV.IsMine)
            return;

        enemy = FindObjectOfType<Enemy>();
        players = FindObjectsOfType<PlayerController>();
        scriptNoteSystem = FindObjectOfType<NoteSystem>();
        aipath = GetComponent<AIPath>();
        aidestination = GetComponent<AIDestinationSetter>();
    }

    private void Update()
    {
        if (!PV.IsMine)
            return;

        if (!dead)
        {        
            if (enemy != null)
            enemy = FindObjectOfType<Enemy>();

            // The rescan runs every frame so players who join or leave are picked up; counts other
            // than one to four leave nearestPlayer as it was.
            players = FindObjectsOfType<PlayerController>();
            if (players.Length == 1)
            {
                nearestPlayer = players[0];
            }

            if (players.Length == 2)
            {
                float distanceToPlayers1 = Vector2.Distance(transform.position, players[0].transform.position);
                float distanceToPlayers2 = Vector2.Distance(transform.position, players[1].transform.position);

                // An exact tie matches neither branch, so the player chosen earlier stays the
                // target.
                if (distanceToPlayers1 < distanceToPlayers2)
                    nearestPlayer = players[0];
                if (distanceToPlayers2 < distanceToPlayers1)
                    nearestPlayer = players[1];
            }

            if (players.Length == 3)
            {
                float distanceToPlayers1 = Vector2.Distance(transform.position, players[0].transform.position);
                float distanceToPlayers2 = Vector2.Distance(transform.position, players[1].transform.position);
                float distanceToPlayers3 = Vector2.Distance(transform.position, players[2].transform.position);

                // Each comparison uses strict less-than against every other player. Distances 3, 5
                // and 2 pick players[2]; a tie for the smallest keeps the old choice.
                if (distanceToPlayers1 < distanceToPlayers2 && distanceToPlayers1 < distanceToPlayers3)
                    nearestPlayer = players[0];
                if (distanceToPlayers2 < distanceToPlayers1 && distanceToPlayers2 < distanceToPlayers3)
                    nearestPlayer = players[1];
                if (distanceToPlayers3 < distanceToPlayers1 && distanceToPlayers3 < distanceToPlayers2)
                    nearestPlayer = players[2];
            }

            if (players.Length == 4)
            {
                float distanceToPlayers1 = Vector2.Distance(transform.position, players[0].transform.position);
                float distanceToPlayers2 = Vector2.Distance(transform.position, players[1].transform.position);
                float distanceToPlayers3 = Vector2.Distance(transform.position, players[2].transform.position);
                float distanceToPlayers4 = Vector2.Distance(transform.position, players[3].transform.position);

                if (distanceToPlayers1 < distanceToPlayers2 && distanceToPlayers1 < distanceToPlayers3 && distanceToPlayers1 < distanceToPlayers4)
                    nearestPlayer = players[0];
                if (distanceToPlayers2 < distanceToPlayers1 && distanceToPlayers2 < distanceToPlayers3 && distanceToPlayers2 < distanceToPlayers4)
                    nearestPlayer = players[1];
                if (distanceToPlayers3 < distanceToPlayers1 && distanceToPlayers3 < distanceToPlayers2 && distanceToPlayers3 < distanceToPlayers4)
                    nearestPlayer = players[2];
                if (distanceToPlayers4 < distanceToPlayers1 && distanceToPlayers4 < distanceToPlayers2 && distanceToPlayers4 < distanceToPlayers3)
                    nearestPlayer = players[3];
            }

            if (enemy != null)
            {
                Vector3 playerScale = transform.localScale;

                // The x scale is set to ±2 to face the target. With the bot at x 4 and the player
                // at x 1 it becomes -2; with the player at x 6 it becomes 2.
                if (transform.position.x >= nearestPlayer.transform.position.x)
                {
                    playerScale.x = -2;
                }
                else
                {
                    playerScale.x = 2;
                }
                transform.localScale = playerScale;

                // At distance 1.5 the target becomes the bot's own transform, so the path ends
                // where it stands; at distance 3 it targets the player.
                if (Vector2.Distance(transform.position, nearestPlayer.transform.position) > range)
                {
                    aidestination.target = nearestPlayer.transform;
                }
                else
                {
                    aidestination.target = transform;
                }

                animator.SetBool("Idle", false);

            }
            else
            {
                // While no Enemy object exists, this branch runs every frame, so GameEndByPlayers
                // is called repeatedly as long as the bot is alive.
                animator.SetBool("Idle", true);
                scriptNoteSystem.GameEndByPlayers();
            }

            // Time accumulates per frame and resets to zero when the sound fires. With
            // timerSoundMax 5 the sound plays about every five seconds, and any overshoot is
            // dropped.
            timerSound += Time.deltaTime;

            if (timerSound >= timerSoundMax)
            {
                timerSound = 0f;
                soundMonster.Play();
            }
        }

        if (dead)
        {
            // This runs every frame after death so the pathfinder keeps the bot in place.
            aidestination.target = transform;
        }
    }

    private void FixedUpdate()
    {
        if (!PV.IsMine)
           return;
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        // Only colliders tagged "Enemy" kill the bot.
        if (collision.tag == "Enemy")
        {
            Dead();
        }
    }

    public void Dead()
    {
        // After the tag is cleared, comparisons against its earlier tag no longer match this
        // object; the name object is hidden and the light object is shown.
        dead = true;
        this.gameObject.tag = "Untagged";
        name.SetActive(false);
        light.SetActive(true);
        animator.SetBool("Dead", true);
    }
}
