/*
 * Drives a networked 2D player with Photon PUN. The owning client reads keyboard or on-screen
 * joystick input each frame, moves the Rigidbody2D in FixedUpdate, and drives the animator, death
 * and jumpscares from health. Two integer state fields, paperAmount and lighterAmount, are stepped
 * by trigger enter and exit, key presses and UI buttons, and track whether the player is near,
 * holding or able to use a paper or a lighter. Voice commands go out as RPCs to all clients, and
 * each client plays the clip for its own saved language. Sprite facing is the one value streamed
 * through OnPhotonSerializeView.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Photon.Pun;
using UnityEngine.UI;
using Lean.Localization;

/// <summary>
/// Unity adds a PhotonView and SpriteRenderer when this is attached; Start also fetches an
/// Animator, Rigidbody2D and BoxCollider2D that are not required, and the owner's Update and
/// FixedUpdate use the animator and body without null checks.
/// </summary>
[RequireComponent(typeof(PhotonView))]
[RequireComponent(typeof(SpriteRenderer))]
public class PlayerController : MonoBehaviour, IPunObservable
{
    public GameObject joystickVisible;
    /// <summary>
    /// Speed that FixedUpdate applies; Update sets it to moveSpeed while there is input and the
    /// player is alive, and to 0 otherwise.
    /// </summary>
    private float speed;
    public float moveSpeed;
    PhotonView view;
    Animator animator;
    Rigidbody2D rb;

    public Text nameDisplay;

    public GameObject bloodEffect;
    public GameObject[] blood;
    public Transform bloodPosition;

    /// <summary>
    /// Each Enemy trigger takes one point; at 0 or below Update treats the player as dead, so the
    /// default of 2 means two hits.
    /// </summary>
    public int health = 2;

    /// <summary>
    /// 0 while alive, 1 once health runs out; nothing here sets it back, so speed stays 0 from then
    /// on.
    /// </summary>
    int dead = 0;

    public GameObject deadPlayerLeft;
    public GameObject deadPlayerRight;

    public GameObject jumpscare;
    public GameObject jumpscare2;
    /// <summary>
    /// Latch so the jumpscare objects are switched on once, on the first frame with no health left,
    /// rather than every frame after.
    /// </summary>
    int jumpscareTime = 0;
    public GameObject ghost;

    NoteSystem noteScript;

    public GameObject[] notes;
    int notespocet;
    /// <summary>
    /// Working copy of notes built in Start; each reveal removes its entry, so a note is shown at
    /// most once while the notes array keeps every entry.
    /// </summary>
    List<GameObject> noteList;

    float pauseTime;
    /// <summary>
    /// True when the note trigger last entered was tagged Note, false for NoteNoReeding; only a
    /// true value makes the next paper pickup reveal a note.
    /// </summary>
    bool paperActive;

    public Sprite noteNormal;
    public Sprite noteTransparent;

    public Image note1;
    public Image note2;
    public Image note3;
    public Image note4;
    public Image note5;
    public Image note6;
    public Image note7;
    public Image note8;

    Vector2 movement;

    private Vector2 moveInput;
    private SpriteRenderer spriteRenderer;

    BoxCollider2D boxCollider2D;
    public Joystick joystick;

   public GameObject lighting;
    /// <summary>
    /// Box for CheckInteraction, 0.1 wide and 1 tall, centred on the player.
    /// </summary>
    Vector2 boxSize = new Vector2(0.1f, 1f);

    /// <summary>
    /// Progress through the K, I, L release sequence in Update, from 0 to 2.
    /// </summary>
    int kill = 0;

    public GameObject voiceCommandsCanvas;
    public GameObject voiceCommandsMobile;
    public AudioSource audio;
    public AudioClip english1;
    public AudioClip english2;
    public AudioClip english3;
    public AudioClip english4;
    public AudioClip english5;
    public AudioClip english6;
    public AudioClip english7;
    public AudioClip latinAmericanSpanish1;
    public AudioClip latinAmericanSpanish2;
    public AudioClip latinAmericanSpanish3;
    public AudioClip latinAmericanSpanish4;
    public AudioClip latinAmericanSpanish5;
    public AudioClip latinAmericanSpanish6;
    public AudioClip latinAmericanSpanish7;
    public AudioClip czech1;
    public AudioClip czech2;
    public AudioClip czech3;
    public AudioClip czech4;
    public AudioClip czech5;
    public AudioClip czech6;
    public AudioClip czech7;

    public GameObject inventoryVisible;
    public Image inventory;
    public Sprite hand;
    public Sprite paper;
    public Sprite lighter;
    public Sprite key;
    public Text handText;
    /// <summary>
    /// Paper state: 0 empty, 1 standing in a note trigger, 2 holding paper, 3 holding paper inside
    /// a FireOff trigger. lighterAmount uses the same steps with Lighter and Fire triggers.
    /// </summary>
    int paperAmount = 0;
    int lighterAmount = 0;
    public GameObject paperObject;
    public GameObject lighterObject;
    public GameObject takeText;
    public Text takeTextText;
    public GameObject take;
    public GameObject drop;
    public GameObject use;
    public GameObject useInteract;
    public GameObject InteractIcon;

    /// <summary>
    /// While set, Update stops writing movement.y, so the last vertical value is kept rather than
    /// zeroed; if it is set while moving up, movement.y stays 1.
    /// </summary>
    public bool lockVerticalMovement;

    /// <summary>
    /// Sets the frame-rate cap: the saved FPS preference if nonzero, else 60 on Android and iPhone
    /// and 30 elsewhere. GetInt returns 0 for a missing key, so an unset preference takes the
    /// default.
    /// </summary>
    void Awake()
    {
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {

            if (PlayerPrefs.GetInt("FPS") == 0) Application.targetFrameRate = 60;
            else Application.targetFrameRate = PlayerPrefs.GetInt("FPS");

        }
        else
        {
            if (PlayerPrefs.GetInt("FPS") == 0) Application.targetFrameRate = 30;
            else Application.targetFrameRate = PlayerPrefs.GetInt("FPS");
        }
    }

    void Start()
    {
        view = GetComponent<PhotonView>();
        animator = GetComponent<Animator>();
        rb = GetComponent<Rigidbody2D>();
        spriteRenderer = GetComponent<SpriteRenderer>();
        boxCollider2D = GetComponent<BoxCollider2D>();
        noteScript = FindObjectOfType<NoteSystem>();

        // Built before any pickup can happen, since the reveal code in Update and PaperTake
        // indexes this list.
        noteList = new List<GameObject>(notes);

        // Registered on every copy, owner and remote, so flipX is written on one side and read on
        // the other.
        AddObservable();
        if (!view.IsMine)
        {
            // Remote copies lose their physics body and collider; FixedUpdate returns early for
            // them because rb no longer exists.
            Destroy(rb);
            Destroy(boxCollider2D);
        }
        if (view.IsMine)
        {
            StartCoroutine(Wait());
            nameDisplay.text = PhotonNetwork.NickName;
        }
        else
        {
            nameDisplay.text = view.Owner.NickName;
        }

    }

    /// <summary>
    /// Turns on lighting and the inventory one second after Start, for the owner only.
    /// </summary>
    IEnumerator Wait()
    {

        if (view.IsMine)
        {

            yield return new WaitForSeconds(1);
            lighting.SetActive(true);
            inventoryVisible.SetActive(true);

        }

    }

    void AddObservable()
    {

        // The check keeps repeated calls from listing this component twice, which would make PUN
        // call OnPhotonSerializeView twice per update.
        if (!view.ObservedComponents.Contains(this))
        {
            view.ObservedComponents.Add(this);
        }
    }

    /// <summary>
    /// All per-frame work runs on the owning client only: input, speed, animation, facing, death,
    /// the key sequence, voice commands and the item states. Remote copies do nothing here.
    /// </summary>
    void Update()
    {
        
        if (view.IsMine)
        {
            // Keys move the player wherever there is no joystick, phones and desktop alike.
            if (Application.platform != RuntimePlatform.WindowsEditor)
            {
            
              // moveInput always holds both axes and decides idle versus moving, while movement
              // feeds FixedUpdate and can have its y frozen.
              moveInput = new Vector2(Input.GetAxisRaw("Horizontal"), Input.GetAxisRaw("Vertical"));
              movement.x = Input.GetAxisRaw("Horizontal");
                if (!lockVerticalMovement)
                {
                    movement.y = Input.GetAxisRaw("Vertical");
                }



                
            }

            // In the editor the on-screen joystick replaces the keys and is switched on every
            // frame.
            if (Application.platform == RuntimePlatform.WindowsEditor)
            {
                joystickVisible.SetActive(true);

                moveInput = new Vector2(joystick.Horizontal, joystick.Vertical);
                movement.x = joystick.Horizontal;
                if (!lockVerticalMovement)
                {
                    movement.y = joystick.Vertical;
                }
            }

            // The inventory blocks below read the same E press in the same frame, so one press can
            // trigger an Interactable and also pick up or use an item.
            if (Input.GetKeyDown(KeyCode.E))
            {
                CheckInteraction();
            }

            


            // Idle is decided from raw input, not speed, so a dead player who presses keys leaves
            // Idle while speed stays 0.
            if (moveInput == Vector2.zero)
            {
                animator.SetBool("Idle", true);
                speed = 0;

              // The note images show the normal sprite while standing still and the transparent
              // one while moving; each is null-checked because any of them may be unassigned.
              if (note1) note1.sprite = noteNormal;
              if (note2) note2.sprite = noteNormal;
              if (note3) note3.sprite = noteNormal;
              if (note4) note4.sprite = noteNormal;
              if (note5) note5.sprite = noteNormal;
              if (note6) note6.sprite = noteNormal;
              if (note7) note7.sprite = noteNormal;
              if (note8) note8.sprite = noteNormal;
            }
            else
            {
                animator.SetBool("Idle", false);

                if (dead == 0)
                {
                    speed = moveSpeed;
                }
                else
                {
                    speed = 0;
                }
                if (note1) note1.sprite = noteTransparent;
                if (note2) note2.sprite = noteTransparent;
                if (note3) note3.sprite = noteTransparent;
                if (note4) note4.sprite = noteTransparent;
                if (note5) note5.sprite = noteTransparent;
                if (note6) note6.sprite = noteTransparent;
                if (note7) note7.sprite = noteTransparent;
                if (note8) note8.sprite = noteTransparent;
            }

            if(Application.platform != RuntimePlatform.WindowsEditor)
            {

                // Left keys face left and right keys face right; if both are held, the right check
                // runs second and wins.
                if (Input.GetKey(KeyCode.A) || Input.GetKey(KeyCode.LeftArrow))
                {
                    spriteRenderer.flipX = true;
                }

                if (Input.GetKey(KeyCode.D) || Input.GetKey(KeyCode.RightArrow))
                {
                    spriteRenderer.flipX = false;
                }
            }

            if(Application.platform == RuntimePlatform.WindowsEditor)
            {

                // The stick turns the sprite beyond 0.1 either way; nearer the middle, including
                // when the stick is idle at 0, it keeps its last facing.
                if(joystick.Horizontal <= -0.1f)
                {
                    spriteRenderer.flipX = true;
                }

                if (joystick.Horizontal >= 0.1f)
                {
                    spriteRenderer.flipX = false;
                }
            }


            // Runs every frame while health is 0 or below. The scare shown depends on which
            // monster clone exists by that name, and if both exist both are shown.
            if (health <= 0)
            {
                dead = 1;
                if (jumpscareTime == 0)
                {
                    jumpscareTime = 1;
                    if (GameObject.Find("Monster(Clone)")) jumpscare.SetActive(true);
                    if (GameObject.Find("Monster1(Clone)")) jumpscare2.SetActive(true);
                }
                animator.SetBool("Dead", true);
            }

           
            // Releasing K, then I, then L sets health to 0, which the death check acts on next
            // frame. Keys out of order leave progress as it is, and kill is not reset afterwards.
            if (kill == 0 && Input.GetKeyUp(KeyCode.K))
            {
                kill++;
            }
            if (kill == 1 && Input.GetKeyUp(KeyCode.I))
            {
                kill++;
            }
            if (kill == 2 && Input.GetKeyUp(KeyCode.L))
            {
                print("spáchal sebevřaždu");
                health = 0;
            }

            pauseTime -= Time.deltaTime;

            #region Voice Commands
            // Either Y or Z opens the keyboard voice command menu; the digit keys handled further
            // down then pick a command.
            if (Input.GetKeyDown(KeyCode.Y) || Input.GetKeyDown(KeyCode.Z))
            {
                voiceCommandsCanvas.SetActive(true);
            }


            #endregion

            #region Inventory
            // Paper pickup works only from state 1 with the lighter at 0. On phones a localized
            // prompt appears; in the editor the take button does.
            if (paperAmount == 1 && lighterAmount == 0)
            {
                if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
                {
                    takeText.SetActive(true);
                    takeTextText.text = LeanLocalization.GetTranslationText("TakeTextPaper");
                }
                //mobil
                if (Application.platform == RuntimePlatform.WindowsEditor)
                {
                    take.SetActive(true);
                }
                if (Input.GetKeyDown(KeyCode.E))
                {
                    paperAmount = 2;
                    inventory.sprite = paper;
                    handText.text = LeanLocalization.GetTranslationText("Paper");
                    if (paperActive == true)
                    {
                        // noteList must not be empty here, because Random.Range(0, 0) returns 0
                        // and indexing an empty list throws. With 3 notes left the index is 0, 1
                        // or 2, and the list drops to 2.
                        notespocet = Random.Range(0, noteList.Count);
                        noteList[notespocet].SetActive(true);
                        noteList.RemoveAt(notespocet);
                        paperActive = false;
                    }
                }
            }
            // Holding paper: R spawns it through PhotonNetwork at the player's position, so every
            // client sees it, and empties the hand.
            if (paperAmount == 2)
            {

                if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
                {
                    takeText.SetActive(true);
                    takeTextText.text = LeanLocalization.GetTranslationText("DropTextPaper");
                }
                //mobil
                if (Application.platform == RuntimePlatform.WindowsEditor)
                {
                    take.SetActive(false);
                    drop.SetActive(true);
                    use.SetActive(false);
                }
                if (Input.GetKeyDown(KeyCode.R))
                {
                    inventory.sprite = hand;
                    handText.text = LeanLocalization.GetTranslationText("Hand");
                    paperAmount = 0;
                    PhotonNetwork.Instantiate(paperObject.name, transform.position, Quaternion.identity);
                }
            }
            // Holding paper inside a FireOff trigger: E passes it to NoteSystem.TakeNote and
            // empties the hand.
            if (paperAmount == 3)
            {
                if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
                {
                    takeText.SetActive(true);
                    takeTextText.text = LeanLocalization.GetTranslationText("UseText");
                }
                //mobil
                if (Application.platform == RuntimePlatform.WindowsEditor)
                {
                    drop.SetActive(false);
                    use.SetActive(true);
                }
                if (Input.GetKeyDown(KeyCode.E))
               {
                    noteScript.TakeNote();
                    paperAmount = 0;
                    inventory.sprite = hand;
                    handText.text = LeanLocalization.GetTranslationText("Hand");
                }
            }


            // Lighter pickup works only from state 1 with paper at 0; a single E press moves it to
            // 2, and the next block then offers the drop prompt in the same frame.
            if (paperAmount == 0 && lighterAmount == 1)
            {

                if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
                {
                    takeText.SetActive(true);
                    takeTextText.text = LeanLocalization.GetTranslationText("TakeTextLighter");
                }
                //mobil
                if (Application.platform == RuntimePlatform.WindowsEditor)
                {
                    take.SetActive(true);
                }
                if (Input.GetKeyDown(KeyCode.E))
                {
                    lighterAmount = 2;
                    inventory.sprite = lighter;
                    handText.text = LeanLocalization.GetTranslationText("Lighter");
                }
            }
            if (lighterAmount == 2)
            {

                if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
                {
                    takeText.SetActive(true);
                    takeTextText.text = LeanLocalization.GetTranslationText("DropTextLighter");
                }
                //mobil
                if (Application.platform == RuntimePlatform.WindowsEditor)
                {
                    take.SetActive(false);
                    drop.SetActive(true);
                    use.SetActive(false);
                }
                if (Input.GetKeyDown(KeyCode.R))
                {
                    lighterAmount = 0;
                    inventory.sprite = hand;
                    handText.text = LeanLocalization.GetTranslationText("Hand");
                    PhotonNetwork.Instantiate(lighterObject.name, transform.position, Quaternion.identity);
                }
            }
            // Holding the lighter inside a Fire trigger: E sends FireCampfireRPC to all clients,
            // this one included, and empties the hand.
            if (lighterAmount == 3)
            {
                if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
                {
                    takeText.SetActive(true);
                    takeTextText.text = LeanLocalization.GetTranslationText("UseText");
                }
                //mobil
                if (Application.platform == RuntimePlatform.WindowsEditor)
                {
                    drop.SetActive(false);
                    use.SetActive(true);
                }
                if (Input.GetKeyDown(KeyCode.E))
                {
                    view.RPC("FireCampfireRPC", RpcTarget.All);
                    lighterAmount = 0;
                    inventory.sprite = hand;
                    handText.text = LeanLocalization.GetTranslationText("Hand");
                }
            }
            // With both states at 0, every item prompt is hidden; each nonzero state turns its own
            // prompt on in the blocks above.
            if (paperAmount == 0 && lighterAmount == 0)
            {
                if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
                {
                    takeText.SetActive(false);
                }
                //mobil
                if (Application.platform == RuntimePlatform.WindowsEditor)
                {
                    take.SetActive(false);
                    drop.SetActive(false);
                    use.SetActive(false);
                }
            }

            // Digits 1 to 7 send the matching command to every client and close the menu; 8 only
            // closes it.
            if (voiceCommandsCanvas.activeSelf)
            {
                if (Input.GetKeyDown(KeyCode.Alpha1))
                {
                    view.RPC("VC1RPC", RpcTarget.All);
                    voiceCommandsCanvas.SetActive(false);
                }
                if (Input.GetKeyDown(KeyCode.Alpha2))
                {
                    view.RPC("VC2RPC", RpcTarget.All);
                    voiceCommandsCanvas.SetActive(false);
                }
                if (Input.GetKeyDown(KeyCode.Alpha3))
                {
                    view.RPC("VC3RPC", RpcTarget.All);
                    voiceCommandsCanvas.SetActive(false);
                }
                if (Input.GetKeyDown(KeyCode.Alpha4))
                {
                    view.RPC("VC4RPC", RpcTarget.All);
                    voiceCommandsCanvas.SetActive(false);
                }
                if (Input.GetKeyDown(KeyCode.Alpha5))
                {
                    view.RPC("VC5RPC", RpcTarget.All);
                    voiceCommandsCanvas.SetActive(false);
                }
                if (Input.GetKeyDown(KeyCode.Alpha6))
                {
                    view.RPC("VC6RPC", RpcTarget.All);
                    voiceCommandsCanvas.SetActive(false);
                }
                if (Input.GetKeyDown(KeyCode.Alpha7))
                {
                    view.RPC("VC7RPC", RpcTarget.All);
                    voiceCommandsCanvas.SetActive(false);
                }
                if (Input.GetKeyDown(KeyCode.Alpha8))
                {
                    voiceCommandsCanvas.SetActive(false);
                }

            }

            #endregion
        }
    }


    //Mobile Inputs
    #region Mobile Inputs

    [PunRPC]
    public void PaperSpawnRPC()
    {
        // Spawns a local, non-networked paper on each client that receives this RPC; the drop
        // paths in this class use PhotonNetwork.Instantiate instead.
        Instantiate(paperObject, transform.position, Quaternion.identity);

    }
    [PunRPC]
    public void LighterSpawnRPC()
    {
           Instantiate(lighterObject, transform.position, Quaternion.identity);
    }

    [PunRPC]
    public void FireCampfireRPC()
    {
       // Each client looked up its own NoteSystem in Start, so this RPC runs FireCampfire on every
       // client's copy.
       noteScript.FireCampfire();
    }

    /// <summary>
    /// Button version of the E-key pickup for both items. The checks run in order: after the paper
    /// branch sets 2, the lighter branch's paperAmount == 0 test fails, so one press takes one
    /// item.
    /// </summary>
    public void PaperTake()
    {
        if (paperAmount == 1 && lighterAmount == 0)
        {
            paperAmount = 2;
            inventory.sprite = paper;
            handText.text = LeanLocalization.GetTranslationText("Paper");
            if (paperActive == true)
            {
               notespocet = Random.Range(0, noteList.Count);
               noteList[notespocet].SetActive(true);
               noteList.RemoveAt(notespocet);
               paperActive = false;
            }
        }
        if (paperAmount == 0 && lighterAmount == 1)
        {
            lighterAmount = 2;
            inventory.sprite = lighter;
            handText.text = LeanLocalization.GetTranslationText("Lighter");
        }
    }
    /// <summary>
    /// Button version of the R-key drop for whichever item is held; each drop spawns through
    /// PhotonNetwork and resets its state to 0.
    /// </summary>
    public void PaperDrop()
    {
        if (paperAmount == 2)
        {
            paperAmount = 0;
            inventory.sprite = hand;
            handText.text = LeanLocalization.GetTranslationText("Hand");
            PhotonNetwork.Instantiate(paperObject.name, transform.position, Quaternion.identity);
        }
        if (lighterAmount == 2)
        {
            lighterAmount = 0;
            inventory.sprite = hand;
            handText.text = LeanLocalization.GetTranslationText("Hand");
            PhotonNetwork.Instantiate(lighterObject.name, transform.position, Quaternion.identity);
        }
    }
    /// <summary>
    /// Runs the interaction box cast first, then uses a held item at a matching trigger, as E does
    /// in Update.
    /// </summary>
    public void PaperUse()
    {
        CheckInteraction();

        if (paperAmount == 3)
        {
            noteScript.TakeNote();
            paperAmount = 0;
            inventory.sprite = hand;
            handText.text = LeanLocalization.GetTranslationText("Hand");
        }
        if (lighterAmount == 3)
        {
            view.RPC("FireCampfireRPC", RpcTarget.All);
            lighterAmount = 0;
            inventory.sprite = hand;
            handText.text = LeanLocalization.GetTranslationText("Hand");
        }
    }
    /// <summary>
    /// Clears paperActive, so picking up the current note reveals nothing until another Note-tagged
    /// trigger is entered.
    /// </summary>
    public void PaperClose()
    {
        paperActive = false;
    }
    /// <summary>
    /// Toggles the mobile voice command menu open or closed.
    /// </summary>
    public void VCButton()
    {
        if (voiceCommandsMobile.activeSelf)
        {
            voiceCommandsMobile.SetActive(false);
        }
        else
        {
            voiceCommandsMobile.SetActive(true);
        }
    }
    /// <summary>
    /// Each VC button sends its numbered RPC to all clients and closes the mobile menu; VC8Button
    /// only closes it.
    /// </summary>
    public void VC1Button()
    {
        view.RPC("VC1RPC", RpcTarget.All);
        voiceCommandsMobile.SetActive(false);
    }
    public void VC2Button()
    {
        view.RPC("VC2RPC", RpcTarget.All);
        voiceCommandsMobile.SetActive(false);
    }

    public void VC3Button()
    {
        view.RPC("VC3RPC", RpcTarget.All);
        voiceCommandsMobile.SetActive(false);
    }
    public void VC4Button()
    {
        view.RPC("VC4RPC", RpcTarget.All);
        voiceCommandsMobile.SetActive(false);
    }
    public void VC5Button()
    {
        view.RPC("VC5RPC", RpcTarget.All);
        voiceCommandsMobile.SetActive(false);
    }
    public void VC6Button()
    {
        view.RPC("VC6RPC", RpcTarget.All);
        voiceCommandsMobile.SetActive(false);
    }
    public void VC7Button()
    {
        view.RPC("VC7RPC", RpcTarget.All);
        voiceCommandsMobile.SetActive(false);
    }
    public void VC8Button()
    {
       voiceCommandsMobile.SetActive(false);
    }


    #endregion

    /// <summary>
    /// Owner-only physics step. Normalizing gives the same speed on diagonals: input (1, 1) becomes
    /// about (0.707, 0.707), so with moveSpeed 5 and a 0.02 s step the body moves 0.1 units.
    /// </summary>
    private void FixedUpdate()
    {
        if (!view.IsMine)
            return;
        Vector2 dir = movement.normalized;
        rb.MovePosition(rb.position + dir * speed * Time.fixedDeltaTime);

        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            // This velocity is applied on top of the MovePosition above, on phones.
            rb.velocity = new Vector2(Input.GetAxis("Horizontal") * speed * Time.deltaTime, Input.GetAxis("Vertical") * speed * Time.deltaTime);
        }

        if (Application.platform == RuntimePlatform.WindowsEditor)
        {
            // In the editor the joystick also sets a velocity, scaled by the frame delta time, in
            // addition to MovePosition; a full stick at speed 5 and a 0.02 s delta gives 0.1 units
            // per second.
            rb.velocity = new Vector2(joystick.Horizontal * speed * Time.deltaTime, joystick.Vertical * speed * Time.deltaTime);
        }
    }


    /// <summary>
    /// Owner-only. Tags move the item states forward only from the expected state, so Note takes
    /// paper from 0 to 1 but is ignored while paper is held at 2.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (view.IsMine)
        {
            if (collision.tag == "Enemy")
            {
                PhotonNetwork.Instantiate(bloodEffect.name, transform.position, Quaternion.identity);
                // Random.Range with an int upper bound excludes it, so the index runs from 0 to
                // blood.Length minus 1, and blood must not be empty.
                PhotonNetwork.Instantiate(blood[Random.Range(0, blood.Length)].name, bloodPosition.transform.position, Quaternion.identity);
                health -= 1;
            }

            if (collision.tag == "Note" && paperAmount == 0)
            {
                paperActive = true;
                paperAmount = 1;
            }
            if (collision.tag == "NoteNoReeding" && paperAmount == 0)
            {
                paperActive = false;
                paperAmount = 1;
            }
            if (collision.tag == "FireOff" && paperAmount == 2)
            {
                paperAmount = 3;
            }
            if (collision.tag == "Lighter" && lighterAmount == 0)
            {
                lighterAmount = 1;
            }
            if (collision.tag == "Fire" && lighterAmount == 2)
            {
                lighterAmount = 3;
            }
        }
    }

    /// <summary>
    /// Undoes the enter steps: 1 goes back to 0 and 3 back to 2, so leaving a fire keeps the item
    /// in hand, and leaving a note or lighter trigger does not affect an item already picked up.
    /// </summary>
    private void OnTriggerExit2D(Collider2D collision)
    {
        if (view.IsMine)
        {
            if (collision.tag == "Note" || collision.tag == "NoteNoReeding")
            {
                if (paperAmount == 1)
                {
                    paperAmount = 0;
                }
            }
            if (collision.tag == "FireOff" && paperAmount == 3)
            {
                paperAmount = 2;
            }
            if (collision.tag == "Lighter" && lighterAmount == 1)
            {
                lighterAmount = 0;
            }
            if (collision.tag == "Fire" && lighterAmount == 3)
            {
                lighterAmount = 2;
            }

        }
    }


    /// <summary>
    /// flipX is either true or false, so exactly one corpse RPC is sent, facing the way the player
    /// faced. Any held item is then dropped through PhotonNetwork before the owner turns into a
    /// ghost.
    /// </summary>
    void Dead()
    {
        if (spriteRenderer.flipX == true)
        {
            view.RPC("DeadLeftRPC", RpcTarget.All);
        }

        if (spriteRenderer.flipX == false)
        {
            view.RPC("DeadRightRPC", RpcTarget.All);
        }


        if (paperAmount == 2)
        {
            paperAmount = 0;
            inventory.sprite = hand;
            handText.text = LeanLocalization.GetTranslationText("Hand");
            PhotonNetwork.Instantiate(paperObject.name, transform.position, Quaternion.identity);
        }
        if (lighterAmount == 2)
        {
            lighterAmount = 0;
            inventory.sprite = hand;
            handText.text = LeanLocalization.GetTranslationText("Hand");
            PhotonNetwork.Instantiate(lighterObject.name, transform.position, Quaternion.identity);
        }

        // Ghost destroys this object, so it must come after the RPCs and drops.
        if (view.IsMine)
        {
            Ghost();
        }


    }
    [PunRPC]
     void DeadLeftRPC()
    {
        Instantiate(deadPlayerLeft, transform.position, Quaternion.identity);
    }

    [PunRPC]
    void DeadRightRPC()
    {
        Instantiate(deadPlayerRight, transform.position, Quaternion.identity);
    }

    /// <summary>
    /// The ghost is spawned at the player's position first, then PhotonNetwork.Destroy removes this
    /// player on every client.
    /// </summary>
    void Ghost()
    {
        PhotonNetwork.Instantiate(ghost.name, transform.position, Quaternion.identity);
        PhotonNetwork.Destroy(gameObject);
    }


    /// <summary>
    /// Runs on each receiving client with that client's own saved Language, so each listener hears
    /// the clip in their own setting. GetString returns an empty string for a missing key, which
    /// falls back to English; a value matching none of the three names plays nothing.
    /// </summary>
    [PunRPC]
    void VC1RPC()
    {
        if (string.IsNullOrEmpty(PlayerPrefs.GetString("Language")))
        {
            audio.clip = english1;
            audio.Play();
        }
        if (PlayerPrefs.GetString("Language") == "EnglishAudio")
        {
            audio.clip = english1;
            audio.Play();
        }
        if (PlayerPrefs.GetString("Language") == "LatinAmericanSpanishAudio")
        {
            audio.clip = latinAmericanSpanish1;
            audio.Play();
        }
        if (PlayerPrefs.GetString("Language") == "CzechAudio")
        {
            audio.clip = czech1;
            audio.Play();
        }
    }
    /// <summary>
    /// Same language choice as VC1RPC, with the second clip of each set.
    /// </summary>
    [PunRPC]
    void VC2RPC()
    {
        if (string.IsNullOrEmpty(PlayerPrefs.GetString("Language")))
        {
            audio.clip = english2;
            audio.Play();
        }
        if (PlayerPrefs.GetString("Language") == "EnglishAudio")
        {
            audio.clip = english2;
            audio.Play();
        }
        if (PlayerPrefs.GetString("Language") == "LatinAmericanSpanishAudio")
        {
            audio.clip = latinAmericanSpanish2;
            audio.Play();
        }
        if (PlayerPrefs.GetString("Language") == "CzechAudio")
        {
            audio.clip = czech2;
            audio.Play();
        }
    }
    /// <summary>
    /// Same as VC1RPC with the third clip of each set.
    /// </summary>
    [PunRPC]
    void VC3RPC()
    {
        if (string.IsNullOrEmpty(PlayerPrefs.GetString("Language")))
        {
            audio.clip = english3;
            audio.Play();
        }
        if (PlayerPrefs.GetString("Language") == "EnglishAudio")
        {
            audio.clip = english3;
            audio.Play();
        }
        if (PlayerPrefs.GetString("Language") == "LatinAmericanSpanishAudio")
        {
            audio.clip = latinAmericanSpanish3;
            audio.Play();
        }
        if (PlayerPrefs.GetString("Language") == "CzechAudio")
        {
            audio.clip = czech3;
            audio.Play();
        }
    }
    /// <summary>
    /// Same as VC1RPC with the fourth clip of each set.
    /// </summary>
    [PunRPC]
    void VC4RPC()
    {
        if (string.IsNullOrEmpty(PlayerPrefs.GetString("Language")))
        {
            audio.clip = english4;
            audio.Play();
        }
        if (PlayerPrefs.GetString("Language") == "EnglishAudio")
        {
            audio.clip = english4;
            audio.Play();
        }
        if (PlayerPrefs.GetString("Language") == "LatinAmericanSpanishAudio")
        {
            audio.clip = latinAmericanSpanish4;
            audio.Play();
        }
        if (PlayerPrefs.GetString("Language") == "CzechAudio")
        {
            audio.clip = czech4;
            audio.Play();
        }
    }
    /// <summary>
    /// Same as VC1RPC with the fifth clip of each set.
    /// </summary>
    [PunRPC]
    void VC5RPC()
    {
        if (string.IsNullOrEmpty(PlayerPrefs.GetString("Language")))
        {
            audio.clip = english5;
            audio.Play();
        }
        if (PlayerPrefs.GetString("Language") == "EnglishAudio")
        {
            audio.clip = english5;
            audio.Play();
        }
        if (PlayerPrefs.GetString("Language") == "LatinAmericanSpanishAudio")
        {
            audio.clip = latinAmericanSpanish5;
            audio.Play();
        }
        if (PlayerPrefs.GetString("Language") == "CzechAudio")
        {
            audio.clip = czech5;
            audio.Play();
        }
    }
    /// <summary>
    /// Same as VC1RPC with the sixth clip of each set.
    /// </summary>
    [PunRPC]
    void VC6RPC()
    {
        if (string.IsNullOrEmpty(PlayerPrefs.GetString("Language")))
        {
            audio.clip = english6;
            audio.Play();
        }
        if (PlayerPrefs.GetString("Language") == "EnglishAudio")
        {
            audio.clip = english6;
            audio.Play();
        }
        if (PlayerPrefs.GetString("Language") == "LatinAmericanSpanishAudio")
        {
            audio.clip = latinAmericanSpanish6;
            audio.Play();
        }
        if (PlayerPrefs.GetString("Language") == "CzechAudio")
        {
            audio.clip = czech6;
            audio.Play();
        }
    }
    /// <summary>
    /// Same as VC1RPC with the seventh clip of each set.
    /// </summary>
    [PunRPC]
    void VC7RPC()
    {
        if (string.IsNullOrEmpty(PlayerPrefs.GetString("Language")))
        {
            audio.clip = english7;
            audio.Play();
        }
        if (PlayerPrefs.GetString("Language") == "EnglishAudio")
        {
            audio.clip = english7;
            audio.Play();
        }
        if (PlayerPrefs.GetString("Language") == "LatinAmericanSpanishAudio")
        {
            audio.clip = latinAmericanSpanish7;
            audio.Play();
        }
        if (PlayerPrefs.GetString("Language") == "CzechAudio")
        {
            audio.clip = czech7;
            audio.Play();
        }
    }
    /// <summary>
    /// Phones show InteractIcon and every other platform shows useInteract; CloseInteractableIcon
    /// hides both.
    /// </summary>
    public void OpenInteractableIcon()
    {
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            InteractIcon.SetActive(true);
        }
        else
        {
            useInteract.SetActive(true);
        }
    
        
    }
    public void CloseInteractableIcon()
    {
        InteractIcon.SetActive(false);
        useInteract.SetActive(false);
    }

    void CheckInteraction()
    {
        // With a zero direction the cast does not travel, so it returns colliders overlapping
        // boxSize at the player's position.
        RaycastHit2D[] hit = Physics2D.BoxCastAll(transform.position, boxSize, 0, Vector2.zero);
        if(hit.Length != 0)
        {
            // Only the first hit with an Interactable is used, then the method returns, so a call
            // triggers at most one Interact; when several overlap, hit order decides which one.
            foreach(var item in hit)
            {
                if(item.transform.GetComponent<Interactable>())
                {
                    item.transform.GetComponent<Interactable>().Interact();
                    return;
                }
            }
        }
    }

    /// <summary>
    /// The owner writes flipX and remote copies read it. Writes and reads must match in count and
    /// order, so a new value needs a SendNext and a ReceiveNext at the same position.
    /// </summary>
    public void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
    {
        if (stream.IsWriting)
        {
            stream.SendNext(spriteRenderer.flipX);
        }
        else
        {
            spriteRenderer.flipX = (bool)stream.ReceiveNext();
        }
    }
}
