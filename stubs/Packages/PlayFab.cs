// Stand-in for the PlayFab client API and its service: in-process, in memory, answered at once.
using System;
using System.Collections.Generic;
using System.Linq;
using PlayFab.ClientModels;

namespace PlayFab.ClientModels
{
    public class LoginWithCustomIDRequest
    {
        public string CustomId;
        public bool? CreateAccount;
    }

    public class LoginResult { }

    public class UpdateUserTitleDisplayNameRequest
    {
        public string DisplayName;
    }

    public class UpdateUserTitleDisplayNameResult
    {
        public string DisplayName;
    }

    public class StatisticUpdate
    {
        public string StatisticName;
        public int Value;
    }

    public class UpdatePlayerStatisticsRequest
    {
        public List<StatisticUpdate> Statistics;
    }

    public class UpdatePlayerStatisticsResult { }

    public class GetLeaderboardRequest
    {
        public string StatisticName;
        public int StartPosition;
        public int? MaxResultsCount;
    }

    public class PlayerLeaderboardEntry
    {
        public int Position;
        public string DisplayName;
        public int StatValue;
    }

    public class GetLeaderboardResult
    {
        public List<PlayerLeaderboardEntry> Leaderboard;
    }
}

namespace PlayFab
{
    public class PlayFabError
    {
        public string ErrorMessage;
        public string GenerateErrorReport() { return ErrorMessage; }
    }

    public static class PlayFabClientAPI
    {
        class Account
        {
            public string DisplayName;
            public readonly Dictionary<string, int> Statistics = new Dictionary<string, int>();
        }

        static readonly Dictionary<string, Account> accounts = new Dictionary<string, Account>();
        static Account current;

        static PlayFabClientAPI() { UnityEngine.Engine.Resetting += () => { accounts.Clear(); current = null; }; }

        static bool LoggedIn(Action<PlayFabError> errorCallback)
        {
            if (current == null) errorCallback?.Invoke(new PlayFabError { ErrorMessage = "Must be logged in to call this method" });
            return current != null;
        }

        public static void LoginWithCustomID(LoginWithCustomIDRequest request, Action<LoginResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            if (string.IsNullOrEmpty(request.CustomId))
            {
                errorCallback?.Invoke(new PlayFabError { ErrorMessage = "Invalid input parameters: CustomId is required" });
                return;
            }
            if (!accounts.TryGetValue(request.CustomId, out var account))
            {
                if (request.CreateAccount != true)
                {
                    errorCallback?.Invoke(new PlayFabError { ErrorMessage = "User not found: no account for CustomId " + request.CustomId });
                    return;
                }
                account = accounts[request.CustomId] = new Account();
            }
            current = account;
            resultCallback?.Invoke(new LoginResult());
        }

        public static void UpdateUserTitleDisplayName(UpdateUserTitleDisplayNameRequest request, Action<UpdateUserTitleDisplayNameResult> resultCallback,
            Action<PlayFabError> errorCallback)
        {
            if (!LoggedIn(errorCallback)) return;
            string name = request.DisplayName ?? "";
            if (name.Length < 3 || name.Length > 25)
            {
                errorCallback?.Invoke(new PlayFabError { ErrorMessage = "Invalid input parameters: DisplayName must be 3 to 25 characters" });
                return;
            }
            // Any name of 3 to 25 characters is accepted, even one that another account already
            // uses. PlayFab itself refuses a display name that is taken in the title.
            current.DisplayName = name;
            resultCallback?.Invoke(new UpdateUserTitleDisplayNameResult { DisplayName = name });
        }

        public static void UpdatePlayerStatistics(UpdatePlayerStatisticsRequest request, Action<UpdatePlayerStatisticsResult> resultCallback,
            Action<PlayFabError> errorCallback)
        {
            if (!LoggedIn(errorCallback)) return;
            // Each value replaces the stored one. PlayFab instead applies the statistic's
            // configured aggregation, such as keeping the maximum.
            foreach (var update in request.Statistics) current.Statistics[update.StatisticName] = update.Value;
            resultCallback?.Invoke(new UpdatePlayerStatisticsResult());
        }

        // Positions count from 1: StartPosition 1 is the top.
        public static void GetLeaderboard(GetLeaderboardRequest request, Action<GetLeaderboardResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            if (!LoggedIn(errorCallback)) return;
            // Here Position and StartPosition count from 1. PlayFab numbers both from 0.
            var entries = accounts.Values.Where(a => a.Statistics.ContainsKey(request.StatisticName))
                .OrderByDescending(a => a.Statistics[request.StatisticName])
                .Select((a, i) => new PlayerLeaderboardEntry { Position = i + 1, DisplayName = a.DisplayName, StatValue = a.Statistics[request.StatisticName] })
                .Where(e => e.Position >= request.StartPosition)
                .Take(request.MaxResultsCount ?? 100).ToList();
            resultCallback?.Invoke(new GetLeaderboardResult { Leaderboard = entries });
        }
    }
}
