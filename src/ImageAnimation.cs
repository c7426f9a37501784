/*
 * Plays a sprite flipbook on the attached UI Image, showing the next sprite every spritePerFrame
 * Update calls. At the end it either wraps, stops, or destroys its GameObject.
 */
using UnityEngine;
using UnityEngine.UI;
public class ImageAnimation : MonoBehaviour {
    public Sprite[] sprites;
    public int spritePerFrame = 6;
    public bool loop = true;
    public bool destroyOnEnd = false;
    private int index = 0;
    private Image image;
    private int frame = 0;
    //use this for initialization
    private void Awake()
    {
        image = GetComponent<Image>();
    }
    private void Update()
    {
        // Without looping, index stays at sprites.Length after the last sprite, so every later
        // frame returns here.
        if (!loop && index == sprites.Length) 
        {
            return;

        }
        frame++;
        // With spritePerFrame 6, frame counts up to 6 and the sprite changes on every sixth
        // Update.
        if (frame < spritePerFrame)
        {
            return;
        }
        image.sprite = sprites[index];
        frame = 0;
        index++;
        if (index >= sprites.Length)
        {
            if (loop) {
                index = 0;
            }
            if (destroyOnEnd)
            {
                Destroy(gameObject);
            }
        }
    }

}
