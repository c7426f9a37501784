/*
 * Counts elapsed seconds and the players in the scene and shows both with localized labels. It
 * computes the score from a note count. Once GameEnd is called it stops the clock, sends the score
 * through AccountManager and adds it to the soul total in PlayerPrefs.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using Lean.Localization;
using Photon.Pun;

public class GameStats : MonoBehaviour
{
    /// <summary>
    /// end stays 0 during play and becomes 1 in GameEnd. endGame limits the end-of-game reporting
    /// to a single frame.
    /// </summary>
    int time, players, score, end;

    //Time and score
    public Text timeText, playersText, scoreText;

    private PhotonView view;

    private bool endGame;
    AccountManager accountManager;

    void Start()
    {
        StartCoroutine(Time());

        accountManager = FindObjectOfType<AccountManager>();
    }

    IEnumerator Time()
    {
        WaitForSeconds wait = new WaitForSeconds(1);
        // Adds one per second while end is 0, for at most 9999 iterations.
        for (int i = 0; i < 9999; i++)
        {
            if (end == 0)
            {
                time++;
            }

            yield return wait;
        }
    }

    void Update()
    {
        //Count how many players are inside game
        players = GameObject.FindGameObjectsWithTag("Avatar").Length + GameObject.FindGameObjectsWithTag("Dead").Length;

        // The labels freeze at their last values once end is 1.
        if (end == 0)
        {
            playersText.text = LeanLocalization.GetTranslationText("Players") + " " + players.ToString();
            timeText.text = LeanLocalization.GetTranslationText("Time") + " " + time.ToString();
        }

        if(end == 1 && !endGame)
        {
            //Send player score to PlayerPrefs
            endGame = true;

            accountManager.sendLeaderboard(score);

            PlayerPrefs.SetInt("soul", PlayerPrefs.GetInt("soul") + score);
            PlayerPrefs.Save();
        }
    }

    /// <summary>
    /// The score is 250 per note minus elapsed seconds, so 3 notes at 100 seconds gives 650. With 8
    /// notes it is doubled: (2000 - 200) × 2 = 3600 at 200 seconds. A note count below 1 leaves the
    /// score unchanged.
    /// </summary>
    public void Score(int note)
    {
        //Score for win end

        int noteScore = 250;

        if (note >= 1)
        {
            if (time <= 0)
            {
                time = 0;
            }

            score = (note * noteScore) - time;
            scoreText.text = LeanLocalization.GetTranslationText("Score") + " " + score.ToString();
        }

        if (note == 8)
        {
            if(time <= 0)
            {
                time = 0;
            }

            score = ((note *noteScore) - time) * 2; //Elite result need more effort
            scoreText.text = LeanLocalization.GetTranslationText("Score") + " " + score.ToString();
        }
    }

    public void GameEnd()
    {
        end = 1;
    }
}
