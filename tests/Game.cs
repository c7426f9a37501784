using System;
using System.Collections.Generic;
using System.Linq;
using Photon.Pun;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts from a clean engine with the example's scenes and prefabs.</summary>
public abstract class Game : IDisposable
{
    protected readonly List<string> Logs = new List<string>();

    protected Game()
    {
        Engine.Reset();
        Scenes.Register();
        Application.logMessageReceived += Log;
    }

    public void Dispose() { Application.logMessageReceived -= Log; }

    void Log(string message, string stackTrace, LogType type) { Logs.Add(type == LogType.Log ? message : type + ": " + message); }

    protected static void Run(string command) { Program.Run(command); }
    protected static void Wait(float seconds) { Program.Frames(seconds); }
    protected static string Scene { get { return UnityEngine.SceneManagement.SceneManager.GetActiveScene().name; } }
    protected static GameObject Obj(string name) { return GameObject.Find(name); }
    protected static T Find<T>() where T : UnityEngine.Object { return UnityEngine.Object.FindObjectOfType<T>(); }
    protected static T Child<T>(Component owner, string name) where T : Component
    {
        return owner.GetComponentsInChildren<T>().First(c => c.name == name);
    }
    protected static bool Shown(Component owner, string name) { return Child<Transform>(owner, name).gameObject.activeInHierarchy; }

    /// <summary>Opens a scene and runs its first frame.</summary>
    protected static void Open(string scene, RuntimePlatform platform = RuntimePlatform.Android)
    {
        Application.platform = platform;
        Engine.Start(scene);
        Wait(Program.Frame);
    }

    /// <summary>Saves a name and opens the menu, whose start logs into PlayFab with it.</summary>
    protected static void SignIn(string name)
    {
        PlayerPrefs.SetString("Name", name);
        Open("MultiplayerMenu");
    }

    /// <summary>Enters an offline room as its master, as the menus do, then opens the scene.</summary>
    protected static void InRoom(string scene, RuntimePlatform platform = RuntimePlatform.Android)
    {
        PhotonNetwork.OfflineMode = true;
        PhotonNetwork.CreateRoom("test", new Photon.Realtime.RoomOptions { MaxPlayers = 10 });
        Open(scene, platform);
    }

    protected static PlayerController LocalPlayer()
    {
        return UnityEngine.Object.FindObjectsOfType<PlayerController>().First(p => p.GetComponent<PhotonView>().IsMine);
    }

    protected void NoErrors()
    {
        Assert.DoesNotContain(Logs, l => l.StartsWith("Error") || l.StartsWith("Exception"));
    }
}
