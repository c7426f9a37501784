/*
 * Controls the networked ghost avatar. The owning client reads keyboard or on-screen joystick
 * input, moves its Rigidbody2D only while input is held, sets the Idle animation and sprite
 * facing, and shows its own nickname and light. Remote copies lose their Rigidbody2D and
 * BoxCollider2D, display the owner's nickname, and take the sprite facing from
 * OnPhotonSerializeView. Awake sets the frame-rate target from the saved FPS choice.
 */
using Photon.Pun;
using Photon.Realtime;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class Ghost : MonoBehaviour, IPunObservable
{
    //Joystick
    public GameObject joystickVisible;

    /// <summary>
    /// Current speed is 0 while there is no input and moveSpeed otherwise; Update sets it and
    /// FixedUpdate uses it.
    /// </summary>
    private float speed;

    //Speed for multiplayer
    public float moveSpeed;

    private PhotonView view;
    private Animator animator;
    private Rigidbody2D rb;

    //Display name
    public Text nameDisplay;

    //Joystick
    private Vector2 movement;
    private Vector2 moveInput;

    //Animation
    private SpriteRenderer spriteRenderer;

    //Disable ghost when scared
    private BoxCollider2D boxCollider2D;

    //Mobile joystick
    public Joystick joystick;

    //Light
    public GameObject ghostLight;

    //Lighting
    public GameObject lighting;

    void Awake()
    {
        // A missing FPS key reads as 0, so phones then target 60 and other platforms 30; otherwise
        // the saved value is used.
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
        boxCollider2D = GetComponent<BoxCollider2D>();

        // Destroying the body and collider on remote copies leaves physics and contacts to the
        // owner's copy. FixedUpdate returns before using rb there.
        if (!view.IsMine)
        {
            Destroy(rb);
            Destroy(boxCollider2D);
        }

        if (view.IsMine)
        {
            // The owner's copy turns on lighting after 0.1 seconds through Wait and shows
            // ghostLight; other copies keep both as they are.
            StartCoroutine(Wait());
            //Your display name
            nameDisplay.text = PhotonNetwork.NickName;
            ghostLight.SetActive(true);
        }
        else
        {
            //Different players display names
            nameDisplay.text = view.Owner.NickName;
        }
    }

    IEnumerator Wait()
    {
        if (view.IsMine)
        {
            yield return new WaitForSeconds(0.1f);
            lighting.SetActive(true);
        }
    }

    void Update()
    {
        if (view.IsMine)
        {
            //Movement: keys wherever there is no joystick, phones and desktop alike
            if (Application.platform != RuntimePlatform.WebGLPlayer)
            {
                // For keys, the raw axes give only -1, 0 or 1, so any held key sets a full unit of
                // input.
                moveInput = new Vector2(Input.GetAxisRaw("Horizontal"), Input.GetAxisRaw("Vertical"));
                movement.x = Input.GetAxisRaw("Horizontal");
                movement.y = Input.GetAxisRaw("Vertical");
            }

            //Mobile controls
            if (Application.platform == RuntimePlatform.WebGLPlayer)
            {
                // On WebGL the on-screen joystick is shown every frame and replaces the keyboard
                // axes as the input source.
                joystickVisible.SetActive(true);
                moveInput = new Vector2(joystick.Horizontal, joystick.Vertical);
                movement.x = joystick.Horizontal;
                movement.y = joystick.Vertical;
            }

            //Animation
            if (moveInput == Vector2.zero)
            {
                animator.SetBool("Idle", true);
                // With no input, speed drops to 0, so FixedUpdate moves nothing and sets zero
                // velocity.
                speed = 0;
            }
            else
            {
                animator.SetBool("Idle", false);
                speed = moveSpeed;
            }

            //Flip keyboard
            if (Application.platform != RuntimePlatform.WebGLPlayer)
            {
                // If left and right keys are both held, the right check runs last and the sprite
                // faces right.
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
                // The joystick threshold is 0.2 here and 0.1 for the monster; nearer the middle
                // the sprite keeps its last facing.
                if (joystick.Horizontal <= -0.2f)
                {
                    spriteRenderer.flipX = true;
                }
                if (joystick.Horizontal >= 0.2f)
                {
                    spriteRenderer.flipX = false;
                }
            }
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
        // The step is normalized input times speed × fixedDeltaTime. With moveSpeed 5 and a 0.02 s
        // fixed step, the ghost moves 0.1 units per step in any direction, diagonals included.
        rb.MovePosition(rb.position + normalized * speed * Time.fixedDeltaTime);

        //Mobile movement
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            // On phones the velocity is also set from the smoothed axes, scaled by speed and the
            // frame time.
            rb.velocity = new Vector2(Input.GetAxis("Horizontal") * speed * Time.deltaTime, Input.GetAxis("Vertical") * speed * Time.deltaTime);
        }

        //Mobile movement
        if (Application.platform == RuntimePlatform.WebGLPlayer)
        {
            rb.velocity = new Vector2(joystick.Horizontal * speed * Time.deltaTime, joystick.Vertical * speed * Time.deltaTime);
        }
    }

    /// <summary>
    /// Only flipX is synchronized, and the read side must take values in the same order the write
    /// side sends them.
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
            spriteRenderer.flipX = (bool)stream.ReceiveNext();
        }
    }
}
