// Stand-in for Photon PUN 2: one local client against an in-process stand-in of the Photon server.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using ExitGames.Client.Photon;
using Photon.Realtime;
using UnityEngine;
using Debug = UnityEngine.Debug;

namespace Photon.Pun
{
    public enum RpcTarget { All, Others, MasterClient, AllBuffered, AllViaServer }

    [AttributeUsage(AttributeTargets.Method)]
    public class PunRPC : Attribute { }

    public struct PhotonMessageInfo { }

    public interface IPunObservable
    {
        void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info);
    }

    public class PhotonStream
    {
        readonly List<object> data;
        int readIndex;

        /// <summary>A stream for writing, or for reading what another stream wrote.</summary>
        public PhotonStream(bool write, object[] incomingData)
        {
            IsWriting = write;
            data = incomingData == null ? new List<object>() : new List<object>(incomingData);
        }

        public bool IsWriting { get; }
        public void SendNext(object obj) { data.Add(obj); }
        public object ReceiveNext() { return data[readIndex++]; }
        public object[] ToArray() { return data.ToArray(); }
    }

    public class MonoBehaviourPunCallbacks : MonoBehaviour, IInRoomCallbacks
    {
        public virtual void OnEnable() { PhotonNetwork.callbackTargets.Add(this); }
        public virtual void OnDisable() { PhotonNetwork.callbackTargets.Remove(this); }

        public virtual void OnConnectedToMaster() { }
        public virtual void OnJoinedRoom() { }
        public virtual void OnDisconnected(DisconnectCause cause) { }
        public virtual void OnMasterClientSwitched(Player newMasterClient) { }
    }

    public class PhotonView : MonoBehaviour
    {
        static readonly Dictionary<int, PhotonView> views = new Dictionary<int, PhotonView>();
        static int lastViewID;

        public int ViewID;
        public Player Owner;
        public List<Component> ObservedComponents = new List<Component>();

        // A view with no owner belongs to the room, which the master client controls.
        public bool IsMine
        {
            get { return Owner == null ? PhotonNetwork.IsMasterClient : Owner == PhotonNetwork.LocalPlayer; }
        }

        void Awake()
        {
            if (ViewID == 0) ViewID = ++lastViewID;
            views[ViewID] = this;
        }

        void OnDestroy()
        {
            if (views.TryGetValue(ViewID, out var v) && v == this) views.Remove(ViewID);
        }

        internal static int NewViewID() { return ++lastViewID; }

        // What a player that leaves owns goes from this client, as in a room that cleans up on leave.
        internal static void RemoveOwnedBy(Player owner)
        {
            // RoomOptions.CleanupCacheOnLeave is not consulted, so a leaving player's objects go
            // even in a room created with it set to false.
            foreach (var view in views.Values.Where(v => v && v.Owner == owner).ToList()) Destroy(view.gameObject);
        }

        internal static void Reset() { views.Clear(); lastViewID = 0; }

        public static PhotonView Find(int viewID) { return views.TryGetValue(viewID, out var v) && v ? v : null; }

        public void TransferOwnership(Player newOwner) { Owner = newOwner; }

        public void RPC(string methodName, RpcTarget target, params object[] parameters)
        {
            if (!PhotonNetwork.InRoom)
            {
                Debug.LogError("RPC method '" + methodName + "' not sent: the client is not in a room.");
                return;
            }
            // Methods are matched by name and argument count only, while PUN also checks the
            // argument types and logs an error when they do not fit.
            var found = gameObject.components.OfType<MonoBehaviour>().Select(b => (b, m: FindRpc(b.GetType(), methodName, parameters.Length)))
                .Where(x => x.m != null).ToList();
            if (found.Count == 0)
            {
                Debug.LogError("PhotonView with ID " + ViewID + " has no method \"" + methodName + "\" marked with the [PunRPC] attribute.");
                return;
            }
            // Others is sent to other clients only, and there are none here.
            if (target == RpcTarget.Others || (target == RpcTarget.MasterClient && !PhotonNetwork.IsMasterClient)) return;
            // AllBuffered is not buffered for players who join later, and AllViaServer runs here
            // at once, where PUN runs it only when the server sends it back.
            foreach (var (behaviour, method) in found)
            {
                try { method.Invoke(behaviour, parameters.Length == 0 ? null : parameters); }
                catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
            }
        }

        static MethodInfo FindRpc(Type type, string name, int argc)
        {
            for (var t = type; t != null; t = t.BaseType)
            {
                var m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.IsDefined(typeof(PunRPC)) && x.GetParameters().Length == argc);
                if (m != null) return m;
            }
            return null;
        }
    }

    public interface IPunPrefabPool { }

    /// <summary>The host fills ResourceCache with the prefabs, by name.</summary>
    public class DefaultPool : IPunPrefabPool
    {
        public readonly Dictionary<string, GameObject> ResourceCache = new Dictionary<string, GameObject>();
    }

    public class AppSettings
    {
        public string FixedRegion;
    }

    public class ServerSettings
    {
        public AppSettings AppSettings = new AppSettings();
    }

    public static class PhotonNetwork
    {
        internal static readonly List<MonoBehaviourPunCallbacks> callbackTargets = new List<MonoBehaviourPunCallbacks>();
        static readonly List<Action<MonoBehaviourPunCallbacks>> pending = new List<Action<MonoBehaviourPunCallbacks>>();
        static bool offline;
        static int lastActorNumber;

        public static ServerSettings PhotonServerSettings { get; private set; } = new ServerSettings();
        public static IPunPrefabPool PrefabPool { get; set; } = new DefaultPool();
        public static bool IsConnected { get; private set; }
        public static string CloudRegion { get; private set; }
        public static bool AutomaticallySyncScene { get; set; }
        public static Player LocalPlayer { get; private set; } = new Player();
        public static Room CurrentRoom { get; private set; }
        public static bool InRoom { get { return CurrentRoom != null; } }
        public static string NickName { get { return LocalPlayer.NickName; } set { LocalPlayer.NickName = value; } }
        public static bool IsMasterClient { get { return InRoom ? CurrentRoom.master == LocalPlayer : offline; } }

        static PhotonNetwork()
        {
            Engine.FrameStarted += Dispatch;
            Engine.Resetting += Reset;
        }

        // Callbacks reach the enabled callback targets on the next frame, as answers from a server would.
        static void Later(Action<MonoBehaviourPunCallbacks> callback) { pending.Add(callback); }

        static void Dispatch()
        {
            var now = pending.ToList();
            pending.Clear();
            foreach (var callback in now)
                foreach (var target in callbackTargets.ToList())
                {
                    if (!target || !target.enabled) continue;
                    try { callback(target); }
                    catch (Exception e) { Debug.LogException(e); }
                }
        }

        public static bool OfflineMode
        {
            get { return offline; }
            set
            {
                if (value == offline) return;
                offline = value;
                IsConnected = value;
                if (value) Later(t => t.OnConnectedToMaster());
            }
        }

        public static bool ConnectUsingSettings()
        {
            IsConnected = true;
            // PUN picks the best region when FixedRegion is empty; here CloudRegion just copies
            // FixedRegion, so it can be null or empty.
            CloudRegion = PhotonServerSettings.AppSettings.FixedRegion;
            Later(t => t.OnConnectedToMaster());
            return true;
        }

        public static void Disconnect() { Lose(DisconnectCause.DisconnectByClientLogic); }

        internal static void Lose(DisconnectCause cause)
        {
            if (InRoom) Vacate();
            offline = false;
            IsConnected = false;
            Later(t => t.OnDisconnected(cause));
        }

        static bool Ready(string operation)
        {
            if (!IsConnected) Debug.LogError(operation + " failed: the client is not connected.");
            else if (InRoom) Debug.LogError(operation + " failed: the client is already in a room.");
            return IsConnected && !InRoom;
        }

        public static bool CreateRoom(string roomName, RoomOptions roomOptions = null, TypedLobby typedLobby = null, string[] expectedUsers = null)
        {
            if (!Ready("CreateRoom")) return false;
            if (string.IsNullOrEmpty(roomName)) roomName = Guid.NewGuid().ToString();
            // In PUN a clash is reported later through OnCreateRoomFailed while the call returns
            // true; here the call returns false at once and no failure callback follows, and
            // success brings OnJoinedRoom without OnCreatedRoom.
            if (!offline && PhotonServer.rooms.ContainsKey(roomName))
            {
                Debug.LogWarning("CreateRoom failed: a room named '" + roomName + "' already exists.");
                return false;
            }
            var room = new Room { Name = roomName, MaxPlayers = roomOptions?.MaxPlayers ?? 0, offline = offline };
            if (!offline) PhotonServer.rooms[roomName] = room;
            Enter(room);
            return true;
        }

        public static bool JoinRoom(string roomName, string[] expectedUsers = null)
        {
            if (!Ready("JoinRoom")) return false;
            if (offline) return CreateRoom(roomName);
            // PUN reports this failure later through OnJoinRoomFailed; here only the false return
            // and the warning tell of it.
            if (!PhotonServer.rooms.TryGetValue(roomName ?? "", out var room) || !room.IsOpen || !room.HasSpace)
            {
                Debug.LogWarning("JoinRoom failed: no open room named '" + roomName + "' with space.");
                return false;
            }
            Enter(room);
            return true;
        }

        public static bool JoinRandomRoom(Hashtable expectedCustomRoomProperties, int expectedMaxPlayers, MatchmakingMode matchingType,
            TypedLobby typedLobby, string sqlLobbyFilter, string[] expectedUsers = null)
        {
            if (!Ready("JoinRandomRoom")) return false;
            if (offline) return CreateRoom(null);
            // The fullest matching room wins, while PUN's FillRoom fills the oldest room first; a
            // miss gives no OnJoinRandomFailed callback.
            var room = PhotonServer.rooms.Values.Where(r => r.IsOpen && r.IsVisible && r.HasSpace && (expectedMaxPlayers == 0 || r.MaxPlayers == expectedMaxPlayers))
                .OrderByDescending(r => r.PlayerCount).FirstOrDefault();
            if (room == null)
            {
                Debug.LogWarning("JoinRandomRoom failed: no open room matches.");
                return false;
            }
            Enter(room);
            return true;
        }

        static void Enter(Room room)
        {
            LocalPlayer.ActorNumber = ++lastActorNumber;
            room.players.Add(LocalPlayer);
            if (room.master == null) room.master = LocalPlayer;
            CurrentRoom = room;
            Later(t => t.OnJoinedRoom());
        }

        public static bool LeaveRoom(bool becomeInactive = true)
        {
            if (!InRoom)
            {
                Debug.LogWarning("LeaveRoom failed: the client is not in a room.");
                return false;
            }
            Vacate();
            // PUN calls OnLeftRoom before OnConnectedToMaster; this stub sends only
            // OnConnectedToMaster.
            Later(t => t.OnConnectedToMaster());
            return true;
        }

        static void Vacate()
        {
            var room = CurrentRoom;
            CurrentRoom = null;
            PhotonServer.Remove(room, LocalPlayer);
        }

        /// <summary>
        /// Only this client loads the scene; AutomaticallySyncScene is stored but nothing here
        /// reads it.
        /// </summary>
        public static void LoadLevel(string levelName) { UnityEngine.SceneManagement.SceneManager.LoadScene(levelName); }

        /// <summary>The measured round trip to the in-process server, in milliseconds.</summary>
        public static int GetPing()
        {
            var watch = Stopwatch.StartNew();
            PhotonServer.Echo();
            // Echo does no work, so the ping is close to zero rather than a network round trip.
            return (int)watch.ElapsedMilliseconds;
        }

        public static bool SetMasterClient(Player masterClientPlayer)
        {
            if (!IsMasterClient || !InRoom || !CurrentRoom.players.Contains(masterClientPlayer)) return false;
            // The master changes at once, before OnMasterClientSwitched arrives next frame, while
            // in PUN the change waits for the server's answer.
            PhotonServer.SwitchMaster(CurrentRoom, masterClientPlayer);
            return true;
        }

        internal static void MasterSwitched(Player newMaster) { Later(t => ((IInRoomCallbacks)t).OnMasterClientSwitched(newMaster)); }

        public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, byte group = 0, object[] data = null)
        {
            // Rotation, group and instantiation data are not used, unlike in PUN.
            return Spawn(prefabName, position, LocalPlayer);
        }

        public static GameObject InstantiateSceneObject(string prefabName, Vector3 position, Quaternion rotation, byte group = 0, object[] data = null)
        {
            if (InRoom && !IsMasterClient)
            {
                Debug.LogError("Failed to InstantiateSceneObject prefab: " + prefabName + ". Only the master client can do that.");
                return null;
            }
            return Spawn(prefabName, position, null);
        }

        internal static GameObject Spawn(string prefabName, Vector3 position, Player owner)
        {
            if (!InRoom)
            {
                Debug.LogError("Failed to Instantiate prefab: " + prefabName + ". Client should be in a room.");
                return null;
            }
            // Only prefabs already in ResourceCache are found, while PUN's DefaultPool also loads
            // them from Resources; a PrefabPool of another type fails this cast and throws
            // InvalidCastException.
            if (!((DefaultPool)PrefabPool).ResourceCache.TryGetValue(prefabName, out var prefab))
            {
                Debug.LogError("DefaultPool failed to load \"" + prefabName + "\".");
                return null;
            }
            return Engine.Instantiate(prefab, null, position, clone =>
            {
                foreach (var view in clone.GetComponentsInChildren<PhotonView>())
                {
                    view.ViewID = PhotonView.NewViewID();
                    view.Owner = owner;
                }
            });
        }

        public static void Destroy(GameObject targetGo)
        {
            var view = targetGo.GetComponent<PhotonView>();
            if (view == null)
            {
                Debug.LogError("Failed to 'network-remove' GameObject because it has no PhotonView: " + targetGo.name);
                return;
            }
            if (!view.IsMine && !IsMasterClient)
            {
                Debug.LogError("Failed to 'network-remove' GameObject. Client is neither owner nor master client of: " + targetGo.name);
                return;
            }
            UnityEngine.Object.Destroy(targetGo);
        }

        static void Reset()
        {
            pending.Clear();
            callbackTargets.Clear();
            offline = false;
            IsConnected = false;
            CloudRegion = null;
            AutomaticallySyncScene = false;
            CurrentRoom = null;
            LocalPlayer = new Player();
            PhotonServerSettings = new ServerSettings();
            PrefabPool = new DefaultPool();
            PhotonView.Reset();
            PhotonServer.rooms.Clear();
        }
    }

    /// <summary>
    /// The in-process stand-in of the Photon server. The host and the tests may seat another
    /// client's player in the current room, spawn its objects, take it out again and drop this client.
    /// </summary>
    public static class PhotonServer
    {
        internal static readonly Dictionary<string, Room> rooms = new Dictionary<string, Room>();
        static int lastRemoteActor = 1000;

        internal static void Echo() { }

        public static Player Seat(string nickName)
        {
            var room = PhotonNetwork.CurrentRoom;
            var player = new Player { NickName = nickName, ActorNumber = ++lastRemoteActor };
            room.players.Add(player);
            return player;
        }

        /// <summary>Another client's player of that name in the current room, or null.</summary>
        public static Player Seated(string nickName)
        {
            return PhotonNetwork.CurrentRoom?.players.FirstOrDefault(p => p != PhotonNetwork.LocalPlayer && p.NickName == nickName);
        }

        /// <summary>Instantiates a prefab as the player's own client would: the player owns its views.</summary>
        public static GameObject Spawn(Player player, string prefabName, Vector3 position)
        {
            return PhotonNetwork.Spawn(prefabName, position, player);
        }

        /// <summary>Drops this client, as a timeout does.</summary>
        public static void Drop() { PhotonNetwork.Lose(DisconnectCause.ServerTimeout); }

        public static void Unseat(Player player)
        {
            var room = rooms.Values.Concat(new[] { PhotonNetwork.CurrentRoom }).FirstOrDefault(r => r != null && r.players.Contains(player));
            if (room != null) Remove(room, player);
        }

        internal static void Remove(Room room, Player player)
        {
            room.players.Remove(player);
            if (room == PhotonNetwork.CurrentRoom) PhotonView.RemoveOwnedBy(player);
            if (room.players.Count == 0) { rooms.Remove(room.Name); return; }
            if (room.master == player) SwitchMaster(room, room.players[0]);
        }

        internal static void SwitchMaster(Room room, Player newMaster)
        {
            room.master = newMaster;
            if (room == PhotonNetwork.CurrentRoom) PhotonNetwork.MasterSwitched(newMaster);
        }
    }
}
