/*
 * Tracks whether this object is touching, holding or using a note or a lighter, through two
 * counters driven by trigger contacts and by keys or public calls. Entering a Note, NoteNoReeding
 * or Lighter trigger raises a counter from 0 to 1. Taking the item (E or PaperTake) sets it to 2,
 * passes the touched object to paperDestroy.callDestroyPaper and broadcasts its ViewID. R or
 * PaperDrop returns 2 to 0. A held note in FireOff, or a held lighter in Fire, reaches 3, which E
 * or PaperUse resets to 0.
 */
using UnityEngine;
using Photon.Pun;

public class Delete : MonoBehaviour
{
    /// <summary>
    /// Note state: 0 nothing, 1 touching a note, 2 taken, 3 taken and inside a FireOff trigger;
    /// lighterAmount uses the same values with Lighter and Fire.
    /// </summary>
    int paperAmount = 0;

    int lighterAmount = 0;

    float pauseTime = 0;

    /// <summary>
    /// Holds the last Note, NoteNoReeding or Lighter collider entered, and both take branches read
    /// it, so entering a lighter after a note replaces the note here.
    /// </summary>
    Collider2D collisioninfo;

    PhotonView view;

    GameObject objectpaper;

    void Start()
    {
        view = GetComponent<PhotonView>();
    }

    void Update()
    {
        // Taking needs the other counter at 0, so a note cannot be taken while a lighter is
        // touched or held; the note block sets 2 before the lighter block is checked, so one E
        // press takes at most one item.
        if (paperAmount == 1 && lighterAmount == 0)
        if (Input.GetKeyDown(KeyCode.E))
        {
            paperAmount = 2;

            transform.GetComponent<paperDestroy>().callDestroyPaper(collisioninfo.gameObject);

            objectpaper = collisioninfo.gameObject;

            // The ViewID goes with the RPC, so every client knows which object to hide.
            view.RPC("TakePaperRPC", RpcTarget.All, objectpaper.GetComponent<PhotonView>().ViewID);
        }

        if (lighterAmount == 1 && paperAmount == 0)
        if (Input.GetKeyDown(KeyCode.E))
        {
            lighterAmount = 2;

            transform.GetComponent<paperDestroy>().callDestroyPaper(collisioninfo.gameObject);

            objectpaper = collisioninfo.gameObject;

            view.RPC("TakePaperRPC", RpcTarget.All, objectpaper.GetComponent<PhotonView>().ViewID);
        }

        // Dropping needs no network call: the counter goes straight to 0, and the item has to be
        // entered again before it can be taken.
        if (paperAmount == 2)
        if (Input.GetKeyDown(KeyCode.R))
        {
            paperAmount = 0;
        }

        if (lighterAmount == 2)
        if (Input.GetKeyDown(KeyCode.R))
        {
            lighterAmount = 0;
        }

        if (paperAmount == 3)
        if (Input.GetKeyDown(KeyCode.E))
        {
            paperAmount = 0;
        }

        if (lighterAmount == 3)
        if (Input.GetKeyDown(KeyCode.E))
        {
            lighterAmount = 0;
        }
    }

    /// <summary>
    /// Runs the same take steps as the E key in Update, for callers outside this class; PaperDrop
    /// and PaperUse mirror the R and E reset branches.
    /// </summary>
    public void PaperTake()
    {
        //============note============
        if (paperAmount == 1 && lighterAmount == 0)
        {
            paperAmount = 2;

            transform.GetComponent<paperDestroy>().callDestroyPaper(collisioninfo.gameObject);

            objectpaper = collisioninfo.gameObject;

            view.RPC("TakePaperRPC", RpcTarget.All, objectpaper.GetComponent<PhotonView>().ViewID);
        }

        //============lighter============
        if (lighterAmount == 1 && paperAmount == 0)
        {
            lighterAmount = 2;

            transform.GetComponent<paperDestroy>().callDestroyPaper(collisioninfo.gameObject);

            objectpaper = collisioninfo.gameObject;

            view.RPC("TakePaperRPC", RpcTarget.All, objectpaper.GetComponent<PhotonView>().ViewID);
        }
    }

    public void PaperDrop()
    {
        //============note============
        if (paperAmount == 2)
        {
            paperAmount = 0;
        }

        //============lighter============
        if (lighterAmount == 2)
        {
            lighterAmount = 0;
        }
    }

    public void PaperUse()
    {
        //============note============
        if (paperAmount == 3)
        {
            paperAmount = 0;
        }

        //============lighter============
        if (lighterAmount == 3)
        {
            lighterAmount = 0;
        }
    }

    [PunRPC]
    public void TakePaperRPC(int viewID)
    {
        // Looks the object up by its ViewID so the hide applies to the networked object; a copy
        // that the master's destroy has already removed needs no hiding.
        PhotonView paper = PhotonView.Find(viewID);
        if (paper != null) paper.gameObject.SetActive(false);
    }

    void OnTriggerEnter2D(Collider2D collision)
    {    
        if (collision.tag == "Note" || collision.tag == "NoteNoReeding")
        {
            collisioninfo = collision;

            if (paperAmount == 0)
            {
                paperAmount = 1;
            }
        }

        if (collision.tag == "Lighter")
        {
            collisioninfo = collision;

            if (lighterAmount == 0)
            {
                lighterAmount = 1;
            }
        }


        // FireOff advances only a held note and Fire only a held lighter, so a note at Fire or a
        // lighter at FireOff changes nothing.
        if (collision.tag == "FireOff")
        {
            if (paperAmount == 2)
            {
                paperAmount = 3;
            }
        }

        if (collision.tag == "Fire")
        {
            if (lighterAmount == 2)
            {
                lighterAmount = 3;
            }
        }
    }

    void OnTriggerExit2D(Collider2D collision)
    {
        // Exits undo only the touching and fire states; a held item (2) stays held when its
        // trigger is left.
        if (collision.tag == "Note" || collision.tag == "NoteNoReeding")
        {
            if (paperAmount == 1)
            {
                paperAmount = 0;
            }
        }

        if (collision.tag == "Lighter")
        {
            if (lighterAmount == 1)
            {
                lighterAmount = 0;
            }
        }

        if (collision.tag == "FireOff")
        {
            if (paperAmount == 3)
            {
                paperAmount = 2;
            }
        }

        if (collision.tag == "Fire")
        {
            if (lighterAmount == 3)
            {
                lighterAmount = 2;
            }
        }
    }
}
