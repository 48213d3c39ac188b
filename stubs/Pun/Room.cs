// Stand-in for the Photon Unity Networking plug-in's rooms and players (PhotonPlayer, RoomInfo, Room,
// RoomOptions, TypedLobby, ...): what a client knows of the rooms of the room service stand-in. Setting
// properties or a room's flags sends them to the service, which hands them on to the other players.
using System;
using System.Collections.Generic;
using ExitGames.Client.Photon;

public class PhotonPlayer
{
    public int ID { get; internal set; }
    public bool IsLocal { get; private set; }
    public string NickName;
    public Hashtable CustomProperties { get; internal set; }

    internal PhotonPlayer(bool isLocal, int id, string nickName)
    {
        IsLocal = isLocal;
        ID = id;
        NickName = nickName;
        CustomProperties = new Hashtable();
    }

    /// <summary>Merges the given values (a null value removes its key); in a room every player gets them.</summary>
    public void SetCustomProperties(Hashtable propertiesToSet)
    {
        RoomInfo.Merge(CustomProperties, propertiesToSet);
        if (IsLocal && PhotonNetwork.inRoom)
        {
            PhotonNetwork.Client.SendProperties(ID, propertiesToSet, null, null);
            PhotonNetwork.Client.Callback("OnPhotonPlayerPropertiesChanged", new object[] { this, propertiesToSet });
        }
    }
}

public class RoomInfo
{
    public string Name { get; internal set; }
    public Hashtable CustomProperties { get; internal set; }

    internal RoomInfo(string name, Hashtable properties)
    {
        Name = name;
        CustomProperties = properties;
    }

    internal static void Merge(Hashtable into, Hashtable changes)
    {
        foreach (var pair in changes)
        {
            if (pair.Value == null) into.Remove(pair.Key);
            else into[pair.Key] = pair.Value;
        }
    }
}

public class Room : RoomInfo
{
    internal readonly List<PhotonPlayer> Players = new List<PhotonPlayer>();
    internal int MasterId;
    bool m_open = true, m_visible = true;

    internal Room(string name, Hashtable properties) : base(name, properties) { }

    public int PlayerCount { get { return Players.Count; } }

    public bool IsOpen
    {
        get { return m_open; }
        set { m_open = value; PhotonNetwork.Client.SendProperties(0, null, value, null); }
    }

    public bool IsVisible
    {
        get { return m_visible; }
        set { m_visible = value; PhotonNetwork.Client.SendProperties(0, null, null, value); }
    }

    internal void SetFlags(object open, object visible)
    {
        if (open != null) m_open = (bool)open;
        if (visible != null) m_visible = (bool)visible;
    }

    public void SetCustomProperties(Hashtable propertiesToSet)
    {
        Merge(CustomProperties, propertiesToSet);
        PhotonNetwork.Client.SendProperties(0, propertiesToSet, null, null);
        PhotonNetwork.Client.Callback("OnPhotonCustomRoomPropertiesChanged", propertiesToSet);
    }

    /// <summary>Sets the values only while the room's values still match expectedValues (when given).</summary>
    public void SetCustomProperties(Hashtable propertiesToSet, Hashtable expectedValues, bool webForward)
    {
        if (expectedValues != null)
            foreach (KeyValuePair<object, object> expected in expectedValues)
            {
                object current;
                if (!CustomProperties.TryGetValue(expected.Key, out current) || !Equals(current, expected.Value)) return;
            }
        SetCustomProperties(propertiesToSet);
    }
}

public class RoomOptions
{
    /// <summary>0: no limit.</summary>
    public byte MaxPlayers;
    public Hashtable CustomRoomProperties;
    /// <summary>The keys of CustomRoomProperties that the lobby's room list shows.</summary>
    public string[] CustomRoomPropertiesForLobby = new string[0];
}

/// <summary>A lobby by name and type (the game's LobbyType: 0 default, 2 SQL, where JoinRandomRoom takes a filter
/// over the listed properties, e.g. "C0 &gt;= 10 and C3 = 2").</summary>
public class TypedLobby
{
    public string Name;
    internal byte Type;

    public TypedLobby(string name, Enum type)
    {
        Name = name;
        Type = Convert.ToByte(type);
    }
}

public enum DisconnectCause
{
    ExceptionOnConnect,
    Exception,
}
