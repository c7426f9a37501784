/*
 * Submits a single-player score to PlayFab player statistics and shows the top entries of a
 * per-map leaderboard as UI rows. The map is picked by which named map object exists in the scene,
 * and each one found gets its own request. Replies come back through callbacks: statistic updates
 * are only logged, while a fetched leaderboard rebuilds the rows under
 * instantiatePlayerRowTransform. Outside menu scenes, Update fetches the leaderboard again every
 * updateTime seconds while the device reports network reachability.
 */
using UnityEngine;

using PlayFab;
using PlayFab.ClientModels;
using System.Collections.Generic;
using UnityEngine.UI;
using Photon.Pun;

public class AccountManager : MonoBehaviour
{
    /// <summary>
    /// instantiatePlayerRowTransform is the parent of the rows, and every child it has is destroyed
    /// on each refresh.
    /// </summary>
    [SerializeField]
    private Transform leaderboardParrent, instantiatePlayerRowTransform;
    [SerializeField]
    private GameObject playerRowPrefab;

    /// <summary>
    /// Seconds between leaderboard refreshes in Update. It is compared against the accumulated time
    /// field.
    /// </summary>
    [SerializeField]
    private float updateTime;
    
    /// <summary>
    /// Holds the summed frame time since the last fetch, and is reset to 0 after each fetch.
    /// </summary>
    private float time;


    //isTheSceneMenu so it doesnt download leaderboard every update each frame..
    [SerializeField]
    private bool isThisSceneMenu = true;

    /// <summary>
    /// Does nothing with no network or when Photon is not in offline mode. The requests run
    /// asynchronously.
    /// </summary>
    public void sendLeaderboard(int score)
    {
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            if (PhotonNetwork.OfflineMode)
            {
                // GameObject.Find gives null when no active object has that name, and Unity treats
                // null as false here. If several map objects exist, each matching statistic gets
                // the score.
                if (GameObject.Find("MapForest"))
                {
                    
                    PlayFabClientAPI.UpdatePlayerStatistics(new UpdatePlayerStatisticsRequest
                    {

                        Statistics = new List<StatisticUpdate> {
                        new StatisticUpdate { StatisticName = "Singleplayer Score Map Forest", Value = score },
                    }
                    },
                    result => onLeaderboardUpdate(result),
                    error => onLeaderboardError(error));
                }
                if (GameObject.Find("MapHospital"))
                {

                    PlayFabClientAPI.UpdatePlayerStatistics(new UpdatePlayerStatisticsRequest
                    {

                        Statistics = new List<StatisticUpdate> {
                        new StatisticUpdate { StatisticName = "Singleplayer Score Map Hospital", Value = score },
                    }
                    },
                    result => onLeaderboardUpdate(result),
                    error => onLeaderboardError(error));
                }
                if (GameObject.Find("MapField"))
                {

                    PlayFabClientAPI.UpdatePlayerStatistics(new UpdatePlayerStatisticsRequest
                    {

                        Statistics = new List<StatisticUpdate> {
                        new StatisticUpdate { StatisticName = "Singleplayer Score Map Field", Value = score },
                    }
                    },
                    result => onLeaderboardUpdate(result),
                    error => onLeaderboardError(error));
                }
            }
        }
    }

    void onLeaderboardUpdate(UpdatePlayerStatisticsResult result)
    {
        print("Succesfull leaderboard update");
    }
    /// <summary>
    /// Error callback for the statistic update. It prints PlayFab's error report.
    /// </summary>
    void onLeaderboardError(PlayFabError error)
    {
        print("login error: " + error.GenerateErrorReport());
    }
    
    /// <summary>
    /// Requests at most 10 entries from position 1 of the statistic for each map object found.
    /// Replies land in onLeaderboardGet.
    /// </summary>
    public void getLeaderboard()
    {
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            if (GameObject.Find("MapForest"))
            {
               
                PlayFabClientAPI.GetLeaderboard(new GetLeaderboardRequest
                {
                    StatisticName = "Singleplayer Score Map Forest",
                    StartPosition = 1,
                    MaxResultsCount = 10
                }, result => onLeaderboardGet(result), (error) => onLeaderboardGetError(error));
            }
            if (GameObject.Find("MapHospital"))
            {

                PlayFabClientAPI.GetLeaderboard(new GetLeaderboardRequest
                {
                    StatisticName = "Singleplayer Score Map Hospital",
                    StartPosition = 1,
                    MaxResultsCount = 10
                }, result => onLeaderboardGet(result), (error) => onLeaderboardGetError(error));
            }
            if (GameObject.Find("MapField"))
            {

                PlayFabClientAPI.GetLeaderboard(new GetLeaderboardRequest
                {
                    StatisticName = "Singleplayer Score Map Field",
                    StartPosition = 1,
                    MaxResultsCount = 10
                }, result => onLeaderboardGet(result), (error) => onLeaderboardGetError(error));
            }
        }
    }

    void onLeaderboardGet(GetLeaderboardResult result)
    {
        // Destroy is deferred to the end of the frame, so the children can be walked while they
        // are being removed. A later reply for another map replaces this list.
        foreach (Transform child in instantiatePlayerRowTransform.transform)
        {
            Destroy(child.gameObject);
        }

        foreach (PlayerLeaderboardEntry player in result.Leaderboard)
        {
            GameObject tempListing = Instantiate(playerRowPrefab,instantiatePlayerRowTransform);
            // The prefab needs at least three Text components. They are filled in hierarchy order
            // with position, display name and score.
            Text[] tempText = tempListing.GetComponentsInChildren<Text>();
            tempText[0].text = player.Position.ToString();
            tempText[1].text = player.DisplayName;
            tempText[2].text = player.StatValue.ToString();
        }
    }

    void onLeaderboardGetError(PlayFabError error)
    {
        Debug.LogError("leaderboard get error: " + error.GenerateErrorReport());
    }

    /// <summary>
    /// Example: with updateTime 5, time grows by deltaTime each frame. On the first frame past 5 it
    /// fetches and resets to 0, and that frame's delta is not added. With updateTime 0 the fetch
    /// runs every second frame. Menu scenes never poll.
    /// </summary>
    private void Update()
    {
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            if (!isThisSceneMenu)
            {
                if (time > updateTime)
                {
                    getLeaderboard();
                    time = 0;
                    return;
                }
                time += Time.deltaTime;
            }
        }
    }


}
