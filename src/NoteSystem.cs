/*
 * Tracks the notes collected in a match and decides when it ends. Note changes go out by RPC to
 * all clients, so each client keeps the same count. Until the game ends, each frame passes the
 * count to the monster (AI Enemy or player-driven EnemyPlayer) and to GameStats, and updates the
 * note display. The game ends when the campfire is lit or GameEndByPlayers is called. Then
 * GameStats is told, every client gets the retry panel, and an AI monster is informed.
 */
using UnityEngine.UI;
using UnityEngine;
using Photon.Pun;
using Photon.Realtime;
using ExitGames.Client.Photon;
using Lean.Localization;

public class NoteSystem : MonoBehaviour
{
    public int note = 0;
    public int noteMax = 0;
    public int fire = 0;
    public Text noteDisplay;

    PhotonView view;
    Enemy enemyScript;
    EnemyPlayer enemyplayerScript;
    Campfire campfireScript;

    public GameObject campfire;
    public GameObject campfireLight;
    Animator anim;

    GameStats stats;
    /// <summary>
    /// Starts at 1; GameEndByPlayers sets it to 0, which ends the game on the next Update.
    /// </summary>
    int playersAmount = 1;
    /// <summary>
    /// Set to 1 when the game ends; it stops the per-frame feedback and makes the end run once.
    /// </summary>
    int win = 0;
    public GameObject retry;
    public GameObject waitingforhost;
    public GameObject retrybutton;

    bool bot;
    bool end = false;

    public bool NoMonster = false;
    public bool NoCampfire = false;
    /// <summary>
    /// When false, reaching noteMax sets fire to 1 directly, ending the game without a campfire.
    /// </summary>
    public bool NoHospital = true;

    GameObject mirrorObject;

    void Start()
    {
        view = GetComponent<PhotonView>();
        stats = FindObjectOfType<GameStats>();
        if (!NoCampfire)
        {
            anim = campfire.GetComponent<Animator>();
        }
        // "Enemy" is read from this device's PlayerPrefs. A client with 1 also sends BotFalse so
        // every client switches to the player-controlled monster.
        if (PlayerPrefs.GetInt("Enemy") == 0)
        {
            bot = true;
        }
        if (PlayerPrefs.GetInt("Enemy") == 1)
        {
            bot = false;
            view.RPC("BotFalse", RpcTarget.All);
        }
    }
    [PunRPC]
    void BotFalse()
    {
        bot = false;
    }
    void Update()
    {
        if(win == 0)
        {
            if (!NoMonster)
            {
                if (bot)
                {
                    // The Enemy-tagged object is fetched every frame and must carry Enemy for an
                    // AI monster or EnemyPlayer otherwise.
                    enemyScript = GameObject.FindGameObjectWithTag("Enemy").GetComponent<Enemy>();
                    enemyScript.NoteSpeed(note);
                }
                if (!bot)
                {
                    enemyplayerScript = GameObject.FindGameObjectWithTag("Enemy").GetComponent<EnemyPlayer>();
                    enemyplayerScript.NoteSpeed(note);
                }
            }
            stats.Score(note);
        }
        // With noteMax 8: at 5 notes the display reads "5/8". At 8, the campfire is tagged "Fire",
        // the prompt asks to light it, and its animation turns on once fire is 1.
        if(note >= noteMax)
        {
            if (!NoCampfire)
            {
                campfire.tag = "Fire";
                noteDisplay.text = LeanLocalization.GetTranslationText("LightTheCampfire");
                if (fire == 1)
                {
                    anim.SetBool("On", true);
                }
            }
            if (!NoHospital)
            {
                fire = 1;
                noteDisplay.text = "8/8";
            }
        }
        else
        {
            noteDisplay.text = note.ToString() + "/" + noteMax.ToString();
        }
        // Ends on a lit campfire or when no players are left; win blocks the feedback above, and
        // this block, so the end is sent once.
        if ((fire == 1 || playersAmount == 0) && win == 0)
        {
            win++;
            stats.GameEnd();
            GameEnd();
            if (!NoMonster)
            {
                if (bot)
                {
                    // enemyScript was fetched earlier in this same Update, since win was still 0
                    // at the top.
                    if (fire == 1)
                    {
                        enemyScript.Dead();
                    }
                    if (playersAmount == 0)
                    {
                        enemyScript.PlayersDead();
                    }

                }
            }
        }
    }

    /// <summary>
    /// Sent to every client so all see the retry panel; the master gets the retry button and the
    /// others see the waiting message.
    /// </summary>
    void GameEnd()
    {
        view.RPC("GameEndRPC", RpcTarget.All);
    }
    [PunRPC]
    void GameEndRPC()
    {
        retry.SetActive(true);
        if (!PhotonNetwork.IsMasterClient)
        {
            waitingforhost.SetActive(true);
        }
        if (PhotonNetwork.IsMasterClient)
        {
            retrybutton.SetActive(true);
        }
    }
    public void TakeNote()
    {
        view.RPC("TakeNoteRPC", RpcTarget.All);
    }
    [PunRPC]
    void TakeNoteRPC()
    {
        note++;
    }
    /// <summary>
    /// Not an RPC: it sets fire and the light only on the client that calls it.
    /// </summary>
    public void FireCampfire()
    {
        fire = 1;
        campfireLight.SetActive(true);
    }
    public void MaxNote()
    {
        view.RPC("MaxNoteRPC", RpcTarget.All);
    }
    [PunRPC]
    void MaxNoteRPC()
    {
        // Forces exactly 8 notes and an "/8" display, whatever noteMax is.
        note = 8;
        noteDisplay.text = note.ToString() + "/8";
    }
    public void MirrorBreak()
    {
        view.RPC("BreakMirrorRPC", RpcTarget.All);
    }
    [PunRPC]
    void BreakMirrorRPC()
    {
        // A broken mirror counts as one collected note, like TakeNoteRPC.
        note += 1;
    }
    public void GameEndByPlayers()
    {
        playersAmount = 0;
    }
}
