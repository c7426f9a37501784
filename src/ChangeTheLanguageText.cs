/*
 * Runs an interface-language carousel over nine languages. Update shows the flag and name of the
 * current entry, switches all LeanLocalization instances to that language, and saves the index
 * under "LanguageSlide" every frame. A Left or Right press therefore takes effect on the next
 * frame with no confirm step.
 */
using UnityEngine;
using UnityEngine.UI;
using Lean.Localization;

public class ChangeTheLanguageText : MonoBehaviour
{
    public Image flag;
    public Text text;
    /// <summary>
    /// The index runs 0 to 8 for English, French, Latin American Spanish, Czech, Slovak, Polish,
    /// Russian, Malay and Arabic; a missing key reads 0 for English.
    /// </summary>
    int slide;

    public Sprite en;
    public Sprite fr;
    public Sprite latam;
    public Sprite cz;
    public Sprite sk;
    public Sprite pl;
    public Sprite ru;
    public Sprite ar;
    public Sprite ms;

    void Start()
    {
        slide = PlayerPrefs.GetInt("LanguageSlide");
    }

    private void Update()
    {
        #region Check slide

        if (slide == 0)
        {
            text.text = "English";
            flag.sprite = en;
            // The argument is a LeanLocalization language name, not the displayed text, so it has
            // to match the language names defined there.
            LeanLocalization.SetCurrentLanguageAll("English");

            PlayerPrefs.SetInt("LanguageSlide", 0);
            PlayerPrefs.Save();
        }
        if (slide == 1)
        {
            text.text = "Français";
            flag.sprite = fr;
            LeanLocalization.SetCurrentLanguageAll("French");

            PlayerPrefs.SetInt("LanguageSlide", 1);
            PlayerPrefs.Save();
        } 
        if (slide == 2)
        {
            text.text = "Espaňol (LATAM)";
            flag.sprite = latam;
            LeanLocalization.SetCurrentLanguageAll("Latin American Spanish");
            
            PlayerPrefs.SetInt("LanguageSlide", 2);
            PlayerPrefs.Save();
        }
        if (slide == 3)
        {
            text.text = "Čeština";
            flag.sprite = cz;
            LeanLocalization.SetCurrentLanguageAll("Czech");
            
            PlayerPrefs.SetInt("LanguageSlide", 3);
            PlayerPrefs.Save();
        }
        if (slide == 4)
        {
            text.text = "Slovenčina";
            flag.sprite = sk;
            LeanLocalization.SetCurrentLanguageAll("Slovak");
            
            PlayerPrefs.SetInt("LanguageSlide", 4);
            PlayerPrefs.Save();
        }
        if (slide == 5)
        {
            text.text = "Polski";
            flag.sprite = pl;
            LeanLocalization.SetCurrentLanguageAll("Polish");
            
            PlayerPrefs.SetInt("LanguageSlide", 5);
            PlayerPrefs.Save();
        }
        if (slide == 6)
        {
            text.text = "Русский";
            flag.sprite = ru;
            LeanLocalization.SetCurrentLanguageAll("Russian");
            
            PlayerPrefs.SetInt("LanguageSlide", 6);
            PlayerPrefs.Save();
        }
        if (slide == 7)
        {
            text.text = "Melayu";
            flag.sprite = ms;
            // Malay is index 7 and Arabic index 8, the reverse of the order the ms and ar sprites
            // are declared in; only the slide number matters.
            LeanLocalization.SetCurrentLanguageAll("Malay");
            
            PlayerPrefs.SetInt("LanguageSlide", 7);
            PlayerPrefs.Save();
        }
        if (slide == 8)
        {
            text.text = "Arabic";
            flag.sprite = ar;
            LeanLocalization.SetCurrentLanguageAll("Arabic");
            
            PlayerPrefs.SetInt("LanguageSlide", 8);
            PlayerPrefs.Save();
        }
        #endregion
    }

    #region Left Right
    /// <summary>
    /// From 0 the index wraps to 8, the last entry; any other value steps down.
    /// </summary>
    public void Left()
    {
        if (slide == 0)
        {
            slide = 8;
            return;
        }
        slide--;
    }

    /// <summary>
    /// From 8 the index wraps back to 0; any other value steps up.
    /// </summary>
    public void Right()
    {
        if (slide == 8)
        {
            slide = 0;
            return;
        }
        slide++;
    }
    #endregion   
}
