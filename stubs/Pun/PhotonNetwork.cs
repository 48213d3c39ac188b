// Stand-in for the Photon Unity Networking plug-in's PhotonNetwork (the engine's room networking): a client of
// the room service stand-in (RoomService) at PhotonServerSettings' address. What the service sends is handled
// in the frame loop, on the engine's main thread, by a PhotonHandler object, and the plug-in's callbacks
// (OnJoinedLobby, OnJoinedRoom, OnPhotonPlayerConnected, ...) are called by name on the MonoBehaviours. After
// connecting, and after leaving a room, the client joins the default lobby.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using ExitGames.Client.Photon;
using UnityEngine;
using Hashtable = ExitGames.Client.Photon.Hashtable;

/// <summary>Where the room service listens: this machine.</summary>
public static class PhotonServerSettings
{
    /// <summary>
    /// Photon Unity Networking takes its server from the PhotonServerSettings asset (a cloud region
    /// or a self-hosted address). This stub connects only to these static fields, which point at
    /// this machine and port 5056 unless code sets them.
    /// </summary>
    public static string ServerAddress = "127.0.0.1";
    public static int ServerPort = 5056;
}

public static class PhotonNetwork
{
    internal const int MAX_VIEW_IDS = 1000;
    static readonly List<PunClient> s_clients = new List<PunClient>();
    static PhotonHandler s_handler;

    /// <summary>
    /// Not in the real API, for tests only: the client PhotonNetwork acts for. A test that plays two
    /// clients in one process gives each its own PunClient (with the root objects it owns) and sets this
    /// before acting for it; callbacks and RPCs run with their own client set.
    /// </summary>
    public static PunClient Client = new PunClient();

    /// <summary>Seconds the connection outlives the app in the background; nothing here goes to the background.</summary>
    public static float BackgroundTimeout = 60f;

    public static bool connected { get { return Client.Connected; } }

    public static bool connectedAndReady { get { return Client.Connected && !Client.Busy; } }

    public static bool inRoom { get { return Client.Room != null; } }

    public static bool isMasterClient { get { return inRoom && Client.Room.MasterId == Client.Player.ID; } }

    public static PhotonPlayer player { get { return Client.Player; } }

    public static PhotonPlayer[] playerList { get { return inRoom ? Client.Room.Players.ToArray() : new PhotonPlayer[0]; } }

    public static Room room { get { return Client.Room; } }

    public static bool ConnectUsingSettings(string gameVersion)
    {
        if (!s_handler)
        {
            var go = new GameObject("PhotonMono");
            s_handler = go.AddComponent<PhotonHandler>();
            UnityEngine.Object.DontDestroyOnLoad(go);
        }
        if (!s_clients.Contains(Client)) s_clients.Add(Client);
        return Client.Connect(gameVersion);
    }

    public static void Disconnect() { Client.Disconnect(); }

    /// <summary>The rooms of the lobby the client is in, with the properties they list for the lobby.</summary>
    public static RoomInfo[] GetRoomList() { return Client.Rooms; }

    /// <summary>A null lobby is the one the client is in.</summary>
    public static bool CreateRoom(string roomName, RoomOptions roomOptions, TypedLobby typedLobby)
    {
        roomOptions = roomOptions ?? new RoomOptions();
        return Client.Send(RoomCodes.CreateRoom, new Dictionary<byte, object>
        {
            { RoomCodes.Name, roomName },
            { RoomCodes.MaxPlayers, roomOptions.MaxPlayers },
            { RoomCodes.Props, PunClient.Encode(roomOptions.CustomRoomProperties ?? new Hashtable()) },
            { RoomCodes.LobbyProps, roomOptions.CustomRoomPropertiesForLobby ?? new string[0] },
            { RoomCodes.Lobby, typedLobby == null ? null : typedLobby.Name },
            { RoomCodes.LobbyType, typedLobby == null ? (byte)0 : typedLobby.Type },
        });
    }

    public static bool JoinRoom(string roomName)
    {
        return Client.Send(RoomCodes.JoinRoom, new Dictionary<byte, object> { { RoomCodes.Name, roomName } });
    }

    /// <summary>Joins an open room of the lobby that has the expected properties (and, in a SQL lobby, passes the filter).</summary>
    public static bool JoinRandomRoom(Hashtable expectedCustomRoomProperties, byte expectedMaxPlayers, Enum matchingType, TypedLobby typedLobby, string sqlLobbyFilter, string[] expectedUsers = null)
    {
        // The matching type and expected users are never sent, so a random join here cannot use
        // them. Photon Unity Networking passes both with the operation, so they shape which room
        // is chosen and whose slots are reserved.
        return Client.Send(RoomCodes.JoinRandom, new Dictionary<byte, object>
        {
            { RoomCodes.Props, PunClient.Encode(expectedCustomRoomProperties ?? new Hashtable()) },
            { RoomCodes.MaxPlayers, expectedMaxPlayers },
            { RoomCodes.Lobby, typedLobby == null ? null : typedLobby.Name },
            { RoomCodes.LobbyType, typedLobby == null ? (byte)0 : typedLobby.Type },
            { RoomCodes.Filter, sqlLobbyFilter },
        });
    }

    public static bool LeaveRoom()
    {
        if (!inRoom) return false;
        return Client.Send(RoomCodes.Leave, new Dictionary<byte, object>());
    }

    /// <summary>A view id owned by the local player: its ID times 1000 plus a count.</summary>
    public static int AllocateViewID() { return Client.Player.ID * MAX_VIEW_IDS + ++Client.LastViewId; }

    /// <summary>A view id owned by the room; only the master client allocates them.</summary>
    public static int AllocateSceneViewID()
    {
        if (!isMasterClient)
        {
            Debug.LogError("Only the master client can allocate a scene view id.");
            return -1;
        }
        // Photon Unity Networking searches for an unused id in the range, reuses freed ids, and
        // reports an error when the range is full. This stub, in AllocateViewID and here, only
        // counts up with no limit: player 2's thousandth view id is 2 * 1000 + 1000 = 3000, which
        // lies in player 3's range.
        return ++Client.LastSceneViewId;
    }

    internal static void Service()
    {
        PunClient current = Client;
        foreach (PunClient c in s_clients.ToArray())
        {
            Client = c;
            try { c.Service(); }
            finally { Client = current; }
        }
    }
}

sealed class PhotonHandler : UnityEngine.MonoBehaviour
{
    void Update() { PhotonNetwork.Service(); }
}

/// <summary>One client's connection and what it knows of the lobby and its room.</summary>
public sealed class PunClient : IPhotonPeerListener
{
    /// <summary>The root objects whose scripts this client calls back and whose views it holds; empty: all.</summary>
    public readonly List<GameObject> Objects = new List<GameObject>();

    internal PhotonPlayer Player = new PhotonPlayer(true, -1, "");
    internal Room Room;
    internal RoomInfo[] Rooms = new RoomInfo[0];
    internal bool Connected, Busy;
    internal int LastViewId, LastSceneViewId;
    PhotonPeer m_peer;
    string m_version;
    readonly List<Action> m_later = new List<Action>();

    internal bool Connect(string version)
    {
        if (m_peer != null)
        {
            Debug.LogWarning("ConnectUsingSettings: already connected.");
            return false;
        }
        m_version = version;
        m_peer = new PhotonPeer(this, ConnectionProtocol.Tcp);
        Busy = true;
        if (m_peer.Connect(PhotonServerSettings.ServerAddress + ":" + PhotonServerSettings.ServerPort, "Rooms")) return true;
        m_peer = null;
        Busy = false;
        m_later.Add(() => Callback("OnFailedToConnectToPhoton", DisconnectCause.ExceptionOnConnect));
        return false;
    }

    internal void Disconnect()
    {
        if (m_peer == null) return;
        m_peer.Disconnect();
        Clear();
        m_later.Add(() => Callback("OnDisconnectedFromPhoton"));
    }

    void Clear()
    {
        m_peer = null;
        Connected = Busy = false;
        Room = null;
        Rooms = new RoomInfo[0];
        Player.ID = -1;
    }

    internal void Service()
    {
        Action[] later = m_later.ToArray();
        m_later.Clear();
        foreach (Action a in later) a();
        if (m_peer != null) m_peer.Service();
    }

    internal bool Send(byte code, Dictionary<byte, object> parameters)
    {
        if (!Connected || (Busy && code != RoomCodes.Rpc && code != RoomCodes.SetProps))
        {
            Debug.LogError("Operation " + code + " not sent: the client is not connected and ready.");
            return false;
        }
        if (code != RoomCodes.Rpc && code != RoomCodes.SetProps) Busy = true;
        if (code == RoomCodes.CreateRoom || code == RoomCodes.JoinRoom || code == RoomCodes.JoinRandom)
        {
            parameters[RoomCodes.Nick] = Player.NickName;
            parameters[RoomCodes.PlayerProps] = Encode(Player.CustomProperties);
        }
        return m_peer.OpCustom(code, parameters, true, 0, false);
    }

    internal void SendProperties(int actor, Hashtable properties, object open, object visible)
    {
        if (Room == null) return;
        Send(RoomCodes.SetProps, new Dictionary<byte, object>
        {
            { RoomCodes.Actor, actor }, { RoomCodes.Props, Encode(properties) }, { RoomCodes.Open, open }, { RoomCodes.Visible, visible },
        });
    }

    internal void SendRpc(PhotonView view, string method, PhotonTargets target, object[] args)
    {
        if (Room == null)
        {
            Debug.LogError("RPC " + method + " not sent: not in a room.");
            return;
        }
        bool master = PhotonNetwork.isMasterClient;
        if (target == PhotonTargets.All || target == PhotonTargets.AllBuffered || (target == PhotonTargets.MasterClient && master))
        {
            Execute(new[] { view }, view.viewID, method, args);
        }
        if (target == PhotonTargets.MasterClient && master) return;
        Send(RoomCodes.Rpc, new Dictionary<byte, object>
        {
            { RoomCodes.View, view.viewID }, { RoomCodes.Method, method }, { RoomCodes.Args, Encode(args) }, { RoomCodes.Target, (byte)target },
        });
    }

    // The service carries plain values: players go as their ID, enums as numbers, vectors and lists as arrays.
    internal static object Encode(object value)
    {
        // Photon Unity Networking's serializer also carries Vector3 and Quaternion. This stub
        // converts only Vector2, so other Unity structs pass on unchanged.
        if (value is Hashtable)
        {
            var plain = new Hashtable();
            foreach (var pair in (Hashtable)value) plain[Encode(pair.Key)] = Encode(pair.Value);
            return plain;
        }
        if (value is PhotonPlayer) return ((PhotonPlayer)value).ID;
        if (value is Enum) return Convert.ToInt32(value);
        if (value is Vector2) return new object[] { ((Vector2)value).x, ((Vector2)value).y };
        if (value is IList && !(value is byte[])) return ((IList)value).Cast<object>().Select(Encode).ToArray();
        return value;
    }

    object Decode(object value, Type type)
    {
        if (value == null || type.IsInstanceOfType(value)) return value;
        if (type == typeof(PhotonPlayer)) return Room == null ? null : Room.Players.FirstOrDefault(p => p.ID == (int)value);
        if (type.IsEnum) return Enum.ToObject(type, value);
        object[] items = value as object[];
        if (type == typeof(Vector2)) return new Vector2(Convert.ToSingle(items[0]), Convert.ToSingle(items[1]));
        if (type.IsArray)
        {
            Array array = Array.CreateInstance(type.GetElementType(), items.Length);
            for (int i = 0; i < items.Length; i++) array.SetValue(Decode(items[i], type.GetElementType()), i);
            return array;
        }
        if (typeof(IList).IsAssignableFrom(type) && type.IsGenericType)
        {
            var list = (IList)Activator.CreateInstance(type);
            foreach (object item in items) list.Add(Decode(item, type.GetGenericArguments()[0]));
            return list;
        }
        return Convert.ChangeType(value, type);
    }

    bool Owns(Component c)
    {
        return Objects.Count == 0 || Objects.Contains(c.transform.root.gameObject);
    }

    internal IEnumerable<PhotonView> Views()
    {
        return UnityEngine.Object.FindObjectsOfType<PhotonView>().Where(Owns);
    }

    /// <summary>Calls the plug-in's callback on every script of this client that has it, with the argument if it takes one.</summary>
    internal void Callback(string name, object arg = null)
    {
        foreach (UnityEngine.MonoBehaviour mb in UnityEngine.Object.FindObjectsOfType<UnityEngine.MonoBehaviour>().Where(Owns))
        {
            for (Type t = mb.GetType(); t != null && t != typeof(UnityEngine.MonoBehaviour); t = t.BaseType)
            {
                MethodInfo m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
                if (m == null) continue;
                Invoke(mb, m, m.GetParameters().Length == 0 ? null : new[] { arg });
                break;
            }
        }
    }

    static void Invoke(UnityEngine.MonoBehaviour mb, MethodInfo m, object[] args)
    {
        try
        {
            object result = m.Invoke(mb, args);
            if (result is IEnumerator) mb.StartCoroutine((IEnumerator)result);
        }
        catch (TargetInvocationException e)
        {
            Debug.LogException(e.InnerException);
        }
    }

    /// <summary>Calls the [PunRPC] methods of that name on the objects of the views.</summary>
    void Execute(IEnumerable<PhotonView> views, int viewID, string method, object[] args)
    {
        bool found = false;
        foreach (PhotonView view in views.ToArray())
        {
            found = true;
            foreach (UnityEngine.MonoBehaviour mb in view.gameObject.m_components.OfType<UnityEngine.MonoBehaviour>().ToArray())
            {
                for (Type t = mb.GetType(); t != null && t != typeof(UnityEngine.MonoBehaviour); t = t.BaseType)
                {
                    foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (m.Name != method || !m.IsDefined(typeof(PunRPC), true)) continue;
                        ParameterInfo[] ps = m.GetParameters();
                        // Photon Unity Networking fills a trailing PhotonMessageInfo parameter
                        // with the sender and timestamp. This stub does not, so such a method runs
                        // only if that parameter has a default value, and then it receives that
                        // default.
                        if (args.Length > ps.Length || ps.Skip(args.Length).Any(p => !p.HasDefaultValue)) continue;
                        Invoke(mb, m, ps.Select((p, i) => i < args.Length ? Decode(args[i], p.ParameterType) : p.DefaultValue).ToArray());
                    }
                }
            }
        }
        if (!found) Debug.LogWarning("RPC " + method + " for view " + viewID + ", which this client lacks.");
    }

    void EnterRoom(Dictionary<byte, object> p)
    {
        Player.ID = (int)p[RoomCodes.Actor];
        Room = new Room((string)p[RoomCodes.Name], (Hashtable)p[RoomCodes.Props]);
        Room.MasterId = (int)p[RoomCodes.Master];
        Room.SetFlags(p[RoomCodes.Open], p[RoomCodes.Visible]);
        foreach (object[] entry in (object[])p[RoomCodes.Players]) Room.Players.Add(ToPlayer(entry));
        LastViewId = LastSceneViewId = 0;
    }

    PhotonPlayer ToPlayer(object[] entry)
    {
        if ((int)entry[0] == Player.ID) return Player;
        return new PhotonPlayer(false, (int)entry[0], (string)entry[1]) { CustomProperties = (Hashtable)entry[2] };
    }

    void JoinLobby()
    {
        Busy = true;
        m_peer.OpCustom(RoomCodes.JoinLobby, new Dictionary<byte, object> { { RoomCodes.Version, m_version } }, true, 0, false);
    }

    public void DebugReturn(DebugLevel level, string message) { Debug.LogWarning(message); }

    public void OnStatusChanged(StatusCode statusCode)
    {
        // Photon Unity Networking calls OnConnectedToPhoton once the connection is up, and it can
        // skip the lobby through autoJoinLobby. This stub calls nothing at this point and always
        // joins the lobby, so the first callback a script gets is OnJoinedLobby.
        if (statusCode == StatusCode.Connect)
        {
            Connected = true;
            JoinLobby();
        }
        else if (statusCode == StatusCode.Disconnect && m_peer != null)
        {
            bool wasConnected = Connected;
            Clear();
            if (wasConnected) Callback("OnDisconnectedFromPhoton");
            else Callback("OnFailedToConnectToPhoton", DisconnectCause.ExceptionOnConnect);
        }
    }

    public void OnOperationResponse(OperationResponse response)
    {
        Dictionary<byte, object> p = response.Parameters;
        Busy = false;
        short error = (short)p[RoomCodes.Error];
        switch (response.OperationCode)
        {
            case RoomCodes.JoinLobby:
                Callback("OnJoinedLobby");
                break;
            case RoomCodes.CreateRoom:
            case RoomCodes.JoinRoom:
            case RoomCodes.JoinRandom:
                if (error != 0)
                {
                    string failed = response.OperationCode == RoomCodes.CreateRoom ? "OnPhotonCreateRoomFailed"
                        : response.OperationCode == RoomCodes.JoinRoom ? "OnPhotonJoinRoomFailed" : "OnPhotonRandomJoinFailed";
                    Callback(failed, new object[] { error, p[RoomCodes.Message] });
                    break;
                }
                EnterRoom(p);
                if (response.OperationCode == RoomCodes.CreateRoom) Callback("OnCreatedRoom");
                Callback("OnJoinedRoom");
                break;
            case RoomCodes.Leave:
                Room = null;
                Player.ID = -1;
                Callback("OnLeftRoom");
                if (m_peer != null) JoinLobby();
                break;
        }
    }

    public void OnEvent(EventData eventData)
    {
        Dictionary<byte, object> p = eventData.Parameters;
        if (eventData.Code == RoomCodes.RoomList)
        {
            // Photon Unity Networking calls OnReceivedRoomListUpdate when a room list arrives.
            // This stub only stores the list for GetRoomList and calls no script.
            Rooms = ((object[])p[RoomCodes.Rooms]).Cast<object[]>().Select(r => new RoomInfo((string)r[0], (Hashtable)r[1])).ToArray();
            return;
        }
        if (Room == null) return;
        switch (eventData.Code)
        {
            case RoomCodes.Joined:
                PhotonPlayer joined = ToPlayer((object[])p[RoomCodes.Players]);
                Room.Players.Add(joined);
                Callback("OnPhotonPlayerConnected", joined);
                break;
            case RoomCodes.Left:
                PhotonPlayer left = Room.Players.FirstOrDefault(x => x.ID == (int)p[RoomCodes.Actor]);
                Room.Players.Remove(left);
                Callback("OnPhotonPlayerDisconnected", left);
                int master = (int)p[RoomCodes.Master];
                if (master != Room.MasterId)
                {
                    Room.MasterId = master;
                    Callback("OnMasterClientSwitched", Room.Players.FirstOrDefault(x => x.ID == master));
                }
                break;
            case RoomCodes.PropsChanged:
                var props = (Hashtable)p[RoomCodes.Props];
                int actor = (int)p[RoomCodes.Actor];
                if (actor == 0)
                {
                    Room.SetFlags(p[RoomCodes.Open], p[RoomCodes.Visible]);
                    if (props == null) break;
                    RoomInfo.Merge(Room.CustomProperties, props);
                    Callback("OnPhotonCustomRoomPropertiesChanged", props);
                }
                else
                {
                    PhotonPlayer changed = Room.Players.FirstOrDefault(x => x.ID == actor);
                    if (changed == null) break;
                    RoomInfo.Merge(changed.CustomProperties, props);
                    Callback("OnPhotonPlayerPropertiesChanged", new object[] { changed, props });
                }
                break;
            case RoomCodes.RpcEvent:
                int viewID = (int)p[RoomCodes.View];
                Execute(Views().Where(v => v.viewID == viewID), viewID, (string)p[RoomCodes.Method], (object[])p[RoomCodes.Args]);
                break;
        }
    }
}
