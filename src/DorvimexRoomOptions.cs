/*
 * Room options for co-op rooms. Typed settings are stored as Photon custom room properties keyed
 * by the RoomPropInLobbyName enum names, such as "StageData", and every one of those names is
 * listed as lobby-visible. CoopPhotonManager.CheckRoom reads lobby rooms back with the same string
 * keys.
 */
using System;
using ExitGames.Client.Photon;
using Dorvimex.Core.Libraries;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;

public class DorvimexRoomOptions : RoomOptions
{
    public enum RoomPropInLobbyName : int
    {
        ViewType = 0,
        StageData = 1,
        PlayerMinLevel = 2,
        HostName = 3,
        HostKey = 4,
        IsVoiceOn = 5,
        IsKickOn = 6,
    };
    public DorvimexRoomOptions()
    {
        string[] roomPropInLobbyNames = Enum.GetNames(typeof(RoomPropInLobbyName));
        // Every enum name becomes lobby-visible, so adding a member also publishes that property
        // in room listings.
        CustomRoomPropertiesForLobby = (string[])roomPropInLobbyNames.Clone();
    }

    public DorvimexRoomOptions(
        ViewType _viewType,
        CampaignStageExcelEntity _stageData,
        int _playerMinLevel,
        string _hostName,
        int _hostKey,
        bool _isVoiceOn = false,
        bool _isKickOn = false)
    {
        string[] roomPropInLobbyNames = Enum.GetNames(typeof(RoomPropInLobbyName));
        CustomRoomPropertiesForLobby = (string[])roomPropInLobbyNames.Clone();
        viewType = _viewType;
        stageData = _stageData;
        playerMinLevel = _playerMinLevel;
        hostName = _hostName;
        hostKey = _hostKey;
        isVoiceOn = _isVoiceOn;
        isKickOn = _isKickOn;
    }

    /// <summary>
    /// Flag values combine bitwise: All is 7 (1|2|4) and NotVisable is 0.
    /// </summary>
    [Flags]
    public enum ViewType
    {
        NotVisable = 0,
        Friends = 1 << 0,
        Guild = 1 << 1,
        Other = 1 << 2,
        All = Friends | Guild | Other,
    }

    /// <summary>
    /// Value-type getters unbox what was stored, so the property must be set first, since an absent
    /// key returns null and null cannot be unboxed.
    /// </summary>
    public ViewType viewType
    {
        get
        {
            return (ViewType)GetCustomRoomProperties(RoomPropInLobbyName.ViewType.ToString());
        }
        set
        {
            AddCustomRoomProperties(RoomPropInLobbyName.ViewType.ToString(), value);
        }
    }

    /// <summary>
    /// Only the stage ID is stored. The getter looks the entity up again and returns null for a
    /// missing or empty ID, and the setter needs a non-null stage.
    /// </summary>
    public CampaignStageExcelEntity stageData
    {
        get
        {
            var stageid = (string)GetCustomRoomProperties(RoomPropInLobbyName.StageData.ToString());
            if (stageid != null && stageid != string.Empty)
            {
                return CampaignStageExcelManager.Instance.GetDataByID(stageid);
            }
            return null;
        }
        set
        {
            AddCustomRoomProperties(RoomPropInLobbyName.StageData.ToString(), value.ID);
        }
    }

    public int playerMinLevel
    {
        get
        {
            return (int)GetCustomRoomProperties(RoomPropInLobbyName.PlayerMinLevel.ToString());
        }
        set
        {
            AddCustomRoomProperties(RoomPropInLobbyName.PlayerMinLevel.ToString(), value);
        }
    }

    public string hostName
    {
        get
        {
            return (string)GetCustomRoomProperties(RoomPropInLobbyName.HostName.ToString());
        }
        set
        {
            AddCustomRoomProperties(RoomPropInLobbyName.HostName.ToString(), value);
        }
    }

    public int hostKey
    {
        get
        {
            return (int)GetCustomRoomProperties(RoomPropInLobbyName.HostKey.ToString());
        }
        set
        {
            AddCustomRoomProperties(RoomPropInLobbyName.HostKey.ToString(), value);
        }
    }

    public bool isVoiceOn
    {
        get
        {
            return (bool)GetCustomRoomProperties(RoomPropInLobbyName.IsVoiceOn.ToString());
        }
        set
        {
            AddCustomRoomProperties(RoomPropInLobbyName.IsVoiceOn.ToString(), value);
        }
    }

    public bool isKickOn
    {
        get
        {
            return (bool)GetCustomRoomProperties(RoomPropInLobbyName.IsKickOn.ToString());
        }
        set
        {
            AddCustomRoomProperties(RoomPropInLobbyName.IsKickOn.ToString(), value);
        }
    }

    /// <summary>
    /// Creates the table on first use and overwrites an existing key, since Add would throw on a
    /// duplicate.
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
    /// Returns null for an absent key. It needs CustomRoomProperties to have been created by an
    /// earlier set.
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
