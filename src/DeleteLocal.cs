/*
 * Destroys this object on the local client only, after timerDeleteMax seconds of summed frame
 * time.
 */
using UnityEngine;

public class DeleteLocal : MonoBehaviour
{
    float timerDelete = 0f;
    public float timerDeleteMax;

    void Update()
    {
        timerDelete = timerDelete + Time.deltaTime;

        if (timerDelete >= timerDeleteMax)
        {
            timerDelete = 0f;

            Destroy(gameObject);
        }
    }
}
