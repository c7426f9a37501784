/*
 * Drives the multiplayer flow: offline or online play, a name that logs into PlayFab, creating and
 * joining Photon rooms, the lobby host's choices, leaving, dropped connections and master
 * switches. Several tests set network state through PhotonNetwork before Open, so the scene starts
 * already connected or in a room. PhotonServer.Seat puts a second named player into the current
 * room and Unseat takes it out.
 */
using System.Linq;
using Photon.Pun;
using Photon.Realtime;
using PlayFab;
using PlayFab.ClientModels;
using UnityEngine;
using Xunit;

public class RoomTests : Game
{
    [Fact]
    public void SingleplayerGoesOfflineAndHidesOnlineOnlyObjects()
    {
        Open("Home");
        Run("click Mode SingleplayerMode");
        // SingleplayerMode saves Offline as 1, and PlayMultiplayer then enters offline mode and
        // reaches the multiplayer menu within 0.2 s.
        Assert.Equal(1, PlayerPrefs.GetInt("Offline"));
        Run("click GameManager PlayMultiplayer");
        Wait(0.2f);
        Assert.Equal("MultiplayerMenu", Scene);
        Assert.True(PhotonNetwork.OfflineMode);
        // Obj uses GameObject.Find, which in Unity finds only active objects, so a null here means
        // the panel is absent or inactive.
        Assert.Null(Obj("JoinPanel"));
        Assert.NotNull(Obj("OfflineBadge"));
    }

    [Fact]
    public void MultiplayerConnectsOnlineAndHidesOfflineOnlyObjects()
    {
        Open("Home");
        Run("click Mode SingleplayerMode");
        // Switching to single and back shows that MultiplayerMode writes 0 over the saved 1.
        Run("click Mode MultiplayerMode");
        Assert.Equal(0, PlayerPrefs.GetInt("Offline"));
        Run("click GameManager PlayMultiplayer");
        Wait(0.2f);
        Assert.True(PhotonNetwork.IsConnected && !PhotonNetwork.OfflineMode);
        Assert.NotNull(Obj("JoinPanel"));
        Assert.Null(Obj("OfflineBadge"));
    }

    [Fact]
    public void ChangedNameIsSavedAndLogsIntoItsAccount()
    {
        Open("MultiplayerMenu");
        var menu = Find<MainMenu>();
        Assert.True(menu.nameInputGameObject.activeSelf);
        Run("type nameInput Alice");
        Run("click MainMenu ChangeName");
        Assert.Equal("Alice", PlayerPrefs.GetString("Name"));
        Assert.Equal("Alice", PhotonNetwork.NickName);
        Assert.Contains("The player's display name is now: Alice", Logs);
        // Reopening with a saved name logs in with it, fills the name label and shows the
        // saved-name view in place of the input.
        Open("MultiplayerMenu");
        Assert.Contains("login succes", Logs);
        menu = Find<MainMenu>();
        Assert.Equal("Alice", menu.name.text);
        Assert.True(menu.nameInputSaved.activeSelf && !menu.nameInputGameObject.activeSelf);
        Run("click MainMenu SwitchName");
        Assert.True(menu.nameInputGameObject.activeSelf && menu.nameInput.isFocused);

        // Another device that types the same name gets an account of its own.
        void Post(int value) { PlayFabClientAPI.UpdatePlayerStatistics(new UpdatePlayerStatisticsRequest { Statistics = new System.Collections.Generic.List<StatisticUpdate> { new StatisticUpdate { StatisticName = "Score", Value = value } } }, null, null); }
        Post(500);
        // DeleteAll clears the saved name along with everything else, so the next open starts
        // without an account.
        PlayerPrefs.DeleteAll();
        Open("MultiplayerMenu");
        Run("type nameInput Alice");
        Run("click MainMenu ChangeName");
        Post(100);
        int[] scores = null;
        // The assertion right after relies on the result callback having run before GetLeaderboard
        // returns; two entries, 500 and 100, show that the same name kept two accounts.
        PlayFabClientAPI.GetLeaderboard(new GetLeaderboardRequest { StatisticName = "Score", StartPosition = 1 }, r => scores = r.Leaderboard.Select(e => e.StatValue).ToArray(), null);
        Assert.Equal(new[] { 500, 100 }, scores);
    }

    [Theory]
    [InlineData("Al")]
    [InlineData("Abcdefghijklmnopqrstuvwxyz")]
    public void NameOutsideThreeToTwentyFiveCharactersShowsTheError(string name)
    {
        // Al has 2 characters and the alphabet 26, one past each end of the allowed 3 to 25, so
        // the error shows and no name is saved.
        Open("MultiplayerMenu");
        Run("type nameInput " + name);
        Run("click MainMenu ChangeName");
        Assert.True(Find<MainMenu>().nameError.activeSelf);
        Assert.False(PlayerPrefs.HasKey("Name"));
    }

    [Fact]
    public void CreatedRoomLoadsTheLobbyAndOthersJoinIt()
    {
        PlayerPrefs.SetString("Name", "Alice");
        PhotonNetwork.ConnectUsingSettings();
        Open("MultiplayerMenu");
        Run("type createInput Crypt");
        Run("click MainMenu CreateRoom");
        Wait(0.1f);
        Assert.Equal("Lobby", Scene);
        Assert.Equal(10, PhotonNetwork.CurrentRoom.MaxPlayers);
        var bob = PhotonServer.Seat("Bob");
        Run("click LeaveTheGame LeaveRoom");
        Wait(0.1f);
        // Once this player leaves, the seated player is alone in Crypt, so a random join lands
        // there: the count is 2 and the master role stays with the one who stayed.
        Run("click MainMenu JoinRandomRoom");
        Wait(0.1f);
        Assert.Equal("Lobby", Scene);
        Assert.Equal(2, PhotonNetwork.CurrentRoom.PlayerCount);
        Assert.False(PhotonNetwork.IsMasterClient);
        Run("click LeaveTheGame LeaveRoom");
        Wait(0.1f);
        Run("type joinInput Crypt");
        Run("click MainMenu JoinRoom");
        Wait(0.1f);
        Assert.Equal("Crypt", PhotonNetwork.CurrentRoom.Name);
        Assert.Equal("Lobby", Scene);
    }

    [Fact]
    public void RoomActionsFailWithoutANameOrARoom()
    {
        PhotonNetwork.ConnectUsingSettings();
        Open("MultiplayerMenu");
        // With no saved name, CreateRoom shows the name error and stays out of any room.
        Run("click MainMenu CreateRoom");
        Assert.True(Find<MainMenu>().nameError.activeSelf);
        Assert.False(PhotonNetwork.InRoom);
        PlayerPrefs.SetString("Name", "Alice");
        Run("type joinInput Nowhere");
        Run("click MainMenu JoinRoom");
        Run("click MainMenu JoinRandomRoom");
        Wait(0.1f);
        // With a name saved, joining a room that does not exist and a random join with no room
        // open each log one warning starting with Join.
        Assert.Equal(2, Logs.Count(l => l.StartsWith("Warning: Join")));
        Assert.Equal("MultiplayerMenu", Scene);
    }

    [Fact]
    public void LobbyHostChoosesMonsterMapAndModeThenStartsTheMap()
    {
        InRoom("Lobby");
        var host = Find<Host>();
        var other = PhotonNetwork.Instantiate("Kana", Vector3.zero, Quaternion.identity);
        other.GetComponent<PhotonView>().TransferOwnership(PhotonServer.Seat("Bob"));
        // After a Kana object is handed to the seated player, the label reads 2 of the room's 10.
        Wait(0.1f);
        Assert.Equal("2/10", Find<PlayersCount>().text.text);
        // Three steps of picker 1 reach Field at MapSlide 3; one step each of pickers 0 and 2 sets
        // Enemy and gamemodeSlide to 1.
        for (int i = 0; i < 3; i++) Run("click Host Right1");
        Run("click Host Right0");
        Run("click Host Right2");
        Assert.Equal("Map: Field", host.mapText.text);
        Assert.Equal("Play as Monster", host.enemyText.text);
        Assert.Equal("Mini Stories", host.gamemodeText.text);
        Assert.Equal(new[] { 3, 1, 1 }, new[] { PlayerPrefs.GetInt("MapSlide"), PlayerPrefs.GetInt("Enemy"), PlayerPrefs.GetInt("gamemodeSlide") });
        Run("click PlayersCount Hide");
        Assert.Equal("Room name: test", Find<PlayersCount>().roomName.text);
        // ChangeScene closes and hides the room and starts the fade; the scene is still Lobby 0.5
        // s later and Field after 1.1 s.
        Run("click Host ChangeScene");
        Assert.False(PhotonNetwork.CurrentRoom.IsOpen || PhotonNetwork.CurrentRoom.IsVisible);
        Assert.True(host.fadeAnimation.GetBool("FadeOut"));
        Wait(0.5f);
        Assert.Equal("Lobby", Scene);
        Wait(0.6f);
        Assert.Equal("Field", Scene);
    }

    [Fact]
    public void LobbyRulesForOnePlayerOthersAndAMasterSwitch()
    {
        PhotonNetwork.ConnectUsingSettings();
        PhotonNetwork.CreateRoom("Crypt");
        var bob = PhotonServer.Seat("Bob");
        // Leaving and rejoining leaves the seated player as master, so this player sees the lobby
        // as a guest.
        PhotonNetwork.LeaveRoom();
        PhotonNetwork.JoinRoom("Crypt");
        Open("Lobby");
        var host = Find<Host>();
        // One step left from the first map wraps to Field, and one step left on picker 0 gives AI
        // Monster.
        Run("click Host Left1");
        Run("click Host Left0");
        Assert.Equal("Map: Field", host.mapText.text);
        Assert.Equal("AI Monster", host.enemyText.text);
        Assert.False(host.start.activeSelf);
        Assert.True(host.waitForHost.activeSelf);
        // A guest's ChangeScene neither loads a map nor closes the room, even after 1.2 s.
        Run("click Host ChangeScene");
        Wait(1.2f);
        Assert.Equal("Lobby", Scene);
        Assert.True(PhotonNetwork.CurrentRoom.IsOpen);
        // When the seated master leaves, this player is out of the room within 0.1 s.
        PhotonServer.Unseat(bob);
        Wait(0.1f);
        Assert.False(PhotonNetwork.InRoom);
    }

    [Fact]
    public void LeavingReturnsToTheMenus()
    {
        PlayerPrefs.SetInt("Offline", 1);
        Open("Loading");
        Wait(0.1f);
        PhotonNetwork.CreateRoom("test");
        Wait(0.1f);
        Open("Forest");
        Run("click LeaveTheGame LeaveRoom");
        Assert.Equal("MultiplayerMenu", Scene);
        Assert.False(PhotonNetwork.InRoom);
        Run("click LeaveTheGame LeaveToMenu");
        Wait(0.1f);
        Assert.Equal("Home", Scene);
        Assert.False(PhotonNetwork.IsConnected);
        // Leaving on purpose disconnects without saving the Disconnected flag, unlike the dropped
        // connection in the next test.
        Assert.False(PlayerPrefs.HasKey("Disconnected"));
    }

    [Fact]
    public void AnUnexpectedDisconnectFlagsItsReason()
    {
        Open("Loading");
        Wait(0.1f);
        // drop cuts the connection unasked; within 0.1 s the game is back at Home with the saved
        // reason shown.
        Run("drop");
        Wait(0.1f);
        Assert.Equal("Home", Scene);
        Assert.Equal("Disconnected from the server for the reason: ServerTimeout", Find<GameManager>().reason.text);
    }

    [Fact]
    public void MasterSwitchInAMapLeavesAndBackToLobbyReopensTheRoom()
    {
        InRoom("Forest");
        PhotonNetwork.CurrentRoom.IsOpen = false;
        // BackToLobby reopens a closed room and makes it visible before the Lobby loads 1.1 s
        // later.
        Run("click BackToLobby BackToLobbyButton");
        Assert.True(PhotonNetwork.CurrentRoom.IsOpen && PhotonNetwork.CurrentRoom.IsVisible);
        Wait(1.1f);
        Assert.Equal("Lobby", Scene);
        Open("Forest");
        // When the master role passes to the seated player during a map, this player leaves the
        // room and returns to the multiplayer menu.
        PhotonNetwork.SetMasterClient(PhotonServer.Seat("Bob"));
        Wait(0.1f);
        Assert.Equal("MultiplayerMenu", Scene);
        Assert.False(PhotonNetwork.InRoom);
    }

    [Fact]
    public void MiniHorrorStoryMakesAOnePlayerRoomAndLeavesToItsMenu()
    {
        PlayerPrefs.SetInt("Offline", 1);
        Open("Home");
        Run("click GameManager MiniHorrorPlay");
        Wait(0.2f);
        Assert.Equal("MiniHorror", Scene);
        // A story room takes one player, and the local player is spawned as a clone of Jack.
        Assert.Equal(1, PhotonNetwork.CurrentRoom.MaxPlayers);
        Assert.Equal("Jack(Clone)", LocalPlayer().name);
        Run("click LeaveTheGameMiniHorrorStory LeaveRoom");
        Assert.Equal("MiniHorrorMenu", Scene);
        Run("click LeaveTheGameMiniHorrorStory LeaveToMenu");
        Wait(0.1f);
        Assert.Equal("Home", Scene);

        // Online, a story still played by another player does not stop the next one.
        PlayerPrefs.SetInt("Offline", 0);
        Run("click GameManager MiniHorrorPlay");
        Wait(0.2f);
        PhotonServer.Seat("Bob");
        Run("click LeaveTheGameMiniHorrorStory LeaveToMenu");
        Wait(0.1f);
        Run("click GameManager MiniHorrorPlay");
        Wait(0.2f);
        Assert.Equal("MiniHorror", Scene);
    }

    [Fact]
    public void PingLabelShowsTheRoundTrip()
    {
        Open("MultiplayerMenu");
        // The label is Ping: followed by digits only, with no unit.
        Assert.Matches("^Ping: [0-9]+$", Find<Ping>().PlayerPing.text);
    }
}
