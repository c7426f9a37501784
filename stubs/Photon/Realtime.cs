// Stand-in for Photon Realtime's players, rooms and options, and ExitGames' Hashtable.
using System.Collections.Generic;

namespace Photon.Realtime
{
    public class Player
    {
        public string NickName { get; set; } = "";
        public int ActorNumber { get; internal set; }
    }

    public class Room
    {
        internal readonly List<Player> players = new List<Player>();
        internal Player master;
        internal bool offline;

        public string Name { get; internal set; }
        public int PlayerCount { get { return players.Count; } }
        public int MaxPlayers { get; internal set; }
        public bool IsOpen { get; set; } = true;
        public bool IsVisible { get; set; } = true;
        internal bool HasSpace { get { return MaxPlayers == 0 || players.Count < MaxPlayers; } }
    }

    public class RoomOptions
    {
        public int MaxPlayers;
        public bool CleanupCacheOnLeave = true;
    }

    public class TypedLobby
    {
        public static readonly TypedLobby Default = new TypedLobby();
    }

    public enum MatchmakingMode { FillRoom }

    public enum DisconnectCause { None, DisconnectByClientLogic, ServerTimeout }

    public interface IInRoomCallbacks
    {
        void OnMasterClientSwitched(Player newMasterClient);
    }
}

namespace ExitGames.Client.Photon
{
    /// <summary>
    /// ExitGames' Hashtable gives null for a missing key; this one keeps Dictionary's indexer,
    /// which throws KeyNotFoundException.
    /// </summary>
    public class Hashtable : Dictionary<object, object> { }
}
