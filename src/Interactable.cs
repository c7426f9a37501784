/*
 * Abstract base for usable objects. Its trigger collider shows the PlayerController's interact
 * icon while an Avatar-tagged collider overlaps it; subclasses define Interact.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider2D))]
public abstract class Interactable : MonoBehaviour
{
    /// <summary>
    /// Reset runs in the editor when the component is added, making the collider a trigger so the
    /// OnTrigger callbacks fire.
    /// </summary>
    void Reset() {
        GetComponent<BoxCollider2D>().isTrigger = true;
    }
    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Avatar")) {
            collision.GetComponent<PlayerController>().OpenInteractableIcon();
        }
    }
    void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.CompareTag("Avatar"))
        {
            collision.GetComponent<PlayerController>().CloseInteractableIcon();
        }
    }
    public abstract void Interact();
}
