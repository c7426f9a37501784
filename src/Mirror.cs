/*
 * A breakable mirror. Using an unbroken one reports the break to NoteSystem, which adds a note on
 * every client. It also hides the player's interact icon and sends the Break RPC to all clients.
 * Break shows the broken sprite, plays the sound and removes this component so the mirror can't be
 * used again.
 */
using UnityEngine;
using Photon.Pun;
using Photon.Realtime;

[RequireComponent(typeof(SpriteRenderer))]
public class Mirror : Interactable
{
    public Sprite normal;
    public Sprite broken;
    SpriteRenderer sr;
    bool isOpen = false;
    NoteSystem noteSystem;
    PhotonView view;
    Mirror mirrorScript;
    public AudioSource breakSound;
    public override void Interact()
    {
        if (isOpen)
        {
            sr.sprite = normal;
        }
        else
        {
            noteSystem.MirrorBreak();
            GameObject.FindGameObjectWithTag("Avatar").GetComponent<PlayerController>().CloseInteractableIcon();
            view.RPC("Break", RpcTarget.All);
        }
    }
    [PunRPC]
    void Break()
    {
        sr.sprite = broken;
        // Removing the Mirror component stops further Interact calls; the sprite and collider
        // stay.
        Destroy(mirrorScript);
        breakSound.Play();
    }
    void Start()
    {
        view = GetComponent<PhotonView>();
        sr = GetComponent<SpriteRenderer>();
        sr.sprite = normal;
        mirrorScript = GetComponent<Mirror>();
    }
    void Update()
    {
        // Looked up every frame, so Interact needs a NoteSystem in the scene.
        noteSystem = FindObjectOfType<NoteSystem>();
    }
}
