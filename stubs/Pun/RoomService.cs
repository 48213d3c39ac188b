// Stand-in for the Photon cloud's lobby and room servers (the Photon Unity Networking plug-in's side that runs
// elsewhere): a small TCP service on 127.0.0.1 where clients meet. It keeps the lobbies' room lists, the rooms
// with their players, properties and master client (the lowest player ID), and hands on property changes and
// RPCs (keeping the buffered ones for players who join later). Frames are those of ExitGames' Protocol.
// Start it with RoomService.Start(port) (0 takes a free port) and point PhotonServerSettings.ServerPort at it.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using System.Threading;
using ExitGames.Client.Photon;

static class RoomCodes
{
    // Operations
    public const byte JoinLobby = 1, CreateRoom = 2, JoinRoom = 3, JoinRandom = 4, Leave = 5, SetProps = 6, Rpc = 7;
    // Events
    public const byte RoomList = 1, Joined = 2, Left = 3, PropsChanged = 4, RpcEvent = 5;
    // Parameters
    public const byte Name = 1, Version = 2, Lobby = 3, LobbyType = 4, MaxPlayers = 5, Props = 6, LobbyProps = 7, Nick = 8,
        PlayerProps = 9, Actor = 10, Players = 11, Master = 12, Error = 13, Message = 14, Open = 15, Visible = 16, View = 17,
        Method = 18, Args = 19, Target = 20, Filter = 21, Rooms = 22;
}

public sealed class RoomService
{
    sealed class Peer
    {
        public TcpClient Tcp;
        public NetworkStream Stream;
        public string Version, Lobby;
        public ServiceRoom Room;
        public int Actor;
        public string Nick;
        public Hashtable Props;
    }

    sealed class ServiceRoom
    {
        public string Name, Version, Lobby;
        public byte LobbyType, MaxPlayers;
        public bool Open = true, Visible = true;
        public Hashtable Props;
        public string[] LobbyProps;
        public readonly List<Peer> Actors = new List<Peer>();
        public int LastActor;
        public readonly List<KeyValuePair<int, Dictionary<byte, object>>> Buffer = new List<KeyValuePair<int, Dictionary<byte, object>>>();

        public int Master { get { return Actors.Count == 0 ? 0 : Actors.Min(a => a.Actor); } }
    }

    const short GameIdAlreadyExists = 32766, GameFull = 32765, GameClosed = 32764, NoRandomMatchFound = 32760, GameDoesNotExist = 32758;

    readonly TcpListener m_listener;
    readonly List<Peer> m_peers = new List<Peer>();
    readonly List<ServiceRoom> m_rooms = new List<ServiceRoom>();
    readonly Random m_random = new Random();

    public int Port { get; private set; }

    RoomService(int port)
    {
        // Binds only the loopback address, so only clients on this machine can meet, unlike the
        // Photon cloud, which clients reach over the internet.
        m_listener = new TcpListener(IPAddress.Loopback, port);
        m_listener.Start();
        Port = ((IPEndPoint)m_listener.LocalEndpoint).Port;
        new Thread(Accept) { IsBackground = true }.Start();
    }

    public static RoomService Start(int port)
    {
        return new RoomService(port);
    }

    public void Stop()
    {
        m_listener.Stop();
        lock (m_peers)
        {
            foreach (Peer peer in m_peers.ToArray()) peer.Tcp.Close();
        }
    }

    void Accept()
    {
        try
        {
            while (true)
            {
                TcpClient tcp = m_listener.AcceptTcpClient();
                tcp.NoDelay = true;
                var peer = new Peer { Tcp = tcp, Stream = tcp.GetStream() };
                lock (m_peers) m_peers.Add(peer);
                new Thread(() => Serve(peer)) { IsBackground = true }.Start();
            }
        }
        catch (SocketException) { }
        catch (ObjectDisposedException) { }
    }

    void Serve(Peer peer)
    {
        try
        {
            while (true)
            {
                byte kind, code;
                Dictionary<byte, object> parameters = Protocol.Read(peer.Stream, out kind, out code);
                if (parameters == null) break;
                if (kind == Protocol.OperationRequest)
                {
                    lock (m_peers) Handle(peer, code, parameters);
                }
            }
        }
        catch (Exception) { }
        lock (m_peers)
        {
            Leave(peer);
            m_peers.Remove(peer);
        }
        peer.Tcp.Close();
    }

    static void Write(Peer peer, byte kind, byte code, Dictionary<byte, object> parameters)
    {
        try { Protocol.Write(peer.Stream, kind, code, parameters); }
        catch (Exception) { }
    }

    static void Respond(Peer peer, byte code, short error, string message)
    {
        Write(peer, Protocol.OperationResponse, code, new Dictionary<byte, object> { { RoomCodes.Error, error }, { RoomCodes.Message, message } });
    }

    void Handle(Peer peer, byte code, Dictionary<byte, object> p)
    {
        switch (code)
        {
            case RoomCodes.JoinLobby:
                peer.Version = (string)p[RoomCodes.Version];
                // No lobby named in the request is read: the peer always lands in the default
                // lobby, whose name is empty here, while Photon lets a client join a named, typed
                // lobby.
                peer.Lobby = "";
                Respond(peer, code, 0, null);
                SendRoomList(peer);
                break;
            case RoomCodes.CreateRoom:
                {
                    var name = (string)p[RoomCodes.Name] ?? Guid.NewGuid().ToString();
                    if (m_rooms.Any(r => r.Name == name))
                    {
                        Respond(peer, code, GameIdAlreadyExists, "A game with the specified id already exist.");
                        break;
                    }
                    var room = new ServiceRoom
                    {
                        Name = name,
                        Version = peer.Version,
                        Lobby = (string)p[RoomCodes.Lobby] ?? peer.Lobby,
                        LobbyType = (byte)p[RoomCodes.LobbyType],
                        MaxPlayers = (byte)p[RoomCodes.MaxPlayers],
                        Props = (Hashtable)p[RoomCodes.Props],
                        LobbyProps = ((object[])p[RoomCodes.LobbyProps]).Cast<string>().ToArray(),
                    };
                    m_rooms.Add(room);
                    Enter(peer, room, code, p);
                    break;
                }
            case RoomCodes.JoinRoom:
                {
                    ServiceRoom room = m_rooms.FirstOrDefault(r => r.Name == (string)p[RoomCodes.Name] && r.Version == peer.Version);
                    if (room == null) Respond(peer, code, GameDoesNotExist, "Game does not exist");
                    else if (!room.Open) Respond(peer, code, GameClosed, "Game closed");
                    else if (room.MaxPlayers > 0 && room.Actors.Count >= room.MaxPlayers) Respond(peer, code, GameFull, "Game full");
                    else Enter(peer, room, code, p);
                    break;
                }
            case RoomCodes.JoinRandom:
                {
                    string lobby = (string)p[RoomCodes.Lobby] ?? peer.Lobby;
                    byte max = (byte)p[RoomCodes.MaxPlayers];
                    var expected = (Hashtable)p[RoomCodes.Props];
                    var filter = (string)p[RoomCodes.Filter];
                    ServiceRoom[] found = m_rooms.Where(r => r.Lobby == lobby && r.Version == peer.Version && r.Open && r.Visible
                        && (r.MaxPlayers == 0 || r.Actors.Count < r.MaxPlayers) && (max == 0 || r.MaxPlayers == max)
                        && expected.All(e => r.Props.ContainsKey(e.Key) && Equals(r.Props[e.Key], e.Value))
                        && (r.LobbyType != 2 || string.IsNullOrEmpty(filter) || Matches(r.Props, filter))).ToArray();
                    if (found.Length == 0) Respond(peer, code, NoRandomMatchFound, "No match found");
                    else Enter(peer, found[m_random.Next(found.Length)], code, p);
                    break;
                }
            case RoomCodes.Leave:
                Leave(peer);
                Respond(peer, code, 0, null);
                break;
            case RoomCodes.SetProps:
                {
                    ServiceRoom room = peer.Room;
                    if (room == null) break;
                    int actor = (int)p[RoomCodes.Actor];
                    var props = (Hashtable)p[RoomCodes.Props];
                    // The service compares no expected values; the client checks them before
                    // sending. Photon's server instead compares them itself and rejects the change
                    // when the room's values no longer match.
                    if (actor == 0)
                    {
                        if (props != null) RoomInfo.Merge(room.Props, props);
                        if (p[RoomCodes.Open] != null) room.Open = (bool)p[RoomCodes.Open];
                        if (p[RoomCodes.Visible] != null) room.Visible = (bool)p[RoomCodes.Visible];
                    }
                    else
                    {
                        Peer target = room.Actors.FirstOrDefault(a => a.Actor == actor);
                        if (target == null) break;
                        RoomInfo.Merge(target.Props, props);
                    }
                    foreach (Peer other in room.Actors.Where(a => a != peer)) Write(other, Protocol.Event, RoomCodes.PropsChanged, p);
                    if (actor == 0) SendRoomLists();
                    break;
                }
            case RoomCodes.Rpc:
                {
                    ServiceRoom room = peer.Room;
                    if (room == null) break;
                    var target = (PhotonTargets)(byte)p[RoomCodes.Target];
                    var ev = new Dictionary<byte, object> { { RoomCodes.View, p[RoomCodes.View] }, { RoomCodes.Method, p[RoomCodes.Method] }, { RoomCodes.Args, p[RoomCodes.Args] } };
                    IEnumerable<Peer> to = target == PhotonTargets.MasterClient ? room.Actors.Where(a => a.Actor == room.Master)
                        : target == PhotonTargets.AllViaServer || target == PhotonTargets.AllBufferedViaServer ? room.Actors
                        : room.Actors.Where(a => a != peer);
                    foreach (Peer other in to.ToArray()) Write(other, Protocol.Event, RoomCodes.RpcEvent, ev);
                    if (target == PhotonTargets.AllBuffered || target == PhotonTargets.OthersBuffered || target == PhotonTargets.AllBufferedViaServer)
                    {
                        room.Buffer.Add(new KeyValuePair<int, Dictionary<byte, object>>(peer.Actor, ev));
                    }
                    break;
                }
        }
    }

    static object[] Entry(Peer actor)
    {
        return new object[] { actor.Actor, actor.Nick, actor.Props };
    }

    void Enter(Peer peer, ServiceRoom room, byte code, Dictionary<byte, object> p)
    {
        peer.Nick = (string)p[RoomCodes.Nick];
        peer.Props = (Hashtable)p[RoomCodes.PlayerProps];
        peer.Actor = ++room.LastActor;
        peer.Room = room;
        peer.Lobby = null;
        room.Actors.Add(peer);
        Write(peer, Protocol.OperationResponse, code, new Dictionary<byte, object>
        {
            { RoomCodes.Error, (short)0 }, { RoomCodes.Name, room.Name }, { RoomCodes.Props, room.Props }, { RoomCodes.Actor, peer.Actor },
            { RoomCodes.Master, room.Master }, { RoomCodes.Open, room.Open }, { RoomCodes.Visible, room.Visible },
            { RoomCodes.Players, room.Actors.Select(Entry).ToArray() },
        });
        foreach (Peer other in room.Actors.Where(a => a != peer))
        {
            Write(other, Protocol.Event, RoomCodes.Joined, new Dictionary<byte, object> { { RoomCodes.Players, Entry(peer) } });
        }
        foreach (var buffered in room.Buffer) Write(peer, Protocol.Event, RoomCodes.RpcEvent, buffered.Value);
        SendRoomLists();
    }

    void Leave(Peer peer)
    {
        ServiceRoom room = peer.Room;
        if (room == null) return;
        peer.Room = null;
        peer.Lobby = "";
        room.Actors.Remove(peer);
        room.Buffer.RemoveAll(b => b.Key == peer.Actor);
        if (room.Actors.Count == 0) m_rooms.Remove(room);
        foreach (Peer other in room.Actors)
        {
            Write(other, Protocol.Event, RoomCodes.Left, new Dictionary<byte, object> { { RoomCodes.Actor, peer.Actor }, { RoomCodes.Master, room.Master } });
        }
        SendRoomLists();
    }

    void SendRoomLists()
    {
        // Each change resends every peer in a lobby its whole list, where Photon sends the full
        // list once on joining and then only the rooms that changed.
        foreach (Peer peer in m_peers.Where(x => x.Lobby != null && x.Room == null)) SendRoomList(peer);
    }

    /// <summary>The visible rooms of the peer's lobby, each with only the properties it lists for the lobby.</summary>
    void SendRoomList(Peer peer)
    {
        object[] rooms = m_rooms.Where(r => r.Lobby == peer.Lobby && r.Version == peer.Version && r.Visible).Select(r =>
        {
            var listed = new Hashtable();
            foreach (string key in r.LobbyProps.Where(k => r.Props.ContainsKey(k))) listed[key] = r.Props[key];
            // An entry holds only the name and the listed properties; Photon's list also gives
            // each room's player count, maximum and whether it is open.
            return (object)new object[] { r.Name, listed };
        }).ToArray();
        Write(peer, Protocol.Event, RoomCodes.RoomList, new Dictionary<byte, object> { { RoomCodes.Rooms, rooms } });
    }

    /// <summary>A SQL lobby's filter: terms like "C0 &gt;= 1150" or "C3 = 'x'" joined by "and".</summary>
    static bool Matches(Hashtable props, string filter)
    {
        // Only terms joined by "and" are read, and a room fails the filter on any term the pattern
        // can't parse or any key the room lacks; Photon's SQL lobby takes more of SQL, such as
        // "or".
        foreach (string term in Regex.Split(filter, @"\s+and\s+", RegexOptions.IgnoreCase))
        {
            Match m = Regex.Match(term, @"^\s*(\w+)\s*(>=|<=|<>|!=|=|<|>)\s*(.+?)\s*$");
            if (!m.Success || !props.ContainsKey(m.Groups[1].Value)) return false;
            object value = props[m.Groups[1].Value];
            string given = m.Groups[3].Value;
            int order;
            if (given.StartsWith("'")) order = string.CompareOrdinal(Convert.ToString(value, CultureInfo.InvariantCulture), given.Trim('\''));
            else if (value is string || value is bool) return false;
            else order = Convert.ToDouble(value, CultureInfo.InvariantCulture).CompareTo(double.Parse(given, CultureInfo.InvariantCulture));
            bool ok;
            switch (m.Groups[2].Value)
            {
                case ">=": ok = order >= 0; break;
                case "<=": ok = order <= 0; break;
                case "<": ok = order < 0; break;
                case ">": ok = order > 0; break;
                case "=": ok = order == 0; break;
                default: ok = order != 0; break;
            }
            if (!ok) return false;
        }
        return true;
    }
}
