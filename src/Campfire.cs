using UnityEngine;

public class Campfire : MonoBehaviour
{
    Animator anim;

    /// <summary>
    /// Retagging as "Fire" lets other code find this object by tag.
    /// </summary>
    public void Tag()
    {
        this.gameObject.tag = "Fire";
    }

    public void Fire()
    {
        // anim is never assigned in this class, so it must be set before this call.
        anim.SetBool("On", true);
    }
}
