/*
 * Drives the networked monster avatar. The owning client reads keyboard or on-screen joystick
 * input, moves the Rigidbody2D, sets animator flags and sprite facing, and ends the round through
 * NoteSystem once no Avatar-tagged objects remain. Other clients keep a copy without a Rigidbody2D
 * and get only the sprite facing through OnPhotonSerializeView. NoteSpeed picks one of eight
 * preset speeds and broadcasts it by RPC so every copy holds the same value. Every copy, owned or
 * not, plays the monster sound on a timer.
 */
using Lean.Localization;
using Photon.Pun;
using Photon.Realtime;
using System.Collections;
using UnityEngine;

[RequireComponent(typeof(PhotonView))]
[RequireComponent(typeof(SpriteRenderer))]

public class EnemyPlayer : MonoBehaviour, IPunObservable
{
    //Joystick
    public GameObject joystickVisible;

    //Waiting players
    int players, wait;

    //Speed
    public float speed;
    /// <summary>
    /// Preset speeds: NoteSpeed copies speedN into speed when it gets noteAmount N.
    /// </summary>
    public float speed1;
    public float speed2;
    public float speed3;
    public float speed4;
    public float speed5;
    public float speed6;
    public float speed7;
    public float speed8;

    private PhotonView view;
    private Animator animator;
    private Rigidbody2D rb;
    private Vector2 movement;
    private Vector2 moveInput;
    private Vector2 moveAmount;
    private SpriteRenderer spriteRenderer;

    //Mobile joystick
    public Joystick joystick;

    //Light
    public GameObject light;

    private NoteSystem scriptNoteSystem;

    //Sounds
    public AudioSource soundMonster;
    /// <summary>
    /// Seconds since the monster sound last started, compared with timerSoundMax in Update.
    /// </summary>
    private float timerSound;
    public float timerSoundMax;

    //Lighting
    public GameObject lighting;

    /// <summary>
    /// PlayerPrefs.GetInt returns 0 for a missing key, so 0 means no FPS choice was saved. Phones
    /// then target 60 and other platforms 30; otherwise the saved value is used.
    /// </summary>
    void Awake ()
    {
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            if (PlayerPrefs.GetInt("FPS") == 0)
            {
                Application.targetFrameRate = 60;
            }
            else
            {
                Application.targetFrameRate = PlayerPrefs.GetInt("FPS");
            }
        }
        else
        {
            if (PlayerPrefs.GetInt("FPS") == 0)
            {
                Application.targetFrameRate = 30;
            }
            else
            {
                Application.targetFrameRate = PlayerPrefs.GetInt("FPS");
            }
        }
    }

    void Start()
    {
        view = GetComponent<PhotonView>();
        animator = GetComponent<Animator>();
        rb = GetComponent<Rigidbody2D>();
        spriteRenderer = GetComponent<SpriteRenderer>();

        scriptNoteSystem = FindObjectOfType<NoteSystem>();

        // Registering this component makes Photon call OnPhotonSerializeView, and the Contains
        // check stops a second registration.
        AddObservable();

        // Remote copies lose their Rigidbody2D so only the owner simulates the body. FixedUpdate
        // returns on them before touching rb.
        if (!view.IsMine)
        {
            Destroy(rb);
        }

        if (view.IsMine)
        {
            StartCoroutine(Wait());
            light.SetActive(true);
            // Resets the Enemy key to 0, the value for which EnemySpawner spawns a random scene
            // enemy from enemyCh rather than a player-owned enemyPlayer.
            PlayerPrefs.SetInt("Enemy", 0);
        }
    }

    /// <summary>
    /// Runs only on the owner. Lighting comes on after one second, and wait becomes 1 after four
    /// seconds in total, so the no-players check cannot fire while the Avatar count may still be
    /// zero at start.
    /// </summary>
    IEnumerator Wait()
    {
        if (view.IsMine)
        {
            yield return new WaitForSeconds(1.0f);
            lighting.SetActive(true);
            yield return new WaitForSeconds(3.0f);
            wait = 1;
        }
    }

    void AddObservable()
    {
        if (!view.ObservedComponents.Contains(this))
        {
            view.ObservedComponents.Add(this);
        }
    }

    void Update()
    {
        if (view.IsMine)
        {
            //Movement: keys wherever there is no joystick, phones and desktop alike
            if (Application.platform != RuntimePlatform.WebGLPlayer)
            {
                moveInput = new Vector2(Input.GetAxisRaw("Horizontal"), Input.GetAxisRaw("Vertical"));
                movement.x = Input.GetAxisRaw("Horizontal");
                movement.y = Input.GetAxisRaw("Vertical");
            }

            //Mobile controls
            if (Application.platform == RuntimePlatform.WebGLPlayer)
            {
                joystickVisible.SetActive(true);
                moveInput = new Vector2(joystick.Horizontal, joystick.Vertical);
                movement.x = joystick.Horizontal;
                movement.y = joystick.Vertical;
            }

            //Animation
            if (moveInput == Vector2.zero)
            {
                // Idle follows raw input, so it stays false while any key or joystick offset is
                // held, even if the body is blocked.
                animator.SetBool("Idle", true);
            }
            else
            {
                animator.SetBool("Idle", false);
            }

            //Flip keyboard
            if (Application.platform != RuntimePlatform.WebGLPlayer)
            {
                if (Input.GetKey(KeyCode.A) || Input.GetKey(KeyCode.LeftArrow))
                {
                    spriteRenderer.flipX = true;
                }
                if (Input.GetKey(KeyCode.D) || Input.GetKey(KeyCode.RightArrow))
                {
                    spriteRenderer.flipX = false;
                }
            }

            //Flip mobile joystick
            if (Application.platform == RuntimePlatform.WebGLPlayer)
            {
                if(joystick.Horizontal <= -0.1f)
                {
                    spriteRenderer.flipX = true;
                }
                if (joystick.Horizontal >= 0.1f)
                {
                    spriteRenderer.flipX = false;
                }
            }

            // The scene is scanned every frame. With wait at 1 and no Avatar left,
            // GameEndByPlayers is called again on every frame for as long as that holds.
            players = GameObject.FindGameObjectsWithTag("Avatar").Length;

            if (wait == 1 && players == 0)
            {
                scriptNoteSystem.GameEndByPlayers();
            }
        }

        // This timer runs on every client's copy, not just the owner's, so each player hears the
        // sound. With timerSoundMax 5 it plays about every 5 seconds; resetting to 0 drops the
        // frame's overshoot.
        timerSound += Time.deltaTime;

        if (timerSound >= timerSoundMax)
        {
            timerSound = 0;
            soundMonster.Play();
        }
    }

    private void FixedUpdate()
    {
        if (!view.IsMine)
        {
            return;
        }

        //Movement
        Vector2 normalized = movement.normalized;
        // Normalizing keeps diagonals from being faster: (1,1) becomes about (0.71,0.71), so each
        // step moves speed × fixedDeltaTime units in any direction.
        rb.MovePosition(rb.position + normalized * speed * Time.fixedDeltaTime);

        //Mobile movement
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            // On phones and WebGL the velocity is also set from the axis or joystick value, scaled
            // by speed and the frame time, alongside the MovePosition step.
            rb.velocity = new Vector2(Input.GetAxis("Horizontal") * speed * Time.deltaTime, Input.GetAxis("Vertical") * speed * Time.deltaTime);
        }

        //Mobile movement
        if (Application.platform == RuntimePlatform.WebGLPlayer)
        {
            rb.velocity = new Vector2(joystick.Horizontal * speed * Time.deltaTime, joystick.Vertical * speed * Time.deltaTime);
        }
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        if (view.IsMine)
        {
            if (collision.tag == "Avatar")
            {
                // Only the owner's copy reacts to touching an Avatar-tagged collider;
                // KillAnimationEnd clears the flag again.
                animator.SetBool("Kill", true);
            }
        }
    }

    /// <summary>
    /// Resets the Kill flag set in OnTriggerEnter2D, on the owning copy only.
    /// </summary>
    private void KillAnimationEnd()
    {
        if (view.IsMine)
        {
            animator.SetBool("Kill", false);
        }
    }

    /// <summary>
    /// Sets speed to the preset matching noteAmount and sends the matching RPC to RpcTarget.All, so
    /// every copy, this one included, ends with that preset; for example, 3 gives speed3
    /// everywhere. Values outside 1 to 8 change nothing, and on a non-owner the call does nothing.
    /// </summary>
    public void NoteSpeed(int noteAmount)
    {
        if (view.IsMine)
        {
            if (noteAmount == 1)
            {
                speed = speed1;
                view.RPC("Speed1", RpcTarget.All);
            }

            if (noteAmount == 2)
            {
                speed = speed2;
                view.RPC("Speed2", RpcTarget.All);
            }

            if (noteAmount == 3)
            {
                speed = speed3;
                view.RPC("Speed3", RpcTarget.All);
            }

            if (noteAmount == 4)
            {
                speed = speed4;
                view.RPC("Speed4", RpcTarget.All);
            }

            if (noteAmount == 5)
            {
                speed = speed5;
                view.RPC("Speed5", RpcTarget.All);
            }

            if (noteAmount == 6)
            {
                speed = speed6;
                view.RPC("Speed6", RpcTarget.All);
            }

            if (noteAmount == 7)
            {
                speed = speed7;
                view.RPC("Speed7", RpcTarget.All);
            }

            if (noteAmount == 8)
            {
                speed = speed8;
                view.RPC("Speed8", RpcTarget.All);
            }
        }
    }

    /// <summary>
    /// RPC targets: each copies the receiving copy's own preset field into speed, so clients agree
    /// only if their copies carry the same presets.
    /// </summary>
    [PunRPC]
    void Speed1()
    {
        speed = speed1;
    }

    [PunRPC]
    void Speed2()
    {
        speed = speed2;
    }

    [PunRPC]
    void Speed3()
    {
        speed = speed3;
    }

    [PunRPC]
    void Speed4()
    {
        speed = speed4;
    }

    [PunRPC]
    void Speed5()
    {
        speed = speed5;
    }

    [PunRPC]
    void Speed6()
    {
        speed = speed6;
    }

    [PunRPC]
    void Speed7()
    {
        speed = speed7;
    }

    [PunRPC]
    void Speed8()
    {
        speed = speed8;
    }

    /// <summary>
    /// Only flipX travels here, and the read side must take values in the same order and type as
    /// the write side sends them.
    /// </summary>
    public void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
    {
        if (stream.IsWriting)
        {
            //We own this player: send the others our data
            stream.SendNext(spriteRenderer.flipX);
        }
        else
        {
            //Network player, receive data
            spriteRenderer.flipX = (bool) stream.ReceiveNext();
        }
    }
}
