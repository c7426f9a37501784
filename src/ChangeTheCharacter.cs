/*
 * Runs a character shop carousel over seven characters, indexed 0 to 6 by slide. Left and Right
 * move the index with wraparound. Update redraws the name, sprite, price and button label every
 * frame from PlayerPrefs. BuyButton either buys the shown character for 5000 souls or makes it the
 * selected one. Ownership lives in one PlayerOwnedCharacter key per character, the selected
 * character in "Player", and the slide to reopen on in "PlayerSlide".
 */
using UnityEngine;
using UnityEngine.UI;
using Lean.Localization;

public class ChangeTheCharacter : MonoBehaviour
{
    public Image character;
    public Text text;
    /// <summary>
    /// The index runs 0 to 6 for Jack, Abel, Peťan, Mayra, Porty, Kana and Maverick, in the same
    /// order as the Update blocks and the value stored under "Player".
    /// </summary>
    int slide;

    public Sprite jack;
    public Sprite abel;
    public Sprite petan;
    public Sprite mayra;
    public Sprite porty;
    public Sprite kana;
    public Sprite maverick;

    public Text priceCharacter;
    public Text equipCharacter;

    void Start()
    {
        // The carousel reopens on the last selected character; a missing key reads 0, so a fresh
        // install starts on Jack.
        slide = PlayerPrefs.GetInt("PlayerSlide");
        // Jack is marked owned on every start, so his slide always offers Select rather than Buy,
        // and a BuyButton press on him selects him at once.
        PlayerPrefs.SetInt("PlayerOwnedCharacterJack", 1);
    }

    private void Update()
    {
        #region Check slide

        // Each block writes the ownership texts first and then, if this slide's index equals
        // "Player", replaces the button label with Selected. The later write wins, so this order
        // is what shows Selected instead of Select.
        if (slide == 0)
        {
            text.text = "Jack";
            character.sprite = jack;

            // Missing ownership keys read 0, so every character except Jack starts unbought.
            // Values other than 0 or 1 leave both labels showing whatever was written before.
            if (PlayerPrefs.GetInt("PlayerOwnedCharacterJack") == 0)
            {
                // The price is a fixed string and has to be kept in step with the 5000 deducted in
                // BuyButton.
                priceCharacter.text = LeanLocalization.GetTranslationText("Price:") + " 5 000 Souls";
                equipCharacter.text = LeanLocalization.GetTranslationText("Buy");
            }
            if (PlayerPrefs.GetInt("PlayerOwnedCharacterJack") == 1)
            {
                priceCharacter.text = LeanLocalization.GetTranslationText("Purchased");
                equipCharacter.text = LeanLocalization.GetTranslationText("Select");
            }
            // "Player" also reads 0 when missing, so Jack shows as Selected until another
            // character is chosen.
            if (PlayerPrefs.GetInt("Player") == 0)
            {
                equipCharacter.text = LeanLocalization.GetTranslationText("Selected");
            }
        }
        if (slide == 1)
        {
            text.text = "Abel";
            character.sprite = abel;
            
            if (PlayerPrefs.GetInt("PlayerOwnedCharacterAbel") == 0)
            {
                priceCharacter.text = LeanLocalization.GetTranslationText("Price:") + " 5 000 Souls";
                equipCharacter.text = LeanLocalization.GetTranslationText("Buy");
            }
            if (PlayerPrefs.GetInt("PlayerOwnedCharacterAbel") == 1)
            {
                priceCharacter.text = LeanLocalization.GetTranslationText("Purchased");
                equipCharacter.text = LeanLocalization.GetTranslationText("Select");
            }
            if (PlayerPrefs.GetInt("Player") == 1)
            {
                equipCharacter.text = LeanLocalization.GetTranslationText("Selected");
            }
        }
        if (slide == 2)
        {
            // The display name keeps its accent, but the PlayerPrefs keys use plain "Petan"; the
            // keys must keep that spelling or saved purchases stop being found.
            text.text = "Peťan";
            character.sprite = petan;
            
            if (PlayerPrefs.GetInt("PlayerOwnedCharacterPetan") == 0)
            {
                priceCharacter.text = LeanLocalization.GetTranslationText("Price:") + " 5 000 Souls";
                equipCharacter.text = LeanLocalization.GetTranslationText("Buy");
            }
            if (PlayerPrefs.GetInt("PlayerOwnedCharacterPetan") == 1)
            {
                priceCharacter.text = LeanLocalization.GetTranslationText("Purchased");
                equipCharacter.text = LeanLocalization.GetTranslationText("Select");
            }
            if (PlayerPrefs.GetInt("Player") == 2)
            {
                equipCharacter.text = LeanLocalization.GetTranslationText("Selected");
            }
        }
        if (slide == 3)
        {
            text.text = "Mayra";
            character.sprite = mayra;
            
            if (PlayerPrefs.GetInt("PlayerOwnedCharacterMayra") == 0)
            {
                priceCharacter.text = LeanLocalization.GetTranslationText("Price:") + " 5 000 Souls";
                equipCharacter.text = LeanLocalization.GetTranslationText("Buy");
            }
            if (PlayerPrefs.GetInt("PlayerOwnedCharacterMayra") == 1)
            {
                priceCharacter.text = LeanLocalization.GetTranslationText("Purchased");
                equipCharacter.text = LeanLocalization.GetTranslationText("Select");
            }
            if (PlayerPrefs.GetInt("Player") == 3)
            {
                equipCharacter.text = LeanLocalization.GetTranslationText("Selected");
            }
        }
        if (slide == 4)
        {
            text.text = "Porty";
            character.sprite = porty;
            
            if (PlayerPrefs.GetInt("PlayerOwnedCharacterPorty") == 0)
            {
                priceCharacter.text = LeanLocalization.GetTranslationText("Price:") + " 5 000 Souls";
                equipCharacter.text = LeanLocalization.GetTranslationText("Buy");
            }
            if (PlayerPrefs.GetInt("PlayerOwnedCharacterPorty") == 1)
            {
                priceCharacter.text = LeanLocalization.GetTranslationText("Purchased");
                equipCharacter.text = LeanLocalization.GetTranslationText("Select");
            }
            if (PlayerPrefs.GetInt("Player") == 4)
            {
                equipCharacter.text = LeanLocalization.GetTranslationText("Selected");
            }
        }
        if (slide == 5)
        {
            text.text = "Kana";
            character.sprite = kana;
            
            if (PlayerPrefs.GetInt("PlayerOwnedCharacterKana") == 0)
            {
                priceCharacter.text = LeanLocalization.GetTranslationText("Price:") + " 5 000 Souls";
                equipCharacter.text = LeanLocalization.GetTranslationText("Buy");
            }
            if (PlayerPrefs.GetInt("PlayerOwnedCharacterKana") == 1)
            {
                priceCharacter.text = LeanLocalization.GetTranslationText("Purchased");
                equipCharacter.text = LeanLocalization.GetTranslationText("Select");
            }
            if (PlayerPrefs.GetInt("Player") == 5)
            {
                equipCharacter.text = LeanLocalization.GetTranslationText("Selected");
            }
        }
        // This is the last slide. Left from 0 and Right from 6 wrap to each other, so adding a
        // character means raising the bound in both methods and adding a block here and in
        // BuyButton.
        if (slide == 6)
        {
            text.text = "Maverick";
            character.sprite = maverick;
            
            if (PlayerPrefs.GetInt("PlayerOwnedCharacterMaverick") == 0)
            {
                priceCharacter.text = LeanLocalization.GetTranslationText("Price:") + " 5 000 Souls";
                equipCharacter.text = LeanLocalization.GetTranslationText("Buy");
            }
            if (PlayerPrefs.GetInt("PlayerOwnedCharacterMaverick") == 1)
            {
                priceCharacter.text = LeanLocalization.GetTranslationText("Purchased");
                equipCharacter.text = LeanLocalization.GetTranslationText("Select");
            }
            if (PlayerPrefs.GetInt("Player") == 6)
            {
                equipCharacter.text = LeanLocalization.GetTranslationText("Selected");
            }
        }
        #endregion
    }

    #region Left Right
    /// <summary>
    /// From 0 the index wraps to 6; any other index steps down, for example 3 to 2.
    /// </summary>
    public void Left()
    {
        if (slide == 0)
        {
            slide = 6;
            return;
        }
        slide--;
    }

    /// <summary>
    /// From 6 the index wraps to 0; any other index steps up, for example 5 to 6.
    /// </summary>
    public void Right()
    {
        if (slide == 6)
        {
            slide = 0;
            return;
        }
        slide++;
    }
    #endregion 

    /// <summary>
    /// One press does one thing. If the shown character is owned, it becomes the selected one;
    /// otherwise it is bought if the player can afford it. Buying and then selecting therefore
    /// takes two presses.
    /// </summary>
    public void BuyButton()
    {
        #region Check slide

        if (slide == 0)
        {
            // Selecting writes the same index to "Player", which Update compares against for the
            // Selected label, and to "PlayerSlide", which Start reopens on.
            if (PlayerPrefs.GetInt("PlayerOwnedCharacterJack") == 1)
            {
                PlayerPrefs.SetInt("PlayerSlide", 0);
                PlayerPrefs.SetInt("Player", 0);
                // Save writes PlayerPrefs to disk at once instead of waiting for the application
                // to quit normally.
                PlayerPrefs.Save();
            }
            else if (PlayerPrefs.GetInt("soul") >= 5000)
            {
                // With 7200 souls the balance becomes 2200 and ownership flips to 1. With fewer
                // than 5000 souls neither branch runs and nothing changes.
                PlayerPrefs.SetInt("soul", PlayerPrefs.GetInt("soul") - 5000);
                PlayerPrefs.SetInt("PlayerOwnedCharacterJack", 1);
                PlayerPrefs.Save();
            }
        }
        if (slide == 1)
        {
            if (PlayerPrefs.GetInt("PlayerOwnedCharacterAbel") == 1)
            {
                PlayerPrefs.SetInt("PlayerSlide", 1);
                PlayerPrefs.SetInt("Player", 1);
                PlayerPrefs.Save();
            }
            else if (PlayerPrefs.GetInt("soul") >= 5000)
            {
                PlayerPrefs.SetInt("soul", PlayerPrefs.GetInt("soul") - 5000);
                PlayerPrefs.SetInt("PlayerOwnedCharacterAbel", 1);
                PlayerPrefs.Save();
            }
        }
        if (slide == 2)
        {
            if (PlayerPrefs.GetInt("PlayerOwnedCharacterPetan") == 1)
            {
                PlayerPrefs.SetInt("PlayerSlide", 2);
                PlayerPrefs.SetInt("Player", 2);
                PlayerPrefs.Save();
            }
            else if (PlayerPrefs.GetInt("soul") >= 5000)
            {
                PlayerPrefs.SetInt("soul", PlayerPrefs.GetInt("soul") - 5000);
                PlayerPrefs.SetInt("PlayerOwnedCharacterPetan", 1);
                PlayerPrefs.Save();
            }
        }
        if (slide == 3)
        {
            if (PlayerPrefs.GetInt("PlayerOwnedCharacterMayra") == 1)
            {
                PlayerPrefs.SetInt("PlayerSlide", 3);
                PlayerPrefs.SetInt("Player", 3);
                PlayerPrefs.Save();
            }
            else if (PlayerPrefs.GetInt("soul") >= 5000)
            {
                PlayerPrefs.SetInt("soul", PlayerPrefs.GetInt("soul") - 5000);
                PlayerPrefs.SetInt("PlayerOwnedCharacterMayra", 1);
                PlayerPrefs.Save();
            }
        }
        if (slide == 4)
        {
            if (PlayerPrefs.GetInt("PlayerOwnedCharacterPorty") == 1)
            {
                PlayerPrefs.SetInt("PlayerSlide", 4);
                PlayerPrefs.SetInt("Player", 4);
                PlayerPrefs.Save();
            }
            else if (PlayerPrefs.GetInt("soul") >= 5000)
            {
                PlayerPrefs.SetInt("soul", PlayerPrefs.GetInt("soul") - 5000);
                PlayerPrefs.SetInt("PlayerOwnedCharacterPorty", 1);
                PlayerPrefs.Save();
            }
        }
        if (slide == 5)
        {
            if (PlayerPrefs.GetInt("PlayerOwnedCharacterKana") == 1)
            {
                PlayerPrefs.SetInt("PlayerSlide", 5);
                PlayerPrefs.SetInt("Player", 5);
                PlayerPrefs.Save();
            }
            else if (PlayerPrefs.GetInt("soul") >= 5000)
            {
                PlayerPrefs.SetInt("soul", PlayerPrefs.GetInt("soul") - 5000);
                PlayerPrefs.SetInt("PlayerOwnedCharacterKana", 1);
                PlayerPrefs.Save();
            }
        }
        if (slide == 6)
        {
            // The same select-or-buy pattern as the other slides, keyed by Maverick's ownership
            // key and index 6.
            if (PlayerPrefs.GetInt("PlayerOwnedCharacterMaverick") == 1)
            {
                PlayerPrefs.SetInt("PlayerSlide", 6);
                PlayerPrefs.SetInt("Player", 6);
                PlayerPrefs.Save();
            }
            else if (PlayerPrefs.GetInt("soul") >= 5000)
            {
                PlayerPrefs.SetInt("soul", PlayerPrefs.GetInt("soul") - 5000);
                PlayerPrefs.SetInt("PlayerOwnedCharacterMaverick", 1);
                PlayerPrefs.Save();
            }
        }
        #endregion
    }
}
