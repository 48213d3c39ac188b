/*
 * Room options for real-time PVP rooms. Level, host name, host key and server id are stored under
 * the keys C0 to C3, taken from each RoomPropInLobbyName ordinal. Photon SQL lobbies filter only
 * on properties named C0 to C9, which is why CoopPhotonManager's matchmaking filter refers to C0
 * and C3.
 */
using System;
using ExitGames.Client.Photon;
using Dorvimex.Core.Libraries;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;

public class RealPVPRoomOptions : RoomOptions
{
    public enum RoomPropInLobbyName : int
    {
        Level = 0,
        HostName = 1,
        HostKey = 2,
        ServerId = 3
    };
    public RealPVPRoomOptions()
    {
        string[] roomPropInLobbyNames = Enum.GetNames(typeof(RoomPropInLobbyName));
        // Key i is "C" + i, so ServerId (3) maps to "C3"; reordering the enum would change the
        // keys.
        CustomRoomPropertiesForLobby = new string[roomPropInLobbyNames.Length];
        for (int i = 0; i < roomPropInLobbyNames.Length; i++)
        {
            CustomRoomPropertiesForLobby[i] = "C" + i;
        }
    }

    public RealPVPRoomOptions(
        float _level,
        string _hostName,
        int _hostKey,
        int _serverId)
    {
        string[] roomPropInLobbyNames = Enum.GetNames(typeof(RoomPropInLobbyName));
        CustomRoomPropertiesForLobby = new string[roomPropInLobbyNames.Length];
        for (int i = 0; i < roomPropInLobbyNames.Length; i++)
        {
            CustomRoomPropertiesForLobby[i] = "C" + i;
        }
        level = _level;
        hostName = _hostName;
        hostKey = _hostKey;
        serverId = _serverId;
    }

    /// <summary>
    /// The getter unboxes a float, so the value must be stored as a float, as this setter does.
    /// </summary>
    public float level
    {
        get
        {
            return (float)GetCustomRoomProperties("C" + (int)RoomPropInLobbyName.Level);
        }
        set
        {
            AddCustomRoomProperties("C" + (int)RoomPropInLobbyName.Level, value);
        }
    }

    public string hostName
    {
        get
        {
            return (string)GetCustomRoomProperties("C" + (int)RoomPropInLobbyName.HostName);
        }
        set
        {
            AddCustomRoomProperties("C" + (int)RoomPropInLobbyName.HostName, value);
        }
    }

    public int hostKey
    {
        get
        {
            return (int)GetCustomRoomProperties("C" + (int)RoomPropInLobbyName.HostKey);
        }
        set
        {
            AddCustomRoomProperties("C" + (int)RoomPropInLobbyName.HostKey, value);
        }
    }

    public int serverId
    {
        get
        {
            return (int)GetCustomRoomProperties("C" + (int)RoomPropInLobbyName.ServerId);
        }
        set
        {
            AddCustomRoomProperties("C" + (int)RoomPropInLobbyName.ServerId, value);
        }
    }

    /// <summary>
    /// Same add-or-overwrite helper as in DorvimexRoomOptions, creating the table on first use.
    /// </summary>
    public void AddCustomRoomProperties(string key, object value)
    {
        if (CustomRoomProperties == null)
        {
            CustomRoomProperties = new Hashtable();
        }
        if (!CustomRoomProperties.ContainsKey(key))
        {
            CustomRoomProperties.Add(key, value);
        }
        else
        {
            CustomRoomProperties[key] = value;
        }
    }
    /// <summary>
    /// Returns null for an absent key, so value-type getters need their property set first.
    /// </summary>
    public object GetCustomRoomProperties(string key)
    {
        if (CustomRoomProperties.ContainsKey(key))
        {
            return CustomRoomProperties[key];
        }
        return null;
    }
}
