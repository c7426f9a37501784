/*
 * Deactivates its GameObject after timerDeleteMax seconds of active time. Update stops while the
 * object is inactive, and the timer resets to zero, so counting starts afresh if the object is
 * reactivated.
 */
using UnityEngine;

public class SetActuveFakseTimer : MonoBehaviour
{
    private float timerDelete;
    public float timerDeleteMax;

    // Update is called once per frame
    void Update()
    {
        timerDelete += Time.deltaTime;

        if (timerDelete >= timerDeleteMax)
        {
            timerDelete = 0;
            gameObject.SetActive(false);
        }

    }
}
