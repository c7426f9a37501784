/*
 * Plays whole multiplayer rounds through the Game harness. Each test enters a room or scene,
 * drives it with input commands and timed waits, and then checks what the round produced: spawned
 * objects, UI texts, animator flags, PlayerPrefs values and PlayFab leaderboard rows. Other peers
 * are imitated by seating named players and spawning objects they own through Spawn, and Named
 * finds clones by their exact name. Several tests write a view's observed components into a
 * PhotonStream and replay the bytes into another view, which checks what a remote copy receives.
 * EndCount is attached to the note system so a test can count the GameEndRPC deliveries.
 */
using System.Linq;
using Pathfinding;
using Photon.Pun;
using PlayFab;
using PlayFab.ClientModels;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RoundTests : Game
{
    /// <summary>
    /// Instantiates a networked prefab at (x, 0, 0). When an owner name is given, its view is
    /// handed to the player that PhotonServer.Seat returns for that name, so the object acts as
    /// that peer's copy. With no owner it stays with the local client.
    /// </summary>
    static GameObject Spawn(string prefab, float x, string owner = null)
    {
        var go = PhotonNetwork.Instantiate(prefab, new Vector3(x, 0, 0), Quaternion.identity);
        if (owner != null) go.GetComponent<PhotonView>().TransferOwnership(PhotonServer.Seat(owner));
        return go;
    }

    /// <summary>
    /// Matches names exactly and searches through Transform, which every GameObject carries. Clones
    /// keep Unity's "(Clone)" suffix, so callers pass names such as "Tree(Clone)".
    /// </summary>
    static GameObject[] Named(string name) { return Object.FindObjectsOfType<Transform>().Select(t => t.gameObject).Where(g => g.name == name).ToArray(); }

    [Fact]
    public void TheChosenCharacterTheMonsterAndTheMapObjectsSpawn()
    {
        // A saved Player index of 3 selects the character whose clone is checked below.
        PlayerPrefs.SetInt("Player", 3);
        InRoom("Forest");
        var player = LocalPlayer();
        Assert.Equal("Mayra(Clone)", player.name);
        Assert.Equal(Vector3.zero, player.transform.position);
        var monster = Find<Enemy>();
        // A null owner marks the monster as a room object that belongs to no player.
        Assert.Null(monster.GetComponent<PhotonView>().Owner);
        // The monster starts beyond x = 11, well away from the player at the origin.
        Assert.True(monster.transform.position.x > 11);
        // Only the total is fixed at four, so trees and rocks may appear in any mix.
        Assert.Equal(4, Named("Tree(Clone)").Length + Named("Rock(Clone)").Length);
        NoErrors();
    }

    [Fact]
    public void AMasterPlayingTheMonsterGetsNoCharacterAndMapObjectsNeedAnEmptyRoom()
    {
        // An Enemy preference of 1 makes the local player play the monster instead of a character.
        PlayerPrefs.SetInt("Enemy", 1);
        // Seating Bob before the map opens means the room is no longer empty, so the map objects
        // must stay unspawned.
        PhotonNetwork.OfflineMode = true;
        PhotonNetwork.CreateRoom("test");
        PhotonServer.Seat("Bob");
        Open("Forest");
        Assert.Empty(Object.FindObjectsOfType<PlayerController>());
        // The player-controlled monster belongs to the local client and replaces the AI Enemy.
        Assert.True(Find<EnemyPlayer>().GetComponent<PhotonView>().IsMine);
        Assert.Null(Find<Enemy>());
        Assert.Empty(Named("Tree(Clone)").Concat(Named("Rock(Clone)")));
    }

    [Theory]
    [InlineData(RuntimePlatform.Android)]
    [InlineData(RuntimePlatform.WindowsPlayer)]
    public void KeysMoveAndTurnThePlayerOnPhonesAndDesktop(RuntimePlatform platform)
    {
        // The theory runs once per platform, so both the phone input path and the desktop input
        // path must respond to keys.
        InRoom("Forest", platform);
        var player = LocalPlayer();
        var look = player.GetComponent<SpriteRenderer>();
        // A short press of A turns the sprite left. One second of D then turns it back and leaves
        // x between 2.2 and 2.8, a window that absorbs the short leftward step.
        Run("key A 0.2");
        Assert.True(look.flipX);
        Run("key D 1");
        Assert.InRange(player.transform.position.x, 2.2f, 2.8f);
        Assert.False(look.flipX);
        // Once input stops, the animator reports Idle and the note icon shows its normal sprite.
        Assert.True(player.GetComponent<Animator>().GetBool("Idle"));
        Assert.Equal(player.noteNormal, player.note1.sprite);
    }

    [Fact]
    public void TheJoystickMovesThePlayerInTheWindowsEditor()
    {
        // In the editor, movement comes from the on-screen joystick. Dragging 3 to the right for
        // one second lands x between 2.5 and 3.5.
        InRoom("Forest", RuntimePlatform.WindowsEditor);
        var player = LocalPlayer();
        Run("drag 3 0");
        Wait(1);
        Assert.InRange(player.transform.position.x, 2.5f, 3.5f);
        Assert.False(player.GetComponent<SpriteRenderer>().flipX);
        Assert.True(player.joystickVisible.activeSelf);
        Assert.Equal(30, Application.targetFrameRate);
        // Releasing the joystick keeps the last facing rather than resetting it.
        Run("release");
        Wait(0.2f);
        Assert.False(player.GetComponent<SpriteRenderer>().flipX);
    }

    [Fact]
    public void RemoteCopiesLoseTheirBodyShowTheirOwnerAndTakeTheSentFacing()
    {
        SignIn("Alice");
        InRoom("Forest");
        var local = LocalPlayer();
        var remote = Spawn("Abel", 5, "Bob").GetComponent<PlayerController>();
        Wait(0.5f);
        // Within half a second, Bob's copy has dropped its Rigidbody2D and BoxCollider2D, so it
        // carries no physics body on this client.
        Assert.Null(remote.GetComponent<Rigidbody2D>());
        Assert.Null(remote.GetComponent<BoxCollider2D>());
        Assert.Equal("Bob", remote.nameDisplay.text);
        Assert.Equal("Alice", local.nameDisplay.text);
        // Only the local player carries a camera, and that camera sits at a z between -1 and -0.9.
        Assert.Empty(remote.GetComponentsInChildren<CameraFollow>());
        Assert.InRange(local.GetComponentsInChildren<CameraFollow>().Single().transform.position.z, -1f, -0.9f);
        local.GetComponent<SpriteRenderer>().flipX = true;
        // Reproduces Photon's sync path by serializing the local view's observed components into a
        // writing stream. The bytes are then read into the remote view's components, so the
        // flipped facing set above must arrive on the remote copy.
        var sent = new PhotonStream(true, null);
        foreach (IPunObservable o in local.GetComponent<PhotonView>().ObservedComponents) o.OnPhotonSerializeView(sent, new PhotonMessageInfo());
        var received = new PhotonStream(false, sent.ToArray());
        foreach (IPunObservable o in remote.GetComponent<PhotonView>().ObservedComponents) o.OnPhotonSerializeView(received, new PhotonMessageInfo());
        Assert.True(remote.GetComponent<SpriteRenderer>().flipX);
    }

    [Fact]
    public void APaperIsTakenRevealsANoteAndCountsAtTheFire()
    {
        InRoom("Forest");
        // The short wait gives the papers time to spawn before E picks up the one at the player's
        // spot.
        Wait(0.2f);
        var player = LocalPlayer();
        Run("key E");
        Assert.Equal(1, player.notes.Count(n => n.activeSelf));
        Assert.Equal("Paper", player.handText.text);
        // The taken paper leaves the origin, and one note plus "Paper" in hand show the pickup.
        Assert.DoesNotContain(Named("Paper(Clone)"), p => (Vector2)p.transform.position == Vector2.zero);
        var taken = Named("Paper(Clone)")[0];
        // Bob's copy sends TakePaperRPC to all with another paper's view ID, and that paper must
        // then be hidden on this client too.
        Spawn("Abel", 5, "Bob").GetComponent<PhotonView>().RPC("TakePaperRPC", RpcTarget.All, taken.GetComponent<PhotonView>().ViewID);
        Assert.False(taken.activeSelf);
        // One second to the left reaches the fire, where the prompt reads Use. Pressing E there
        // counts 1 of 8 and empties the hand.
        Run("key A 1");
        Assert.Equal("Use", player.takeTextText.text);
        Run("key E");
        Assert.Equal("1/8", Find<NoteSystem>().noteDisplay.text);
        Assert.Equal("Hand", player.handText.text);
        NoErrors();
    }

    [Fact]
    public void TheTouchButtonsTakeDropAndUseTheLighter()
    {
        InRoom("Forest");
        var player = LocalPlayer();
        // One second of D reaches the lighter. The PaperTake button puts it in hand and removes
        // the scene object.
        Run("key D 1");
        Run("click Jack(Clone) PaperTake");
        Assert.Equal("Lighter", player.handText.text);
        Assert.Null(Obj("Lighter"));
        Run("click Jack(Clone) PaperDrop");
        Assert.Equal("Hand", player.handText.text);
        // Dropping it places exactly one Lighter clone back into the scene.
        Assert.Single(Named("Lighter(Clone)"));
        // E takes the lighter again, and MaxNote completes the notes. Two seconds to the left then
        // reach the campfire, where PaperUse lights it: fire becomes 1 and retry appears.
        Run("key E");
        Run("click NoteSystem MaxNote");
        Run("key A 2");
        Run("click Jack(Clone) PaperUse");
        var notes = Find<NoteSystem>();
        Assert.Equal(1, notes.fire);
        Assert.True(notes.campfireLight.activeSelf);
        Assert.True(notes.campfire.GetComponent<Animator>().GetBool("On"));
        Assert.True(notes.retry.activeSelf && notes.retrybutton.activeSelf);
    }

    [Fact]
    public void TheMirrorShowsTheInteractIconAndBreaksOnce()
    {
        InRoom("MiniHorror");
        var player = LocalPlayer();
        // In MiniHorror, 0.4 seconds to the right brings the player near the mirror, which shows
        // the interact icon.
        Run("key D 0.4");
        Assert.True(player.InteractIcon.activeSelf);
        // Breaking the mirror removes its Mirror component, so it cannot be used again, and swaps
        // in the "broken" sprite.
        Run("key E");
        var mirror = Obj("Mirror");
        Assert.Null(mirror.GetComponent<Mirror>());
        Assert.Equal("broken", mirror.GetComponent<SpriteRenderer>().sprite.name);
        Assert.False(player.InteractIcon.activeSelf);
        // The next E picks up a note, and this map counts out of 2.
        Run("key E");
        Assert.Equal(1, Find<NoteSystem>().note);
        Assert.Equal("1/2", Find<NoteSystem>().noteDisplay.text);
    }

    [Fact]
    public void VoiceCommandsPlayTheLineInTheSavedVoiceLanguage()
    {
        // The saved CzechAudio language makes the voice lines play their Czech clips.
        PlayerPrefs.SetString("Language", "CzechAudio");
        InRoom("Forest");
        var player = LocalPlayer();
        Run("key Y");
        Assert.True(player.voiceCommandsCanvas.activeSelf);
        Run("key Alpha3");
        Assert.Equal(player.czech3, player.audio.clip);
        Assert.False(player.voiceCommandsCanvas.activeSelf);
        // After Z, Alpha8 neither opens the menu nor changes the clip, so czech3 stays loaded.
        Run("key Z");
        Run("key Alpha8");
        Assert.False(player.voiceCommandsCanvas.activeSelf);
        Assert.Equal(player.czech3, player.audio.clip);
        Run("click Jack(Clone) VCButton");
        Assert.True(player.voiceCommandsMobile.activeSelf);
        // Once the Language key is deleted, the mobile button falls back to the English clip.
        PlayerPrefs.DeleteKey("Language");
        Run("click Jack(Clone) VC7Button");
        Assert.Equal(player.english7, player.audio.clip);
        Assert.True(player.audio.isPlaying);
        Assert.False(player.voiceCommandsMobile.activeSelf);
    }

    [Fact]
    public void TheMonsterHurtsKillsAndTheDeadPlayerBecomesAGhost()
    {
        SignIn("Alice");
        InRoom("Forest");
        var player = LocalPlayer();
        var monster = Find<Enemy>();
        // E takes a paper before the attack, so the dead player can later drop it at the origin.
        Run("key E");
        // Placing the monster on the player leaves health at 1, spawns one blood splash and sets
        // Kill.
        monster.transform.position = Vector3.zero;
        Wait(0.1f);
        Assert.Equal(1, player.health);
        Assert.Single(Named("Blood(Clone)"));
        Assert.True(monster.GetComponent<Animator>().GetBool("Kill"));
        // Moving away and back again causes a separate second hit, and that hit is fatal.
        monster.transform.position = new Vector3(20, 0, 0);
        Wait(0.1f);
        monster.transform.position = Vector3.zero;
        Wait(0.1f);
        Assert.True(player.GetComponent<Animator>().GetBool("Dead"));
        Assert.True(player.jumpscare.activeSelf || player.jumpscare2.activeSelf);
        // The Dead button swaps the player for a DeadRight corpse, drops the held paper and spawns
        // a ghost named after the player.
        Run("click Jack(Clone) Dead");
        Assert.Empty(Object.FindObjectsOfType<PlayerController>());
        Assert.Single(Named("DeadRight(Clone)"));
        Assert.Contains(Named("Paper(Clone)"), p => (Vector2)p.transform.position == Vector2.zero);
        var ghost = Find<Ghost>();
        Assert.Equal("Alice", ghost.nameDisplay.text);
        Assert.True(ghost.GetComponent<ghostStart>().ghostPlayer.activeSelf && ghost.ghostLight.activeSelf);
        NoErrors();
    }

    [Theory]
    [InlineData(RuntimePlatform.Android)]
    [InlineData(RuntimePlatform.WindowsPlayer)]
    public void TheGhostMovesByKeys(RuntimePlatform platform)
    {
        InRoom("Forest", platform);
        var ghost = PhotonNetwork.Instantiate("Ghost", Vector3.zero, Quaternion.identity).GetComponent<Ghost>();
        // One second of W moves the ghost up to a y between 3.5 and 4.5.
        Run("key W 1");
        Assert.InRange(ghost.transform.position.y, 3.5f, 4.5f);
        // After the leftward key, the ghost's observed components write exactly one value, true.
        Run("key A");
        var sent = new PhotonStream(true, null);
        foreach (IPunObservable o in ghost.GetComponent<PhotonView>().ObservedComponents) o.OnPhotonSerializeView(sent, new PhotonMessageInfo());
        Assert.Equal(new object[] { true }, sent.ToArray());
    }

    [Fact]
    public void NotesSpreadOverDistinctPointsAndAllNotesAskForTheCampfire()
    {
        InRoom("Forest");
        Wait(0.2f);
        // Papers with and without reading together occupy eight distinct points, and each paper
        // view belongs to the local client.
        var papers = Named("Paper(Clone)").Concat(Named("PaperNoReading(Clone)")).Select(p => (Vector2)p.transform.position).ToList();
        Assert.Equal(8, papers.Distinct().Count());
        Assert.All(Object.FindObjectsOfType<PhotonView>().Where(v => v.name.StartsWith("Paper")), v => Assert.True(v.IsMine));
        var notes = Find<NoteSystem>();
        Assert.Equal("0/8", notes.noteDisplay.text);
        // TakeNote raises the display by one after a short wait.
        notes.TakeNote();
        Wait(0.1f);
        Assert.Equal("1/8", notes.noteDisplay.text);
        // MaxNote swaps the counter for the campfire prompt and tags the campfire "Fire". Retry
        // stays hidden until the fire is lit.
        Run("click NoteSystem MaxNote");
        Assert.Equal("Light the campfire", notes.noteDisplay.text);
        Assert.Equal("Fire", notes.campfire.tag);
        Assert.False(notes.retry.activeSelf);
        // EndCount sits on the note system's object, so it receives the same GameEndRPC. Lighting
        // the fire must deliver that RPC exactly once, kill the monster and switch off its head
        // light.
        var ends = notes.gameObject.AddComponent<EndCount>();
        notes.FireCampfire();
        Wait(0.1f);
        var monster = Find<Enemy>();
        Assert.True(notes.retry.activeSelf);
        Assert.Equal(1, ends.count);
        Assert.True(monster.GetComponent<Animator>().GetBool("Dead"));
        Assert.False(monster.headLight.activeSelf);
    }

    [Fact]
    public void TheRoundEndsWhenThePlayersAreGoneAndOthersWaitForTheHost()
    {
        InRoom("Forest");
        // Destroying the only player ends the round for the host, who gets the retry button. The
        // monster is untagged but does not play Dead.
        PhotonNetwork.Destroy(LocalPlayer().gameObject);
        Wait(0.2f);
        var notes = Find<NoteSystem>();
        Assert.True(notes.retry.activeSelf && notes.retrybutton.activeSelf && !notes.waitingforhost.activeSelf);
        Assert.Equal("Untagged", Find<Enemy>().tag);
        Assert.False(Find<Enemy>().GetComponent<Animator>().GetBool("Dead"));

        // Bob is seated before this client leaves and rejoins Crypt. This client then sees
        // "waiting for host" and no retry button when players end the game.
        PhotonNetwork.Disconnect();
        PhotonNetwork.ConnectUsingSettings();
        PhotonNetwork.CreateRoom("Crypt");
        PhotonServer.Seat("Bob");
        PhotonNetwork.LeaveRoom();
        PhotonNetwork.JoinRoom("Crypt");
        Open("MiniHorror");
        Find<NoteSystem>().GameEndByPlayers();
        Wait(0.1f);
        notes = Find<NoteSystem>();
        Assert.True(notes.retry.activeSelf && notes.waitingforhost.activeSelf && !notes.retrybutton.activeSelf);
    }

    [Fact]
    public void InTheHospitalAllNotesEndTheRound()
    {
        InRoom("Hospital");
        Wait(0.2f);
        // In the Hospital, the first paper counts 1/8. MaxNote alone then ends the round at 8/8,
        // with no campfire step.
        Run("key E");
        Run("key A 1");
        Run("key E");
        Assert.Equal("1/8", Find<NoteSystem>().noteDisplay.text);
        Run("click NoteSystem MaxNote");
        Wait(0.1f);
        Assert.Equal("8/8", Find<NoteSystem>().noteDisplay.text);
        Assert.True(Find<NoteSystem>().retry.activeSelf);
    }

    [Fact]
    public void CampfireRetagsAndLightsByItsEvents()
    {
        InRoom("Forest");
        // The campfire's Tag and Fire animation events retag it "Fire" and set its On flag.
        Run("click Campfire Tag");
        Run("click Campfire Fire");
        Assert.Equal("Fire", Obj("Campfire").tag);
        Assert.True(Obj("Campfire").GetComponent<Animator>().GetBool("On"));
    }

    [Fact]
    public void TheMonsterChasesTheNearestPlayerFasterWithEachNote()
    {
        InRoom("Forest");
        var monster = Find<Enemy>();
        // Bob's Abel at x = 8 is nearer to the monster than the local player at the origin, so it
        // becomes the target. The monster then faces left with a scale x of -2.
        var near = Spawn("Abel", 8, "Bob");
        Wait(0.1f);
        Assert.Equal(near.transform, monster.GetComponent<AIDestinationSetter>().target);
        Assert.Equal(-2f, monster.transform.localScale.x);
        // Before any notes, the monster covers about one unit per second, so the checked window is
        // 0.9 to 1.1.
        float x = monster.transform.position.x;
        Wait(1);
        Assert.InRange(x - monster.transform.position.x, 0.9f, 1.1f);
        // Three notes switch the pathfinder's maximum speed to speed3.
        for (int i = 0; i < 3; i++) Find<NoteSystem>().TakeNote();
        Wait(0.1f);
        Assert.Equal(monster.speed3, monster.GetComponent<AIPath>().maxSpeed);
        // At x = -3, the players lie to the monster's right, so the scale flips to +2.
        monster.transform.position = new Vector3(-3, 0, 0);
        Wait(0.1f);
        Assert.Equal(2f, monster.transform.localScale.x);
        // The KillAnimationEnd event clears the Kill flag.
        monster.SendMessage("KillAnimationEnd");
        Assert.False(monster.GetComponent<Animator>().GetBool("Kill"));

        // A monster owned by Bob still sets Kill when it touches the local player.
        var remote = Spawn("Monster", 20, "Bob");
        Wait(0.1f);
        remote.transform.position = LocalPlayer().transform.position;
        Wait(0.1f);
        Assert.True(remote.GetComponent<Animator>().GetBool("Kill"));
        NoErrors();
    }

    [Fact]
    public void TheSecondMonsterFacesTheNearestPlayer()
    {
        InRoom("Forest");
        // Monster1 spawns at x = 5. Its SwitchSide child faces the player at the origin with -1,
        // and moving the parent to x = -5 flips it to 1.
        var face = PhotonNetwork.InstantiateSceneObject("Monster1", new Vector3(5, 0, 0), Quaternion.identity).GetComponentsInChildren<SwitchSide>()[0];
        Wait(0.1f);
        Assert.Equal(-1f, face.transform.localScale.x);
        face.transform.parent.position = new Vector3(-5, 0, 0);
        Wait(0.1f);
        Assert.Equal(1f, face.transform.localScale.x);
    }

    [Theory]
    [InlineData(RuntimePlatform.Android)]
    [InlineData(RuntimePlatform.WindowsPlayer)]
    public void ThePlayerMonsterMovesTakesTheNoteSpeedAndEndsTheRoundWhenNoPlayerIsLeft(RuntimePlatform platform)
    {
        PlayerPrefs.SetInt("Enemy", 1);
        InRoom("Forest", platform);
        var monster = Find<EnemyPlayer>();
        // Entering the room consumes the Enemy preference, resetting it to 0.
        Assert.Equal(0, PlayerPrefs.GetInt("Enemy"));
        // Two notes set the speed to speed2. One second of A therefore moves the monster left by
        // about speed2, within ±0.5.
        for (int i = 0; i < 2; i++) Find<NoteSystem>().TakeNote();
        float x = monster.transform.position.x;
        Run("key A 1");
        Assert.Equal(monster.speed2, monster.speed);
        Assert.InRange(x - monster.transform.position.x, monster.speed2 - 0.5f, monster.speed2 + 0.5f);
        Assert.True(monster.GetComponent<SpriteRenderer>().flipX);
        Assert.False(Find<NoteSystem>().retry.activeSelf);
        // With no player characters present, the round stays open at first and has ended within
        // 3.5 seconds.
        Wait(3.5f);
        Assert.True(Find<NoteSystem>().retry.activeSelf);
    }

    [Fact]
    public void ThePlayerMonstersRoundEndsWhenTheLastPlayerLeaves()
    {
        PlayerPrefs.SetInt("Enemy", 1);
        InRoom("Forest");
        // While Bob is in the room, the round stays open past 4.5 seconds. His leaving ends it
        // within 0.1 seconds.
        Run("join Bob Abel 5 0");
        Wait(4.5f);
        Assert.False(Find<NoteSystem>().retry.activeSelf);
        Run("leave Bob");
        Wait(0.1f);
        Assert.True(Find<NoteSystem>().retry.activeSelf);
    }

    [Fact]
    public void BotsChaseUntilInRangeAndDieOnTheMonster()
    {
        InRoom("Forest");
        // A bot spawned at x = 6 stops near x = 2 within three seconds.
        var bot = Spawn("Bot", 6).GetComponent<BotAI>();
        Wait(3);
        Assert.InRange(bot.transform.position.x, 1.9f, 2.1f);
        Assert.Equal(bot.transform, bot.GetComponent<AIDestinationSetter>().target);
        // On contact with the monster, the bot is untagged, set Dead and has its name object
        // hidden.
        Find<Enemy>().transform.position = bot.transform.position;
        Wait(0.1f);
        Assert.Equal("Untagged", bot.tag);
        Assert.True(bot.GetComponent<Animator>().GetBool("Dead"));
        Assert.False(bot.name.activeSelf);

        // A bot owned by Bob dies the same way on this client.
        var remote = Spawn("Bot", -6, "Bob");
        Wait(0.1f);
        Find<Enemy>().transform.position = remote.transform.position;
        Wait(0.1f);
        Assert.True(remote.GetComponent<Animator>().GetBool("Dead"));
        NoErrors();
    }

    [Fact]
    public void ABotWithNoMonsterLeftEndsTheRound()
    {
        // In MiniHorror, a local bot with no monster to chase ends the round within 0.2 seconds.
        InRoom("MiniHorror");
        Spawn("Bot", 6);
        Wait(0.2f);
        Assert.True(Find<NoteSystem>().retry.activeSelf);
    }

    [Fact]
    public void TheSpawnerSendsBotsWhileTheRoomHoldsTwoPlayers()
    {
        // The Tutorial spawner sends no bot while only the local player is in the room. It sends
        // one once Bob is seated and a second within ten more seconds.
        InRoom("Tutorial");
        Wait(0.2f);
        Assert.Empty(Named("Bot(Clone)"));
        PhotonServer.Seat("Bob");
        Wait(0.2f);
        Assert.Single(Named("Bot(Clone)"));
        Wait(10);
        Assert.Equal(2, Named("Bot(Clone)").Length);
    }

    [Fact]
    public void RoundStatsScoreTheNotesAndTheEndPaysAndPostsTheScore()
    {
        PlayerPrefs.SetString("Name", "Alice");
        // Opening the menu first stores the name, and soul starts at 100 so the payout can be
        // checked against it.
        PlayerPrefs.SetInt("soul", 100);
        Open("MultiplayerMenu");
        InRoom("Forest");
        Wait(2);
        var stats = Find<GameStats>();
        Assert.Equal("Players: 1", stats.playersText.text);
        for (int i = 0; i < 3; i++) Find<NoteSystem>().TakeNote();
        Wait(0.1f);
        // The elapsed seconds come from the second word of "Time: N". After three notes the score
        // is 750 minus that time, for example 748 at two seconds.
        int time = int.Parse(stats.timeText.text.Split(' ')[1]);
        Assert.Equal("Score: " + (750 - time), stats.scoreText.text);
        Run("click NoteSystem MaxNote");
        // With all notes taken the score becomes (2000 - time) * 2, for example (2000 - 2) * 2 =
        // 3996.
        int score = (2000 - time) * 2;
        Assert.Equal("Score: " + score, stats.scoreText.text);
        Find<NoteSystem>().FireCampfire();
        Wait(0.1f);
        // Lighting the fire adds the score to soul: 100 + 3996 = 4096 in the example. The time
        // text stops advancing once the round ends.
        Assert.Equal(100 + score, PlayerPrefs.GetInt("soul"));
        Wait(1);
        Assert.Equal("Time: " + time, stats.timeText.text);
        var row = Find<AccountManager>().GetComponentsInChildren<Text>().Select(t => t.text).ToArray();
        // The leaderboard then lists a single row: rank 1, the name and the score.
        Assert.Equal(new[] { "1", "Alice", score.ToString() }, row);
    }

    [Fact]
    public void TheLeaderboardListsTheMapsTopEntriesAndRefreshes()
    {
        PlayFabClientAPI.LoginWithCustomID(new LoginWithCustomIDRequest { CustomId = "Bob", CreateAccount = true }, null, null);
        PlayFabClientAPI.UpdateUserTitleDisplayName(new UpdateUserTitleDisplayNameRequest { DisplayName = "Bob" }, null, null);
        // Bob's 900 is posted under a statistic that includes the map name, so only the Field
        // map's board shows it.
        PlayFabClientAPI.UpdatePlayerStatistics(new UpdatePlayerStatisticsRequest { Statistics = new System.Collections.Generic.List<StatisticUpdate> { new StatisticUpdate { StatisticName = "Singleplayer Score Map Field", Value = 900 } } }, null, null);
        SignIn("Alice");
        InRoom("Field");
        var account = Find<AccountManager>();
        // Alice's 500 ranks second under Bob.
        account.sendLeaderboard(500);
        account.getLeaderboard();
        Wait(0.1f);
        Assert.Equal(new[] { "1", "Bob", "900", "2", "Alice", "500" }, account.GetComponentsInChildren<Text>().Select(t => t.text));
        // After she sends 1000, the list refreshes by itself within 5.2 seconds, with no further
        // getLeaderboard call, and puts her first.
        account.sendLeaderboard(1000);
        Wait(5.2f);
        Assert.Equal(new[] { "1", "Alice", "1000", "2", "Bob", "900" }, account.GetComponentsInChildren<Text>().Select(t => t.text));
    }

    [Fact]
    public void WithoutNetworkOrOnlineTheLeaderboardIsLeftAlone()
    {
        SignIn("Alice");
        InRoom("Forest");
        // With no network reachability, nothing is posted or listed even after six seconds. The
        // log check uses the message's own spelling.
        Application.internetReachability = NetworkReachability.NotReachable;
        var account = Find<AccountManager>();
        account.sendLeaderboard(500);
        account.getLeaderboard();
        Wait(6);
        Assert.Empty(account.GetComponentsInChildren<Text>());
        Assert.DoesNotContain("Succesfull leaderboard update", Logs);
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        // With the network back but Photon disconnected, a send still posts nothing.
        PhotonNetwork.Disconnect();
        account.sendLeaderboard(500);
        Assert.DoesNotContain("Succesfull leaderboard update", Logs);
    }
}

/// <summary>Counts the GameEndRPC calls that reach the note system's view.</summary>
public class EndCount : MonoBehaviour
{
    public int count;
    /// <summary>
    /// Photon calls an RPC on each component of the view's object that has a method of that name,
    /// so this runs beside the note system's own handler.
    /// </summary>
    [PunRPC] void GameEndRPC() { count++; }
}
