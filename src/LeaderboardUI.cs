/*
 * On start, asks the scene's AccountManager to fetch the leaderboard.
 */
using UnityEngine;
using UnityEngine.UI;
using PlayFab;
using PlayFab.ClientModels;

public class LeaderboardUI : MonoBehaviour
{
    private void Start()
    {
        FindObjectOfType<AccountManager>().getLeaderboard();
    }
}
