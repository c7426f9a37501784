// The start: plays the Unity player's part. It loads Home, runs frames at 30 a second of game time and takes typed commands.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using Photon.Pun;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// One frame of game time. Each Engine.Step advances by this much, so waiting one second runs
    /// 30 steps.
    /// </summary>
    public const float Frame = 1f / 30;
    /// <summary>
    /// Set by the quit command or by Application.quitting. The read loop and Frames both check it,
    /// so a quit raised during a long wait skips the steps still to come.
    /// </summary>
    static bool quit;

    public static void Main(string[] args)
    {
        // The first argument must name a RuntimePlatform member exactly. A bad name throws here,
        // before the command loop and its catch, so the program ends.
        Application.platform = args.Length > 0 ? Enum.Parse<RuntimePlatform>(args[0]) : RuntimePlatform.Android;
        // Preferences are kept in game.prefs under the working directory.
        PlayerPrefs.UseFile(Path.Combine(Directory.GetCurrentDirectory(), "game.prefs"));
        Application.quitting += () => quit = true;
        Scenes.Register();
        Engine.Start("Home");
        Console.WriteLine("Platform " + Application.platform + ", scene Home. Commands: click, type, key, drag, release, wait, show, join, leave, drop, quit.");
        Frames(Frame);
        string line;
        while (!quit && (line = Console.ReadLine()) != null)
        {
            if (line.Trim().Length == 0) continue;
            Console.WriteLine("> " + line);
            // Only three kinds of exception become a bad command. A missing word gives
            // IndexOutOfRangeException and an unparsable number gives FormatException. An unknown
            // enum name, or a refusal from join, leave or drop, gives ArgumentException. Any other
            // exception ends the program.
            try { Run(line); }
            catch (Exception e) when (e is IndexOutOfRangeException || e is ArgumentException || e is FormatException)
            {
                Console.WriteLine("bad command: " + line);
            }
        }
    }

    public static void Frames(float seconds)
    {
        // Rounds the time to whole frames and runs at least one. For example, 0.5 seconds gives 15
        // steps, while 0.01 gives round(0.3) = 0 and so 1 step. A negative time also runs 1 step.
        for (int i = 0; i < Math.Max(1, (int)Math.Round(seconds / Frame)) && !quit; i++) Engine.Step(Frame);
    }

    /// <summary>Runs one typed command.</summary>
    public static void Run(string line)
    {
        // The line is split into at most four words, so the fourth keeps the rest of the line with
        // its spaces. For example, click A B x y sends message B to object A with the argument "x
        // y", which Argument leaves as a string.
        var words = line.Trim().Split(' ', 4, StringSplitOptions.RemoveEmptyEntries);
        switch (words[0])
        {
            case "click":
                var target = Find(words[1]);
                // Find has already reported the missing object, so the command ends without
                // running a frame.
                if (target == null) return;
                if (words.Length > 3) target.SendMessage(words[2], Argument(words[3]));
                else target.SendMessage(words[2]);
                Frames(Frame);
                break;
            case "type":
                var field = Find(words[1])?.GetComponent<InputField>();
                if (field == null) return;
                // Splits again into three parts, so the text is everything after the second space,
                // spaces included. A bare type NAME has no third part and throws
                // IndexOutOfRangeException.
                field.text = line.Trim().Split(' ', 3)[2];
                Frames(Frame);
                break;
            case "key":
                // The key is held for the given seconds (one frame by default) and then released.
                // One more frame runs so the game sees the release.
                var key = Enum.Parse<KeyCode>(words[1]);
                Input.Press(key);
                Frames(words.Length > 2 ? float.Parse(words[2], CultureInfo.InvariantCulture) : Frame);
                Input.Release(key);
                Frames(Frame);
                break;
            case "drag":
            case "release":
                var joystick = UnityEngine.Object.FindObjectsOfType<Joystick>().FirstOrDefault();
                if (joystick == null) { Console.WriteLine("no joystick in this scene"); return; }
                var pointer = new PointerEventData(null);
                // Release ignores any further words and clears the joystick's input.
                if (words[0] == "release") joystick.OnPointerUp(pointer);
                else
                {
                    // The pointer lands at the joystick's own position plus the typed offset, so
                    // drag 1 0 gives a full push to the right. Press and drag are sent in that
                    // order.
                    pointer.position = (Vector2)joystick.transform.position
                        + new Vector2(float.Parse(words[1], CultureInfo.InvariantCulture), float.Parse(words[2], CultureInfo.InvariantCulture));
                    joystick.OnPointerDown(pointer);
                    joystick.OnDrag(pointer);
                }
                Frames(Frame);
                break;
            case "wait":
                Frames(float.Parse(words[1], CultureInfo.InvariantCulture));
                break;
            case "join":
                // The other client's part: its player takes a seat, and its client spawns what it owns.
                if (!PhotonNetwork.InRoom) throw new ArgumentException("not in a room");
                // Splits the whole line again, without the four-word limit, because a spawn needs
                // five words. For example, join Bob Jack 2 -1 seats Bob and spawns the Jack prefab
                // at (2, -1).
                var spawn = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
                if (spawn.Length != 2 && spawn.Length != 5) throw new ArgumentException("join NAME [PREFAB X Y]");
                var at = spawn.Length == 5 ? new Vector3(float.Parse(spawn[3], CultureInfo.InvariantCulture), float.Parse(spawn[4], CultureInfo.InvariantCulture), 0) : Vector3.zero;
                // A player already seated under that name is reused, so a second join only spawns.
                var other = PhotonServer.Seated(words[1]) ?? PhotonServer.Seat(words[1]);
                if (spawn.Length == 5) PhotonServer.Spawn(other, spawn[2], at);
                Frames(Frame);
                break;
            case "leave":
                // An unknown name throws ArgumentException, which is reported as a bad command.
                PhotonServer.Unseat(PhotonServer.Seated(words[1]) ?? throw new ArgumentException("no such player"));
                Frames(Frame);
                break;
            case "drop":
                // Offline mode counts as not connected, so drop is refused there too.
                if (!PhotonNetwork.IsConnected || PhotonNetwork.OfflineMode) throw new ArgumentException("not connected to the server");
                PhotonServer.Drop();
                Frames(Frame);
                break;
            case "show":
                Console.WriteLine(Show());
                break;
            case "quit":
                quit = true;
                break;
            default:
                Console.WriteLine("unknown command: " + words[0]);
                break;
        }
    }

    static GameObject Find(string name)
    {
        var found = GameObject.Find(name);
        if (found == null) Console.WriteLine("no active object named " + name);
        return found;
    }

    static object Argument(string word)
    {
        // Tries int, then float, then bool, and otherwise keeps the text. For example, 3 gives int
        // 3, 3.5 gives float 3.5 and True gives true. Int is tried first because 3 would also
        // parse as a float.
        if (int.TryParse(word, NumberStyles.Integer, CultureInfo.InvariantCulture, out int i)) return i;
        if (float.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out float f)) return f;
        if (bool.TryParse(word, out bool b)) return b;
        return word;
    }

    /// <summary>The scene's name, every active Text, the active panels and the networked objects with their positions.</summary>
    public static string Show()
    {
        var active = UnityEngine.Object.FindObjectsOfType<Transform>().Select(t => t.gameObject).ToList();
        var lines = new[] { "scene: " + UnityEngine.SceneManagement.SceneManager.GetActiveScene().name }
            .Concat(UnityEngine.Object.FindObjectsOfType<Text>().Where(t => t.text != "").Select(t => "  " + t.name + ": " + t.text))
            .Append("  panels: " + string.Join(", ", active.Where(Panel).Select(g => g.name)))
            .Append("  objects: " + string.Join(", ", UnityEngine.Object.FindObjectsOfType<Photon.Pun.PhotonView>().Where(v => v.transform.parent == null)
                .Select(v => v.name + " " + (Vector2)v.transform.position)));
        return string.Join(Environment.NewLine, lines);
    }

    // A panel: a child object that holds nothing but its transform and children.
    static bool Panel(GameObject g)
    {
        // Children whose names start with Point are excluded because Scenes.Points creates spawn
        // points that also hold nothing but a transform.
        return g.transform.parent != null && g.GetComponent<Behaviour>() == null && g.GetComponent<Collider2D>() == null && !g.name.StartsWith("Point");
    }
}
