/*
 * JumpscareStart plays the jumpscare sound; JumpscareEnd hides the jumpscare object.
 */
using UnityEngine;

public class Jumpscare : MonoBehaviour
{
    public AudioSource jumpscareSound;
    public GameObject jumpscare;

    void JumpscareStart()
    {
        jumpscareSound.Play();
    }
    void JumpscareEnd()
    {
        jumpscare.SetActive(false);
    }
}
