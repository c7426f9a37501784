// The scenes and prefabs that Unity would load, built in code: the game's components, wired with the references they read. Art is blank.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Pathfinding;
using Photon.Chat.UtilityScripts;
using Photon.Pun;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.Purchasing;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// One shared 1×1 texture backs every sprite that Blank makes.
    /// </summary>
    static readonly Texture2D blank = new Texture2D(1, 1);
    /// <summary>
    /// True only while BuildPrefabs runs. During that time Child makes children through
    /// Engine.NewPrefab instead of as scene objects, and the children that Wire adds follow the
    /// same rule.
    /// </summary>
    static bool buildingPrefab;
    /// <summary>
    /// Prefabs are keyed by name. The scene builders read prefabs by name, so BuildPrefabs must
    /// have filled this before any scene is built.
    /// </summary>
    public static readonly Dictionary<string, GameObject> Prefabs = new Dictionary<string, GameObject>();
    /// <summary>
    /// The order matches player0 to player6 in Spawn; the same array feeds RandomName.
    /// </summary>
    public static readonly string[] Characters = { "Jack", "Abel", "Petan", "Mayra", "Porty", "Kana", "Maverick" };

    /// <summary>Registers every scene that the game loads and puts the prefabs into PhotonNetwork.PrefabPool.</summary>
    public static void Register()
    {
        // Clearing first means that a second Register rebuilds every prefab from scratch.
        Prefabs.Clear();
        BuildPrefabs();
        // The cast throws InvalidCastException unless PhotonNetwork.PrefabPool is a DefaultPool.
        // Each prefab is cached under its name so that networked spawns by name can find it; the
        // indexer overwrites any earlier entry.
        var pool = (DefaultPool)PhotonNetwork.PrefabPool;
        foreach (var p in Prefabs) pool.ResourceCache[p.Key] = p.Value;

        // Each scene name maps to a builder that creates that scene's objects in code.
        Engine.RegisterScene("Home", Home);
        Engine.RegisterScene("Loading", () => { Add<ConnectToServer>("ConnectToServer"); Add<Offline>("Offline"); });
        Engine.RegisterScene("MultiplayerMenu", MultiplayerMenu);
        Engine.RegisterScene("Lobby", Lobby);
        // A null marker is what Map treats as the tutorial: no marker object, and a wave Spawner
        // is added.
        Engine.RegisterScene("Tutorial", () => Map(null));
        Engine.RegisterScene("Forest", () => Map("MapForest"));
        Engine.RegisterScene("Hospital", () => Map("MapHospital"));
        Engine.RegisterScene("Field", () => Map("MapField"));
        Engine.RegisterScene("MiniHorrorLoading", () => { Add<ConnectToServerMiniHorrorStory>("ConnectToServerMiniHorrorStory"); Add<Offline>("Offline"); });
        Engine.RegisterScene("MiniHorror", MiniHorror);
        Engine.RegisterScene("MiniHorrorMenu", () => Add<LeaveTheGameMiniHorrorStory>("LeaveTheGameMiniHorrorStory"));
    }

    static void Home()
    {
        // Wire fills menu and image with hidden children; both are then shown, so Home opens with
        // its menu visible.
        var manager = Wire(Add<GameManager>("GameManager"));
        manager.menu.SetActive(true);
        manager.image.SetActive(true);

        var settings = Add<SettingsMenu>("Settings");
        settings.audioMixer = new AudioMixer("volume");
        // The slider is made before Wire runs, so Wire finds the field set and leaves it alone.
        settings.slider = Child(settings.gameObject, "volume");
        settings.slider.AddComponent<Slider>();
        Wire(settings);

        Wire(Add<ChangeTheLanguageText>("Language"));
        var voice = Add<ChangeTheLanguageAudio>("Voice");
        // Each public string field receives a readable label: the prefix is stripped and a
        // language name added. For example, a field enTitle gets "English: Title" and latamTitle
        // gets "Español: Title". Any other prefix is taken as two letters and labelled Čeština.
        foreach (var f in typeof(ChangeTheLanguageAudio).GetFields().Where(f => f.FieldType == typeof(string)))
        {
            string language = f.Name.StartsWith("en") ? "English" : f.Name.StartsWith("latam") ? "Español" : "Čeština";
            f.SetValue(voice, language + ": " + f.Name.Substring(f.Name.StartsWith("latam") ? 5 : 2));
        }
        Wire(voice);
        Wire(Add<ChangeTheCharacter>("Shop"));
        var souls = new GameObject("Souls");
        souls.AddComponent<Text>();
        souls.AddComponent<SoulsBalance>();

        Add<AdsManager>("Ads");
        var store = Add<IAPManager>("Store");
        var button = Add<IAPButton>("RemoveAdsButton");
        button.productId = "com.velsario.lesthehorrorgame.removeads";
        // The button's purchase results go to the store's handlers.
        button.onPurchaseComplete.AddListener(store.OnPurchaseComplete);
        button.onPurchaseFailed.AddListener(store.OnPurchaseFailed);
        Wire(Add<PurchasedText>("Purchased"));
        Add<SocialLinks>("Social");
        Add<Singleplayer>("Mode");
        Add<FPSLock>("FPSLock");
        // Wire returns the component, so the purchases child it created can be shown right away.
        Wire(Add<AndroidOnly>("AndroidOnly")).purchases.SetActive(true);
        var windows = Wire(Add<WindowsOnly>("WindowsOnly"));
        windows.resolution.SetActive(true);
        windows.fullscreen.SetActive(true);
        Wire(Add<WindowsJenom>("WindowsJenom"));
        Wire(Add<WindowsOnlyButton>("WindowsOnlyButton"));
        Wire(Add<AudioPlay>("Dubbing"));
        var fps = new GameObject("FPS");
        // The FPS counter writes to a Text on its own object, refreshing every 1 unit as set
        // below.
        fps.AddComponent<FPS>().m_Text = fps.AddComponent<Text>();
        fps.GetComponent<FPS>().refresh = 1;
        var names = Add<RandomName>("RandomName");
        names.names = Characters;
        Wire(names);
        Add<EventSystemSpawner>("EventSystemSpawner");
        var title = new GameObject("Title");
        title.AddComponent<Text>().text = "Multiplayer";
        Wire(title.AddComponent<TextButtonTransition>());
        Add<IgnoreUiRaycastWhenInactive>("RaycastFilter");
        Splash();
    }

    /// <summary>
    /// The logo animates through three blank sprites, and the tip's timer is set to 3.
    /// </summary>
    static void Splash()
    {
        var logo = new GameObject("Logo");
        logo.AddComponent<Image>();
        logo.AddComponent<ImageAnimation>().sprites = new[] { Blank("Logo1"), Blank("Logo2"), Blank("Logo3") };
        Add<SetActuveFakseTimer>("Tip").timerDeleteMax = 3;
        Add<OnStartDelete>("Placeholder");
    }

    static void MultiplayerMenu()
    {
        Wire(Add<MainMenu>("MainMenu"));
        Add<LeaveTheGame>("LeaveTheGame");
        Wire(Add<Ping>("Ping"));
        // Two PhotonOffline objects are built: one is marked to hide when offline, the other to
        // show when offline.
        Add<PhotonOffline>("JoinPanel").hideOffline = true;
        Add<PhotonOffline>("OfflineBadge").showOffline = true;
    }

    static void Lobby()
    {
        var host = Wire(Add<Host>("Host"));
        // The host's start button and the three selectors are shown after Wire creates them
        // hidden.
        host.start.SetActive(true);
        host.enemySelector.SetActive(true);
        host.mapSelector.SetActive(true);
        host.gamemodeSelector.SetActive(true);
        Wire(Add<PlayersCount>("PlayersCount"));
        Spawn();
        Add<LeaveTheGame>("LeaveTheGame");
        Wire(Add<Ping>("Ping"));
    }

    static SpawnPlayers Spawn()
    {
        var spawn = Add<SpawnPlayers>("SpawnPlayers");
        // Each player slot takes the prefab of the character at the same index in Characters, with
        // Jack as the locked choice.
        spawn.player0 = Prefabs["Jack"]; spawn.player1 = Prefabs["Abel"]; spawn.player2 = Prefabs["Petan"]; spawn.player3 = Prefabs["Mayra"];
        spawn.player4 = Prefabs["Porty"]; spawn.player5 = Prefabs["Kana"]; spawn.player6 = Prefabs["Maverick"];
        spawn.lockedPlayer = Prefabs["Jack"];
        return Wire(spawn);
    }

    static NoteSystem Notes(int noteMax, GameObject campfire)
    {
        var notes = Add<NoteSystem>("NoteSystem");
        notes.gameObject.AddComponent<PhotonView>();
        notes.noteMax = noteMax;
        notes.campfire = campfire;
        // NoCampfire is true exactly when no campfire object is passed, as on the Hospital map.
        notes.NoCampfire = campfire == null;
        Wire(notes);
        // Must follow Wire, which creates the hidden retry child that the leaderboard is placed
        // under.
        Child(notes.retry, "Leaderboard").AddComponent<LeaderboardUI>();
        Wire(Add<GameStats>("GameStats"));
        return notes;
    }

    // A map: the player spawns at (0, 0) on a note point, the campfire (the Hospital's drop zone) is at (-3, 0),
    // the lighter at (3, 0) and the monster comes from (12, 0).
    static void Map(string marker)
    {
        // A null marker builds the tutorial, MapForest adds a Mapa, and MapField adds the golden
        // ray. MapHospital replaces the campfire with a drop zone that has no Animator or
        // Campfire.
        bool hospital = marker == "MapHospital";
        Spawn();
        var spawner = Add<NoteSpawn>("NoteSpawn");
        // Notes lying on the ground always use Paper; notes on walls may also use PaperNoReading.
        spawner.noteLezato = new[] { Prefabs["Paper"] };
        spawner.noteStena = new[] { Prefabs["Paper"], Prefabs["PaperNoReading"] };
        // The spawner's points become children named Point0, Point1 and so on; the first ground
        // point is the origin.
        spawner.spawnLezatoPosition = Points(spawner.gameObject, new Vector2(0, 0), new Vector2(-8, 6), new Vector2(8, 6), new Vector2(-8, -6));
        spawner.spawnStenaPosition = Points(spawner.gameObject, new Vector2(0, 9), new Vector2(-9, 0), new Vector2(9, -6), new Vector2(0, -9));
        spawner.lezatoAmount = 4;
        spawner.stenaAmount = 4;

        // Both the campfire and the drop zone carry the FireOff tag and a 2×2 trigger.
        var campfire = new GameObject(hospital ? "DropZone" : "Campfire") { tag = "FireOff" };
        campfire.transform.position = new Vector3(-3, 0, 0);
        var box = campfire.AddComponent<BoxCollider2D>();
        box.isTrigger = true;
        box.size = new Vector2(2, 2);
        if (!hospital)
        {
            campfire.AddComponent<Animator>();
            campfire.AddComponent<Campfire>();
        }
        // Eight notes are needed. On the Hospital map, NoHospital is false and no campfire is
        // passed.
        Notes(8, hospital ? null : campfire).NoHospital = !hospital;
        var lighter = new GameObject("Lighter") { tag = "Lighter" };
        lighter.transform.position = new Vector3(3, 0, 0);
        lighter.AddComponent<PhotonView>();
        lighter.AddComponent<BoxCollider2D>().isTrigger = true;

        var account = Add<AccountManager>("AccountManager");
        // Set reaches private fields by name before Wire runs, so Wire skips the prefab reference
        // set here. A misspelt name makes GetField return null and the call throw.
        Set(account, "isThisSceneMenu", false);
        Set(account, "updateTime", 5f);
        Set(account, "playerRowPrefab", Prefabs["PlayerRow"]);
        Wire(account);
        // The marker is a bare object whose only role is its name.
        if (marker != null) new GameObject(marker);

        var enemies = Add<EnemySpawner>("EnemySpawner");
        enemies.gameObject.AddComponent<PhotonView>();
        enemies.spawnPositions = Points(enemies.gameObject, new Vector2(12, 0));
        enemies.enemyCh = new[] { Prefabs["Monster"], Prefabs["Monster1"] };
        enemies.enemyPlayer = Prefabs["MonsterPlayer"];
        // All three bot slots share the one Bot prefab.
        enemies.bot0 = enemies.bot1 = enemies.bot2 = Prefabs["Bot"];
        Wire(enemies);

        if (marker == "MapForest")
        {
            var mapa = Add<Mapa>("Mapa");
            mapa.objekty = new[] { Prefabs["Tree"], Prefabs["Rock"] };
            // The ranges and count given to Mapa are x 15–25, y 10–20 and 3 objects.
            mapa.minX = 15; mapa.maxX = 25; mapa.minY = 10; mapa.maxY = 20; mapa.mnozstvi = 3;
        }
        if (marker == null)
        {
            var waves = Add<Spawner>("Spawner");
            waves.spawnPoints = Points(waves.gameObject, new Vector2(-12, 0));
            waves.enemy = Prefabs["Bot"];
            waves.startTimeBtwSpawns = 10;
        }
        if (marker == "MapField")
        {
            var ray = new GameObject("GoldenRay");
            var line = ray.AddComponent<LineRenderer>();
            // The ray is a vertical line at x = 6 from y = -2 to y = 2; its linePoints start as
            // two zero points.
            line.SetPosition(0, new Vector3(6, -2, 0));
            line.SetPosition(1, new Vector3(6, 2, 0));
            ray.AddComponent<EdgeCollider2D>().isTrigger = true;
            ray.AddComponent<GoldenRay>().linePoints = new List<Vector2> { Vector2.zero, Vector2.zero };
        }
        Wire(Add<BackToLobby>("BackToLobby"));
        Add<LeaveTheGame>("LeaveTheGame");
        Add<Masterclient>("Masterclient");
        Wire(Add<Ping>("Ping"));
    }

    static void MiniHorror()
    {
        var spawn = Spawn();
        // Characters are locked, only two notes are needed, and NoMonster is set.
        spawn.lockCharacters = true;
        Notes(2, null).NoMonster = true;
        var mirror = Add<Mirror>("Mirror");
        mirror.transform.position = new Vector3(1.5f, 0, 0);
        mirror.gameObject.AddComponent<PhotonView>();
        mirror.GetComponent<BoxCollider2D>().isTrigger = true;
        Wire(mirror);
        Wire(Add<AccountManager>("AccountManager"));
        Add<LeaveTheGameMiniHorrorStory>("LeaveTheGameMiniHorrorStory");
    }

    static void BuildPrefabs()
    {
        // Every Child call from here until the flag is cleared makes prefab children, not scene
        // objects.
        buildingPrefab = true;
        // Each pair gives the prefab name and its tag. The Lighter prefab here is separate from
        // the Lighter object that Map places in scenes.
        foreach (var item in new[] { ("Paper", "Note"), ("PaperNoReading", "NoteNoReeding"), ("Lighter", "Lighter") })
        {
            var paper = Prefab(item.Item1, item.Item2);
            paper.AddComponent<PhotonView>();
            paper.AddComponent<SpriteRenderer>();
            paper.AddComponent<BoxCollider2D>().isTrigger = true;
        }
        foreach (var name in new[] { "BloodEffect", "Blood" })
        {
            var blood = Prefab(name);
            blood.AddComponent<PhotonView>();
            // Blood effects carry a 10-second delete timer; corpses below use a local 60-second
            // timer.
            blood.AddComponent<DeleteForSeconds>().timerDeleteMax = 10;
        }
        foreach (var name in new[] { "DeadLeft", "DeadRight" })
        {
            var corpse = Prefab(name, "Dead");
            corpse.AddComponent<SpriteRenderer>();
            corpse.AddComponent<DeleteLocal>().timerDeleteMax = 60;
        }
        foreach (var name in new[] { "Tree", "Rock" })
        {
            Prefab(name).AddComponent<PhotonView>();
        }
        var row = Prefab("PlayerRow");
        // Each leaderboard row has three Text children: Position, Name and Score.
        foreach (var cell in new[] { "Position", "Name", "Score" }) Child(row, cell).AddComponent<Text>();

        var ghostRoot = Prefab("Ghost", "Ghost");
        var ghost = ghostRoot.AddComponent<Ghost>();
        var ghostView = ghostRoot.AddComponent<PhotonView>();
        // Listing the Ghost among the view's observed components lets the view stream it.
        ghostView.ObservedComponents.Add(ghost);
        // Not solid, so the ghost's collider is a trigger.
        Body(ghostRoot, false);
        ghost.moveSpeed = 4;
        Wire(ghost);
        Wire(ghostRoot.AddComponent<ghostStart>());

        foreach (var name in new[] { "Monster", "Monster1" })
        {
            var monster = Prefab(name, "Enemy").AddComponent<Enemy>();
            monster.gameObject.AddComponent<PhotonView>();
            monster.gameObject.AddComponent<SpriteRenderer>();
            monster.gameObject.AddComponent<Animator>();
            monster.gameObject.AddComponent<AIPath>().maxSpeed = 1;
            monster.gameObject.AddComponent<AIDestinationSetter>();
            monster.gameObject.AddComponent<BoxCollider2D>().isTrigger = true;
            // Sets speed1 to speed8 to 1.25, 1.5, …, 3.0.
            Speeds(monster, 1);
            monster.timerSoundMax = 5;
            Wire(monster).headLight.SetActive(true);
            // Only Monster1 gets a Face child with SwitchSide.
            if (name == "Monster1") Wire(Child(monster.gameObject, "Face").AddComponent<SwitchSide>());
        }

        var monsterPlayer = Prefab("MonsterPlayer", "Enemy").AddComponent<EnemyPlayer>();
        monsterPlayer.gameObject.AddComponent<Animator>();
        monsterPlayer.gameObject.AddComponent<Rigidbody2D>();
        monsterPlayer.gameObject.AddComponent<BoxCollider2D>().isTrigger = true;
        monsterPlayer.speed = 3;
        // Sets speed1 to speed8 to 3.25 up to 5.0.
        Speeds(monsterPlayer, 3);
        monsterPlayer.timerSoundMax = 5;
        Wire(monsterPlayer);

        var bot = Prefab("Bot").AddComponent<BotAI>();
        bot.gameObject.AddComponent<PhotonView>();
        bot.gameObject.AddComponent<Animator>();
        bot.gameObject.AddComponent<Rigidbody2D>();
        bot.gameObject.AddComponent<BoxCollider2D>().isTrigger = true;
        bot.gameObject.AddComponent<AIPath>().maxSpeed = 2;
        bot.gameObject.AddComponent<AIDestinationSetter>();
        bot.timerSoundMax = 5;
        // Wire creates the name child hidden; it is then shown.
        Wire(bot).name.SetActive(true);

        // Players are built last because Player reads the BloodEffect, Blood, Dead, Ghost, Paper
        // and Lighter prefabs made above.
        foreach (var name in Characters) Player(name);
        buildingPrefab = false;
    }

    static void Player(string name)
    {
        var root = Prefab(name, "Avatar");
        var player = root.AddComponent<PlayerController>();
        Body(root, true);
        root.AddComponent<Delete>();
        root.AddComponent<paperDestroy>();
        player.moveSpeed = 3;
        player.bloodEffect = Prefabs["BloodEffect"];
        player.blood = new[] { Prefabs["Blood"] };
        player.deadPlayerLeft = Prefabs["DeadLeft"];
        player.deadPlayerRight = Prefabs["DeadRight"];
        player.ghost = Prefabs["Ghost"];
        player.paperObject = Prefabs["Paper"];
        player.lighterObject = Prefabs["Lighter"];
        // Eight children, Note1 to Note8, start hidden.
        player.notes = Enumerable.Range(1, 8).Select(i => Child(root, "Note" + i)).ToArray();
        foreach (var note in player.notes) note.SetActive(false);
        var jumpscare = Child(root, "jumpscare");
        player.jumpscare = jumpscare;
        // The jumpscare child points at itself, Wire fills its other fields, and the child is
        // hidden only after that.
        jumpscare.AddComponent<Jumpscare>().jumpscare = jumpscare;
        Wire(jumpscare.GetComponent<Jumpscare>());
        jumpscare.SetActive(false);
        var camera = Child(root, "Camera");
        camera.AddComponent<Camera>();
        var follow = camera.AddComponent<CameraFollow>();
        // The camera follows the root of its own prefab at speed 5.
        Set(follow, "localPlayer", root);
        Set(follow, "speed", 5f);
        Wire(follow);
        Wire(player);
        Prefabs[name] = root;
    }

    static void Body(GameObject root, bool solid)
    {
        root.AddComponent<SpriteRenderer>();
        root.AddComponent<Animator>();
        root.AddComponent<Rigidbody2D>();
        // Solid bodies (players) get a blocking collider; the rest (the ghost) get a trigger.
        root.AddComponent<BoxCollider2D>().isTrigger = !solid;
    }

    static void Speeds(object monster, float start)
    {
        // Sets speed1 to speed8 by reflection to start + i × 0.25. A type lacking any of these
        // public fields makes GetField return null and the call throw.
        for (int i = 1; i <= 8; i++) monster.GetType().GetField("speed" + i).SetValue(monster, start + i * 0.25f);
    }

    static Transform[] Points(GameObject parent, params Vector2[] points)
    {
        // Each point is named Point plus its index and placed at its world position after
        // parenting.
        return points.Select((p, i) =>
        {
            var point = Child(parent, "Point" + i);
            point.transform.position = p;
            return point.transform;
        }).ToArray();
    }

    static GameObject Prefab(string name, string tag = "Untagged")
    {
        var prefab = Engine.NewPrefab(name);
        // The tag defaults to Untagged. A later prefab with the same name replaces the earlier
        // entry.
        prefab.tag = tag;
        Prefabs[name] = prefab;
        return prefab;
    }

    /// <summary>
    /// Makes a new root object carrying a single component.
    /// </summary>
    static T Add<T>(string name) where T : Component { return new GameObject(name).AddComponent<T>(); }

    static GameObject Child(GameObject parent, string name)
    {
        var child = buildingPrefab ? Engine.NewPrefab(name) : new GameObject(name);
        // Passing false keeps the child's local position at zero under its parent.
        child.transform.SetParent(parent.transform, false);
        return child;
    }

    static Sprite Blank(string name) { return new Sprite(name, blank); }

    static void Set(object target, string field, object value)
    {
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
    }

    /// <summary>
    /// Fills the unset references that a component reads, as a scene would: a child named after the field
    /// (GameObjects start hidden; sources get a silent clip), the object's own PhotonView, a blank sprite or a silent clip.
    /// </summary>
    static T Wire<T>(T component) where T : Component
    {
        // Walks from the component's own type up through its base types, stopping before
        // MonoBehaviour or MonoBehaviourPunCallbacks. DeclaredOnly makes each class contribute its
        // own fields, private ones included, exactly once.
        for (var type = component.GetType(); type != typeof(MonoBehaviour) && type != typeof(MonoBehaviourPunCallbacks); type = type.BaseType)
        {
            foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                // Skips private fields without SerializeField. Also skips fields that already hold
                // a Unity object that tests true, so references set before Wire are kept.
                if (!field.IsPublic && !field.IsDefined(typeof(SerializeField)) || field.GetValue(component) is UnityEngine.Object set && set) continue;
                var fieldType = field.FieldType;
                object value = null;
                if (fieldType == typeof(GameObject))
                {
                    var child = Child(component.gameObject, field.Name);
                    child.SetActive(false);
                    value = child;
                }
                else if (fieldType == typeof(PhotonView))
                {
                    // Looks for a PhotonView on the component's object, then on each parent in
                    // turn; if none is found the field is left as it was.
                    for (var t = component.transform; t != null && value == null; t = t.parent) value = t.GetComponent<PhotonView>();
                }
                else if (fieldType == typeof(Transform)) value = Child(component.gameObject, field.Name).transform;
                else if (typeof(Component).IsAssignableFrom(fieldType)) value = Child(component.gameObject, field.Name).AddComponent(fieldType);
                if (value is AudioSource source) source.clip = new AudioClip(field.Name);
                else if (fieldType == typeof(Sprite)) value = Blank(field.Name);
                else if (fieldType == typeof(AudioClip)) value = new AudioClip(field.Name);
                // Fields of other types (numbers, strings, arrays) are never touched.
                if (value != null) field.SetValue(component, value);
            }
        }
        return component;
    }
}
