/*
 * Lets other code retag the object as "Fire" and turn on its animator's "On" flag.
 */
using UnityEngine;

public class Campfire : MonoBehaviour
{
    Animator anim;

    void Start()
    {
        anim = GetComponent<Animator>();
    }

    public void Tag()
    {
        this.gameObject.tag = "Fire";
    }

    public void Fire()
    {
        anim.SetBool("On", true);
    }
}
