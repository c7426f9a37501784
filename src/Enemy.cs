/*
 * Drives a networked monster that chases the nearest player with the A* Pathfinding components,
 * with the chase computed only on the client that owns its PhotonView. Each frame the owner lists
 * every PlayerController, picks the strictly closest one, flips the sprite toward it and hands its
 * transform to AIDestinationSetter, while NoteSpeed sets AIPath's top speed from outside. When no
 * player is held it goes idle and calls NoteSystem.GameEndByPlayers. Contact with an Avatar plays
 * the kill animation on every client, and Dead or PlayersDead stop the chase by pinning the
 * destination to the monster itself.
 */
using Photon.Pun;
using Photon.Realtime;
using Pathfinding;
using UnityEngine;

public class Enemy : MonoBehaviour
{
    /// <summary>
    /// Rebuilt every frame in Update, so players who join or leave are picked up without extra
    /// bookkeeping; only the owner fills it.
    /// </summary>
    private PlayerController[] players;

    /// <summary>
    /// Current chase target. It is replaced only when one player is strictly closer than all
    /// others, so it carries over between frames and may still point at a player whose object has
    /// been destroyed.
    /// </summary>
    PlayerController nearestPlayer;

    public float speed;

    /// <summary>
    /// speed1 to speed8 are the AIPath max speeds that NoteSpeed picks for note counts 1 to 8.
    /// </summary>
    public float speed1;

    public float speed2;

    public float speed3;

    public float speed4;
    public float speed5;

    public float speed6;

    public float speed7;

    public float speed8;

    /// <summary>
    /// Its IsMine gates Start, Update, FixedUpdate and NoteSpeed, so pathing, target choice, the
    /// growl sound and the game-end call happen only on the owning client.
    /// </summary>
    [SerializeField]
    PhotonView PV;

    PhotonView view;

    public float range;

    Animator animator;

    /// <summary>
    /// Played each time timerSound reaches timerSoundMax; the timer sits inside the alive block of
    /// Update, so it no longer plays once dead is set.
    /// </summary>
    public AudioSource soundMonster;

    /// <summary>
    /// Seconds since soundMonster last played; it is reset to 0 on each play, so any overshoot past
    /// timerSoundMax is dropped.
    /// </summary>
    float timerSound = 0;
    public float timerSoundMax;

    /// <summary>
    /// Found once in Start; Update calls GameEndByPlayers on it whenever no target is held.
    /// </summary>
    NoteSystem scriptNoteSystem;

    /// <summary>
    /// Moves the monster along its path; NoteSpeed writes its maxSpeed.
    /// </summary>
    AIPath aipath;

    /// <summary>
    /// Update points its target at the nearest player, or at the monster's own transform once dead.
    /// </summary>
    AIDestinationSetter aidestination;

    /// <summary>
    /// Switched off only by Dead; PlayersDead leaves it on.
    /// </summary>
    public GameObject headLight;

    /// <summary>
    /// Looping chase audio; DeadSound turns the looping off and stops it.
    /// </summary>
    public AudioSource chaseSound;

    public AudioSource deathSound;

    public AudioSource death2Sound;

    /// <summary>
    /// Starts false; only Dead and PlayersDead set it, and nothing in this class sets it back.
    /// </summary>
    bool dead = false;

    SpriteRenderer spriteRenderer;

    /// <summary>
    /// On a non-owner client the return leaves view, aipath and others null. Update and NoteSpeed
    /// must keep the same guard, or they would throw. The animator is set first, because an avatar
    /// touching the monster starts the kill animation on every client.
    /// </summary>
    void Start()
    {
        animator = GetComponent<Animator>();

        if (PV.IsMine == false)
        {
            return;
        }

        view = GetComponent<PhotonView>();

        spriteRenderer = GetComponent<SpriteRenderer>();

        // Fills the array before the first Update, which searches again on every frame anyway.
        players = FindObjectsOfType<PlayerController>();

        scriptNoteSystem = FindObjectOfType<NoteSystem>();

        // AIDestinationSetter passes its target to AIPath as the destination, so Update only has
        // to change the target.
        aipath = GetComponent<AIPath>();

        aidestination = GetComponent<AIDestinationSetter>();
    }

    void Update()
    {
        if (PV.IsMine == false)
        {
            return;
        }

        // Everything in this block is skipped once dead is true: no target search, no facing, no
        // growl sound and no game-end call; only the branch below still runs.
        if (dead == false)
        {
            // FindObjectsOfType searches the whole scene and by default returns only active
            // objects; its order has nothing to do with distance, which the branches below work
            // out by hand.
            players = FindObjectsOfType<PlayerController>();

            // With one player there is nothing to compare, so it is always the target; with zero
            // players no branch matches and nearestPlayer keeps its last value.
            if (players.Length == 1)
            {
                nearestPlayer = players[0];
            }

            // Each branch handles one exact count with strict comparisons, so a player wins only
            // if it is closer than every other. With two players at distances 4 and 4 neither test
            // holds, and the previous target stays.
            if (players.Length == 2)
            {
                // Transform positions convert implicitly to Vector2, so z is dropped and only the
                // distance in the 2D plane counts.
                float playerDistance1 = Vector2.Distance(transform.position, players[0].transform.position);
                float playerDistance2 = Vector2.Distance(transform.position, players[1].transform.position);

                if (playerDistance1 < playerDistance2)
                {
                    nearestPlayer = players[0];
                }

                if (playerDistance2 < playerDistance1)
                {
                    nearestPlayer = players[1];
                }
            }

            // Worked example: distances 3, 5 and 4 make only the first test true (3 < 5 and 3 <
            // 4), so players[0] is chosen; at most one test can pass, because the conditions are
            // strict.
            if (players.Length == 3)
            {
                float playerDistance1 = Vector2.Distance(transform.position, players[0].transform.position);
                float playerDistance2 = Vector2.Distance(transform.position, players[1].transform.position);
                float playerDistance3 = Vector2.Distance(transform.position, players[2].transform.position);

                if (playerDistance1 < playerDistance2 && playerDistance1 < playerDistance3)
                {
                    nearestPlayer = players[0];
                }

                if (playerDistance2 < playerDistance1 && playerDistance2 < playerDistance3)
                {
                    nearestPlayer = players[1];
                }

                if (playerDistance3 < playerDistance1 && playerDistance3 < playerDistance2)
                {
                    nearestPlayer = players[2];
                }
            }

            // Four players: each test compares one distance against the three others; distances 6,
            // 2, 2 and 9 pass none, since players[1] and players[2] tie.
            if (players.Length == 4)
            {
                float playerDistance1 = Vector2.Distance(transform.position, players[0].transform.position);
                float playerDistance2 = Vector2.Distance(transform.position, players[1].transform.position);
                float playerDistance3 = Vector2.Distance(transform.position, players[2].transform.position);
                float playerDistance4 = Vector2.Distance(transform.position, players[3].transform.position);

                if (playerDistance1 < playerDistance2 && playerDistance1 < playerDistance3 && playerDistance1 < playerDistance4)
                {
                    nearestPlayer = players[0];
                }

                if (playerDistance2 < playerDistance1 && playerDistance2 < playerDistance3 && playerDistance2 < playerDistance4)
                {
                    nearestPlayer = players[1];
                }

                if (playerDistance3 < playerDistance1 && playerDistance3 < playerDistance2 && playerDistance3 < playerDistance4)
                {
                    nearestPlayer = players[2];
                }

                if (playerDistance4 < playerDistance1 && playerDistance4 < playerDistance2 && playerDistance4 < playerDistance3)
                {
                    nearestPlayer = players[3];
                }
            }

            // Five players: a test passes only for a distance below all four others; for 7, 3, 8,
            // 3 and 10 no test holds, because indexes 1 and 3 tie at 3, so the target stays.
            if (players.Length == 5)
            {
                float playerDistance1 = Vector2.Distance(transform.position, players[0].transform.position);
                float playerDistance2 = Vector2.Distance(transform.position, players[1].transform.position);
                float playerDistance3 = Vector2.Distance(transform.position, players[2].transform.position);
                float playerDistance4 = Vector2.Distance(transform.position, players[3].transform.position);
                float playerDistance5 = Vector2.Distance(transform.position, players[4].transform.position);

                if (playerDistance1 < playerDistance2 && playerDistance1 < playerDistance3 && playerDistance1 < playerDistance4 && playerDistance1 < playerDistance5)
                {
                    nearestPlayer = players[0];
                }

                if (playerDistance2 < playerDistance1 && playerDistance2 < playerDistance3 && playerDistance2 < playerDistance4 && playerDistance2 < playerDistance5)
                {
                    nearestPlayer = players[1];
                }

                if (playerDistance3 < playerDistance1 && playerDistance3 < playerDistance2 && playerDistance3 < playerDistance4 && playerDistance3 < playerDistance5)
                {
                    nearestPlayer = players[2];
                }

                if (playerDistance4 < playerDistance1 && playerDistance4 < playerDistance2 && playerDistance4 < playerDistance3 && playerDistance4 < playerDistance5)
                {
                    nearestPlayer = players[3];
                }

                if (playerDistance5 < playerDistance1 && playerDistance5 < playerDistance2 && playerDistance5 < playerDistance3 && playerDistance5 < playerDistance4)
                {
                    nearestPlayer = players[4];
                }
            }

            // Six players: with distances 9, 8, 7, 6, 5 and 4 only the sixth test holds, since 4
            // is below every other value, and players[5] becomes the target.
            if (players.Length == 6)
            {
                float playerDistance1 = Vector2.Distance(transform.position, players[0].transform.position);
                float playerDistance2 = Vector2.Distance(transform.position, players[1].transform.position);
                float playerDistance3 = Vector2.Distance(transform.position, players[2].transform.position);
                float playerDistance4 = Vector2.Distance(transform.position, players[3].transform.position);
                float playerDistance5 = Vector2.Distance(transform.position, players[4].transform.position);
                float playerDistance6 = Vector2.Distance(transform.position, players[5].transform.position);

                if (playerDistance1 < playerDistance2 && playerDistance1 < playerDistance3 && playerDistance1 < playerDistance4 && playerDistance1 < playerDistance5 && playerDistance1 < playerDistance6)
                {
                    nearestPlayer = players[0];
                }

                if (playerDistance2 < playerDistance1 && playerDistance2 < playerDistance3 && playerDistance2 < playerDistance4 && playerDistance2 < playerDistance5 && playerDistance2 < playerDistance6)
                {
                    nearestPlayer = players[1];
                }

                if (playerDistance3 < playerDistance1 && playerDistance3 < playerDistance2 && playerDistance3 < playerDistance4 && playerDistance3 < playerDistance5 && playerDistance3 < playerDistance6)
                {
                    nearestPlayer = players[2];
                }

                if (playerDistance4 < playerDistance1 && playerDistance4 < playerDistance2 && playerDistance4 < playerDistance3 && playerDistance4 < playerDistance5 && playerDistance4 < playerDistance6)
                {
                    nearestPlayer = players[3];
                }

                if (playerDistance5 < playerDistance1 && playerDistance5 < playerDistance2 && playerDistance5 < playerDistance3 && playerDistance5 < playerDistance4 && playerDistance5 < playerDistance6)
                {
                    nearestPlayer = players[4];
                }

                if (playerDistance6 < playerDistance1 && playerDistance6 < playerDistance2 && playerDistance6 < playerDistance3 && playerDistance6 < playerDistance4 && playerDistance6 < playerDistance5)
                {
                    nearestPlayer = players[5];
                }
            }

            
            // Seven players: the same scheme with six comparisons per test; only the index holding
            // the unique smallest distance gets assigned.
            if (players.Length == 7)
            {
                float playerDistance1 = Vector2.Distance(transform.position, players[0].transform.position);
                float playerDistance2 = Vector2.Distance(transform.position, players[1].transform.position);
                float playerDistance3 = Vector2.Distance(transform.position, players[2].transform.position);
                float playerDistance4 = Vector2.Distance(transform.position, players[3].transform.position);
                float playerDistance5 = Vector2.Distance(transform.position, players[4].transform.position);
                float playerDistance6 = Vector2.Distance(transform.position, players[5].transform.position);
                float playerDistance7 = Vector2.Distance(transform.position, players[6].transform.position);

                if (playerDistance1 < playerDistance2 && playerDistance1 < playerDistance3 && playerDistance1 < playerDistance4 && playerDistance1 < playerDistance5 && playerDistance1 < playerDistance6 && playerDistance1 < playerDistance7)
                {
                    nearestPlayer = players[0];
                }

                if (playerDistance2 < playerDistance1 && playerDistance2 < playerDistance3 && playerDistance2 < playerDistance4 && playerDistance2 < playerDistance5 && playerDistance2 < playerDistance6 && playerDistance2 < playerDistance7)
                {
                    nearestPlayer = players[1];
                }

                if (playerDistance3 < playerDistance1 && playerDistance3 < playerDistance2 && playerDistance3 < playerDistance4 && playerDistance3 < playerDistance5 && playerDistance3 < playerDistance6 && playerDistance3 < playerDistance7)
                {
                    nearestPlayer = players[2];
                }

                if (playerDistance4 < playerDistance1 && playerDistance4 < playerDistance2 && playerDistance4 < playerDistance3 && playerDistance4 < playerDistance5 && playerDistance4 < playerDistance6 && playerDistance4 < playerDistance7)
                {
                    nearestPlayer = players[3];
                }

                if (playerDistance5 < playerDistance1 && playerDistance5 < playerDistance2 && playerDistance5 < playerDistance3 && playerDistance5 < playerDistance4 && playerDistance5 < playerDistance6 && playerDistance5 < playerDistance7)
                {
                    nearestPlayer = players[4];
                }

                if (playerDistance6 < playerDistance1 && playerDistance6 < playerDistance2 && playerDistance6 < playerDistance3 && playerDistance6 < playerDistance4 && playerDistance6 < playerDistance5 && playerDistance6 < playerDistance7)
                {
                    nearestPlayer = players[5];
                }

                if (playerDistance7 < playerDistance1 && playerDistance7 < playerDistance2 && playerDistance7 < playerDistance3 && playerDistance7 < playerDistance4 && playerDistance7 < playerDistance5 && playerDistance7 < playerDistance6)
                {
                    nearestPlayer = players[6];
                }
            }

            // Eight players: if the two closest stand equally far, for example both at 2.5,
            // neither of their tests passes and no other can, so nothing is assigned this frame.
            if (players.Length == 8)
            {
                float playerDistance1 = Vector2.Distance(transform.position, players[0].transform.position);
                float playerDistance2 = Vector2.Distance(transform.position, players[1].transform.position);
                float playerDistance3 = Vector2.Distance(transform.position, players[2].transform.position);
                float playerDistance4 = Vector2.Distance(transform.position, players[3].transform.position);
                float playerDistance5 = Vector2.Distance(transform.position, players[4].transform.position);
                float playerDistance6 = Vector2.Distance(transform.position, players[5].transform.position);
                float playerDistance7 = Vector2.Distance(transform.position, players[6].transform.position);
                float playerDistance8 = Vector2.Distance(transform.position, players[7].transform.position);

                if (playerDistance1 < playerDistance2 && playerDistance1 < playerDistance3 && playerDistance1 < playerDistance4 && playerDistance1 < playerDistance5 && playerDistance1 < playerDistance6 && playerDistance1 < playerDistance7 && playerDistance1 < playerDistance8)
                {
                    nearestPlayer = players[0];
                }

                if (playerDistance2 < playerDistance1 && playerDistance2 < playerDistance3 && playerDistance2 < playerDistance4 && playerDistance2 < playerDistance5 && playerDistance2 < playerDistance6 && playerDistance2 < playerDistance7 && playerDistance2 < playerDistance8)
                {
                    nearestPlayer = players[1];
                }

                if (playerDistance3 < playerDistance1 && playerDistance3 < playerDistance2 && playerDistance3 < playerDistance4 && playerDistance3 < playerDistance5 && playerDistance3 < playerDistance6 && playerDistance3 < playerDistance7 && playerDistance3 < playerDistance8)
                {
                    nearestPlayer = players[2];
                }

                if (playerDistance4 < playerDistance1 && playerDistance4 < playerDistance2 && playerDistance4 < playerDistance3 && playerDistance4 < playerDistance5 && playerDistance4 < playerDistance6 && playerDistance4 < playerDistance7 && playerDistance4 < playerDistance8)
                {
                    nearestPlayer = players[3];
                }

                if (playerDistance5 < playerDistance1 && playerDistance5 < playerDistance2 && playerDistance5 < playerDistance3 && playerDistance5 < playerDistance4 && playerDistance5 < playerDistance6 && playerDistance5 < playerDistance7 && playerDistance5 < playerDistance8)
                {
                    nearestPlayer = players[4];
                }

                if (playerDistance6 < playerDistance1 && playerDistance6 < playerDistance2 && playerDistance6 < playerDistance3 && playerDistance6 < playerDistance4 && playerDistance6 < playerDistance5 && playerDistance6 < playerDistance7 && playerDistance6 < playerDistance8)
                {
                    nearestPlayer = players[5];
                }

                if (playerDistance7 < playerDistance1 && playerDistance7 < playerDistance2 && playerDistance7 < playerDistance3 && playerDistance7 < playerDistance4 && playerDistance7 < playerDistance5 && playerDistance7 < playerDistance6 && playerDistance7 < playerDistance8)
                {
                    nearestPlayer = players[6];
                }

                if (playerDistance8 < playerDistance1 && playerDistance8 < playerDistance2 && playerDistance8 < playerDistance3 && playerDistance8 < playerDistance4 && playerDistance8 < playerDistance5 && playerDistance8 < playerDistance6 && playerDistance8 < playerDistance7)
                {
                    nearestPlayer = players[7];
                }
            }

            // Nine players: the order of the tests does not matter, because at most one of the
            // nine strict conditions can be true in a frame.
            if (players.Length == 9)
            {
                float playerDistance1 = Vector2.Distance(transform.position, players[0].transform.position);
                float playerDistance2 = Vector2.Distance(transform.position, players[1].transform.position);
                float playerDistance3 = Vector2.Distance(transform.position, players[2].transform.position);
                float playerDistance4 = Vector2.Distance(transform.position, players[3].transform.position);
                float playerDistance5 = Vector2.Distance(transform.position, players[4].transform.position);
                float playerDistance6 = Vector2.Distance(transform.position, players[5].transform.position);
                float playerDistance7 = Vector2.Distance(transform.position, players[6].transform.position);
                float playerDistance8 = Vector2.Distance(transform.position, players[7].transform.position);
                float playerDistance9 = Vector2.Distance(transform.position, players[8].transform.position);

                if (playerDistance1 < playerDistance2 && playerDistance1 < playerDistance3 && playerDistance1 < playerDistance4 && playerDistance1 < playerDistance5 && playerDistance1 < playerDistance6 && playerDistance1 < playerDistance7 && playerDistance1 < playerDistance8 && playerDistance1 < playerDistance9)
                {
                    nearestPlayer = players[0];
                }

                if (playerDistance2 < playerDistance1 && playerDistance2 < playerDistance3 && playerDistance2 < playerDistance4 && playerDistance2 < playerDistance5 && playerDistance2 < playerDistance6 && playerDistance2 < playerDistance7 && playerDistance2 < playerDistance8 && playerDistance2 < playerDistance9)
                {
                    nearestPlayer = players[1];
                }

                if (playerDistance3 < playerDistance1 && playerDistance3 < playerDistance2 && playerDistance3 < playerDistance4 && playerDistance3 < playerDistance5 && playerDistance3 < playerDistance6 && playerDistance3 < playerDistance7 && playerDistance3 < playerDistance8 && playerDistance3 < playerDistance9)
                {
                    nearestPlayer = players[2];
                }

                if (playerDistance4 < playerDistance1 && playerDistance4 < playerDistance2 && playerDistance4 < playerDistance3 && playerDistance4 < playerDistance5 && playerDistance4 < playerDistance6 && playerDistance4 < playerDistance7 && playerDistance4 < playerDistance8 && playerDistance4 < playerDistance9)
                {
                    nearestPlayer = players[3];
                }

                if (playerDistance5 < playerDistance1 && playerDistance5 < playerDistance2 && playerDistance5 < playerDistance3 && playerDistance5 < playerDistance4 && playerDistance5 < playerDistance6 && playerDistance5 < playerDistance7 && playerDistance5 < playerDistance8 && playerDistance5 < playerDistance9)
                {
                    nearestPlayer = players[4];
                }

                if (playerDistance6 < playerDistance1 && playerDistance6 < playerDistance2 && playerDistance6 < playerDistance3 && playerDistance6 < playerDistance4 && playerDistance6 < playerDistance5 && playerDistance6 < playerDistance7 && playerDistance6 < playerDistance8 && playerDistance6 < playerDistance9)
                {
                    nearestPlayer = players[5];
                }

                if (playerDistance7 < playerDistance1 && playerDistance7 < playerDistance2 && playerDistance7 < playerDistance3 && playerDistance7 < playerDistance4 && playerDistance7 < playerDistance5 && playerDistance7 < playerDistance6 && playerDistance7 < playerDistance8 && playerDistance7 < playerDistance9)
                {
                    nearestPlayer = players[6];
                }

                if (playerDistance8 < playerDistance1 && playerDistance8 < playerDistance2 && playerDistance8 < playerDistance3 && playerDistance8 < playerDistance4 && playerDistance8 < playerDistance5 && playerDistance8 < playerDistance6 && playerDistance8 < playerDistance7 && playerDistance8 < playerDistance9)
                {
                    nearestPlayer = players[7];
                }

                if (playerDistance9 < playerDistance1 && playerDistance9 < playerDistance2 && playerDistance9 < playerDistance3 && playerDistance9 < playerDistance4 && playerDistance9 < playerDistance5 && playerDistance9 < playerDistance6 && playerDistance9 < playerDistance7 && playerDistance9 < playerDistance8)
                {
                    nearestPlayer = players[8];
                }
            }

            // Ten is the largest count handled; with eleven or more players no branch matches and
            // the monster keeps its previous target.
            if (players.Length == 10)
            {
                float playerDistance1 = Vector2.Distance(transform.position, players[0].transform.position);
                float playerDistance2 = Vector2.Distance(transform.position, players[1].transform.position);
                float playerDistance3 = Vector2.Distance(transform.position, players[2].transform.position);
                float playerDistance4 = Vector2.Distance(transform.position, players[3].transform.position);
                float playerDistance5 = Vector2.Distance(transform.position, players[4].transform.position);
                float playerDistance6 = Vector2.Distance(transform.position, players[5].transform.position);
                float playerDistance7 = Vector2.Distance(transform.position, players[6].transform.position);
                float playerDistance8 = Vector2.Distance(transform.position, players[7].transform.position);
                float playerDistance9 = Vector2.Distance(transform.position, players[8].transform.position);
                float playerDistance10 = Vector2.Distance(transform.position, players[9].transform.position);

                if (playerDistance1 < playerDistance2 && playerDistance1 < playerDistance3 && playerDistance1 < playerDistance4 && playerDistance1 < playerDistance5 && playerDistance1 < playerDistance6 && playerDistance1 < playerDistance7 && playerDistance1 < playerDistance8 && playerDistance1 < playerDistance9 && playerDistance1 < playerDistance10)
                {
                    nearestPlayer = players[0];
                }

                if (playerDistance2 < playerDistance1 && playerDistance2 < playerDistance3 && playerDistance2 < playerDistance4 && playerDistance2 < playerDistance5 && playerDistance2 < playerDistance6 && playerDistance2 < playerDistance7 && playerDistance2 < playerDistance8 && playerDistance2 < playerDistance9 && playerDistance2 < playerDistance10)
                {
                    nearestPlayer = players[1];
                }

                if (playerDistance3 < playerDistance1 && playerDistance3 < playerDistance2 && playerDistance3 < playerDistance4 && playerDistance3 < playerDistance5 && playerDistance3 < playerDistance6 && playerDistance3 < playerDistance7 && playerDistance3 < playerDistance8 && playerDistance3 < playerDistance9 && playerDistance3 < playerDistance10)
                {
                    nearestPlayer = players[2];
                }

                if (playerDistance4 < playerDistance1 && playerDistance4 < playerDistance2 && playerDistance4 < playerDistance3 && playerDistance4 < playerDistance5 && playerDistance4 < playerDistance6 && playerDistance4 < playerDistance7 && playerDistance4 < playerDistance8 && playerDistance4 < playerDistance9 && playerDistance4 < playerDistance10)
                {
                    nearestPlayer = players[3];
                }

                if (playerDistance5 < playerDistance1 && playerDistance5 < playerDistance2 && playerDistance5 < playerDistance3 && playerDistance5 < playerDistance4 && playerDistance5 < playerDistance6 && playerDistance5 < playerDistance7 && playerDistance5 < playerDistance8 && playerDistance5 < playerDistance9 && playerDistance5 < playerDistance10)
                {
                    nearestPlayer = players[4];
                }

                if (playerDistance6 < playerDistance1 && playerDistance6 < playerDistance2 && playerDistance6 < playerDistance3 && playerDistance6 < playerDistance4 && playerDistance6 < playerDistance5 && playerDistance6 < playerDistance7 && playerDistance6 < playerDistance8 && playerDistance6 < playerDistance9 && playerDistance6 < playerDistance10)
                {
                    nearestPlayer = players[5];
                }

                if (playerDistance7 < playerDistance1 && playerDistance7 < playerDistance2 && playerDistance7 < playerDistance3 && playerDistance7 < playerDistance4 && playerDistance7 < playerDistance5 && playerDistance7 < playerDistance6 && playerDistance7 < playerDistance8 && playerDistance7 < playerDistance9 && playerDistance7 < playerDistance10)
                {
                    nearestPlayer = players[6];
                }

                if (playerDistance8 < playerDistance1 && playerDistance8 < playerDistance2 && playerDistance8 < playerDistance3 && playerDistance8 < playerDistance4 && playerDistance8 < playerDistance5 && playerDistance8 < playerDistance6 && playerDistance8 < playerDistance7 && playerDistance8 < playerDistance9 && playerDistance8 < playerDistance10)
                {
                    nearestPlayer = players[7];
                }

                if (playerDistance9 < playerDistance1 && playerDistance9 < playerDistance2 && playerDistance9 < playerDistance3 && playerDistance9 < playerDistance4 && playerDistance9 < playerDistance5 && playerDistance9 < playerDistance6 && playerDistance9 < playerDistance7 && playerDistance9 < playerDistance8 && playerDistance9 < playerDistance10)
                {
                    nearestPlayer = players[8];
                }

                if (playerDistance10 < playerDistance1 && playerDistance10 < playerDistance2 && playerDistance10 < playerDistance3 && playerDistance10 < playerDistance4 && playerDistance10 < playerDistance5 && playerDistance10 < playerDistance6 && playerDistance10 < playerDistance7 && playerDistance10 < playerDistance8 && playerDistance10 < playerDistance9)
                {
                    nearestPlayer = players[9];
                }
            }

            // On the first frames nearestPlayer is still null until some branch finds a unique
            // closest player, so control goes to the null branch below instead.
            if (nearestPlayer != null)
            {
                Vector3 scale = transform.localScale;

                // With the monster at x = 5 and the target at x = 3, 5 >= 3 gives scale.x = -2;
                // with the target at x = 7 it becomes 2, and equal x also gives -2. Only x
                // changes; y and z keep their current scale.
                if (transform.position.x >= nearestPlayer.transform.position.x)
                {
                    scale.x = -2f;
                }
                else
                {
                    scale.x = 2f;
                }

                // Vector3 is a value type, so the changed copy has to be assigned back for the
                // flip to show.
                transform.localScale = scale;

                // Setting the target every frame keeps the path aimed at the newest choice; AIPath
                // moves toward it at the maxSpeed last set by NoteSpeed.
                aidestination.target = nearestPlayer.transform;

                animator.SetBool("Idle", false);
            }

            // Reached when no player has yet been uniquely closest, or when the held target was
            // destroyed, since Unity's overloaded == reports a destroyed object as null.
            // GameEndByPlayers is then called on every frame in which this holds while alive.
            if (nearestPlayer == null)
            {
                animator.SetBool("Idle", true);

                scriptNoteSystem.GameEndByPlayers();
            }

            // Sound timer: with timerSoundMax = 5 at 50 frames per second (deltaTime 0.02), about
            // 250 frames pass before soundMonster plays and the count restarts from 0.
            timerSound = timerSound + Time.deltaTime;

            if (timerSound >= timerSoundMax)
            {
                timerSound = 0f;

                soundMonster.Play();
            }
        }

        if (dead == true) //если убит
        {
            // Pointing the destination at the monster's own transform halts the pursuit; this is
            // applied again on every frame while dead.
            aidestination.target = transform;
        }
    }

    void FixedUpdate()
    {
        if (PV.IsMine == false)
        {
            return;
        }
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        // Sets the flag only; it stays true until KillAnimationEnd clears it, and dead is not
        // checked here, so a contact still sets it after death.
        if (collision.tag == "Avatar")
        {
            animator.SetBool("Kill", true);
        }
    }

    /// <summary>
    /// Resets the Kill flag raised in OnTriggerEnter2D, so a later Avatar contact can start the
    /// animation again.
    /// </summary>
    void KillAnimationEnd()
    {
        animator.SetBool("Kill", false);
    }

    public void NoteSpeed(int noteAmount)
    {
        if (PV.IsMine == false)
        {
            return;
        }

        // NoteSpeed(3) sets maxSpeed to speed3. Values outside 1 to 8, such as 0 or 9, match no
        // test and leave the current maxSpeed unchanged.
        if (noteAmount == 1)
        {
            aipath.maxSpeed = speed1;
        }
        if (noteAmount == 2)
        {
            aipath.maxSpeed = speed2;
        }
        if (noteAmount == 3)
        {
            aipath.maxSpeed = speed3;
        }
        if (noteAmount == 4)
        {
            aipath.maxSpeed = speed4;
        }
        if (noteAmount == 5)
        {
            aipath.maxSpeed = speed5;
        }
        if (noteAmount == 6)
        {
            aipath.maxSpeed = speed6;
        }
        if (noteAmount == 7)
        {
            aipath.maxSpeed = speed7;
        }
        if (noteAmount == 8)
        {
            aipath.maxSpeed = speed8;
        }
    }

    /// <summary>
    /// Not gated by ownership, so it can run on any client. Setting dead makes the owner's Update
    /// pin the destination to the monster itself, retagging to Untagged stops comparisons against
    /// the old tag from matching, and the Dead bool drives the death animation.
    /// </summary>
    public void Dead()
    {
        dead = true;

        headLight.SetActive(false);

        gameObject.tag = "Untagged";

        animator.SetBool("Dead", true);
    }

    /// <summary>
    /// Turning loop off before Stop means a later Play of chaseSound runs once instead of looping;
    /// both death sounds start together.
    /// </summary>
    void DeadSound()
    {
        chaseSound.loop = false;

        chaseSound.Stop();

        deathSound.Play();

        death2Sound.Play();
    }

    /// <summary>
    /// Stops the chase like Dead does, but it leaves the head light on and sets no Dead animation
    /// flag, so the monster only halts and loses its tag.
    /// </summary>
    public void PlayersDead()
    {
        dead = true;

        gameObject.tag = "Untagged";
    }
}
