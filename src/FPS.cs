/*
 * Shows frames per second in m_Text. A countdown of refresh seconds, for example 0.5, gates each
 * update, and the value is 1 / smoothDeltaTime cut to an int.
 */
using UnityEngine;
using UnityEngine.UI;

public class FPS : MonoBehaviour
{
    public string display = "{0} FPS";
    public float timer, refresh, avgFramerate;
    public Text m_Text;

    void Update()
    {
        //Count and show the FPS

        float timelapse = Time.smoothDeltaTime;
        
        timer = timer <= 0 ? refresh : timer -= timelapse;
        
        if (timer <= 0) avgFramerate = (int)(1f / timelapse);
        
        m_Text.text = string.Format(display, avgFramerate.ToString());
    }
}
