/*
 * Runs a voice-language carousel with three entries: English, Latin American Spanish and Czech.
 * Update shows the flag and name of the current entry and fills nine labels with strings supplied
 * per language in the inspector. It also writes the choice to PlayerPrefs every frame. AudioPlay
 * compares the stored "Language" string to choose a clip, and "LanguageAudioSlide" restores the
 * carousel on the next start.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChangeTheLanguageAudio : MonoBehaviour
{
    public Image flag;
    public Text text;
    /// <summary>
    /// The index runs 0 to 2; a missing key reads 0, so English shows first.
    /// </summary>
    int slide;

    public Sprite en;
    public Sprite latam;
    public Sprite cz;

    public Text dubbing;
    public Text papers;
    public Text jack;
    public Text abel;
    public Text petan;
    public Text mayra;
    public Text porty;
    public Text kana;
    public Text maverick;

    /// <summary>
    /// Each language has one string for each label field above, assigned in the block for its
    /// slide.
    /// </summary>
    public string enDubbing;
    public string enPapers;
    public string enJack;
    public string enAbel;
    public string enPetan;
    public string enMayra;
    public string enPorty;
    public string enKana;
    public string enMaverick;

    public string latamDubbing;
    public string latamPapers;
    public string latamJack;
    public string latamAbel;
    public string latamPetan;
    public string latamMayra;
    public string latamPorty;
    public string latamKana;
    public string latamMaverick;

    public string czDubbing;
    public string czPapers;
    public string czJack;
    public string czAbel;
    public string czPetan;
    public string czMayra;
    public string czPorty;
    public string czKana;
    public string czMaverick;

    void Start()
    {
        slide = PlayerPrefs.GetInt("LanguageAudioSlide");
    }

    private void Update()
    {
        #region Check slide

        if (slide == 0)
        {
            text.text = "English";
            flag.sprite = en;

            dubbing.text = enDubbing;
            papers.text = enPapers;
            jack.text = enJack;
            abel.text = enAbel;
            petan.text = enPetan;
            mayra.text = enMayra;
            porty.text = enPorty;
            kana.text = enKana;
            maverick.text = enMaverick;

            // These exact strings must match the comparisons in AudioPlay, or no voice clip plays
            // there.
            PlayerPrefs.SetString("Language", "EnglishAudio");
            PlayerPrefs.SetInt("LanguageAudioSlide", 0);
            // PlayerPrefs is written and saved on every frame while this menu is active, so the
            // stored choice always matches what is shown.
            PlayerPrefs.Save();
        }
        if (slide == 1)
        {
            text.text = "Espaňol (LATAM)";
            flag.sprite = latam;

            dubbing.text = latamDubbing;
            papers.text = latamPapers;
            jack.text = latamJack;
            abel.text = latamAbel;
            petan.text = latamPetan;
            mayra.text = latamMayra;
            porty.text = latamPorty;
            kana.text = latamKana;
            maverick.text = latamMaverick;

            PlayerPrefs.SetString("Language", "LatinAmericanSpanishAudio");
            PlayerPrefs.SetInt("LanguageAudioSlide", 1);
            PlayerPrefs.Save();
        }
        if (slide == 2)
        {
            text.text = "Čeština";
            flag.sprite = cz;

            dubbing.text = czDubbing;
            papers.text = czPapers;
            jack.text = czJack;
            abel.text = czAbel;
            petan.text = czPetan;
            mayra.text = czMayra;
            porty.text = czPorty;
            kana.text = czKana;
            maverick.text = czMaverick;

            PlayerPrefs.SetString("Language", "CzechAudio");
            PlayerPrefs.SetInt("LanguageAudioSlide", 2);
            PlayerPrefs.Save();
        }
        #endregion
    }

    #region Left Right
    /// <summary>
    /// From 0 the index wraps to 2; otherwise it steps down by one.
    /// </summary>
    public void Left()
    {
        if (slide == 0)
        {
            slide = 2;
            return;
        }
        slide--;
    }

    /// <summary>
    /// From 2 the index wraps to 0; otherwise it steps up by one.
    /// </summary>
    public void Right()
    {
        if (slide == 2)
        {
            slide = 0;
            return;
        }
        slide++;
    }
    #endregion   
}
