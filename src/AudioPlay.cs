/*
 * Plays one voice-over clip at scene start, chosen by the saved "Language" string that
 * ChangeTheLanguageAudio writes.
 */
using UnityEngine;

public class AudioPlay : MonoBehaviour
{
    int language;

    public AudioSource audio;
    public AudioClip english;
    public AudioClip latinAmericanSpanish;
    public AudioClip czech;

    void Start()
    {
        // A key that was never set reads back as empty, so players who never picked a voice
        // language get English.
        if (string.IsNullOrEmpty(PlayerPrefs.GetString("Language")))
        {
            audio.clip = english;
            audio.Play();
        }

        if (PlayerPrefs.GetString("Language") == "EnglishAudio")
        {
            audio.clip = english;
            audio.Play();
        }

        if (PlayerPrefs.GetString("Language") == "LatinAmericanSpanishAudio")
        {
            audio.clip = latinAmericanSpanish;
            audio.Play();
        }

        // A stored value that matches none of the three checks assigns no clip and plays nothing.
        if (PlayerPrefs.GetString("Language") == "CzechAudio")
        {
            audio.clip = czech;
            audio.Play();
        }
    }
}
