/*
 * Persists client settings in two stores. Scalar settings go to PlayerPrefs, as an int or as
 * "True"/"False" strings, while the whole object is protobuf-serialized to a file under
 * persistentDataPath. loadData rebuilds the scalars from PlayerPrefs, defaulting switches to on
 * and language to zh-TW. From the file it takes only clientPlayerTables, so the file's copies of
 * the scalar fields are ignored. ClientPlayerData carries per-entry guide flags, activity read
 * marks, sorting, AI and speed preferences, and sigil filters.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Dorvimex.Core.DataStructures;
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Core.Utilities;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;
using Photon;
using UnityEngine;
using ProtoBuf;
using System.Globalization;
using LogicType = Dorvimex.Game.Entity.HeroSortingType;

[ProtoContract]
public class ClientCacheData
{
    public const string CLIENT_DATA_FILE_NAME = "ClientCacheData";

    /// <summary>
    /// -1 is also the PlayerPrefs fallback in loadData when no server id was saved.
    /// </summary>
    [ProtoMember(10)]
    public int serverId = -1;

    /// <summary>
    /// Restored only from the serialized file, never from PlayerPrefs.
    /// </summary>
    [ProtoMember(20)]
    public Dictionary<int, ClientPlayerData> clientPlayerTables = new Dictionary<int, ClientPlayerData>();

    [ProtoMember(30)]
    public bool isBGMOn;
    [ProtoMember(40)]
    public bool isSoundOn;
    [ProtoMember(50)]
    public bool isEnergyNotifyOn;
    [ProtoMember(60)]
    public bool isMealNotifyOn;
    string _language = String.Empty;
    [ProtoMember(80)]
    public string language
    {
        get
        {
            // Both an empty and a null backing value fall back to the zh-TW culture name, so the
            // getter never returns null or empty.
            if (_language == String.Empty)
            {
                _language = CultureInfo.GetCultureInfo("zh-TW").Name;
            }

            if (_language == null)
            {
                _language = CultureInfo.GetCultureInfo("zh-TW").Name;
            }

            return _language;
        }
        set
        {
            _language = value;
        }
    }
    [ProtoMember(90)]
    public bool isSystemChannel;
    [ProtoMember(100)]
    public bool isWorldChannel;
    [ProtoMember(110)]
    public bool isGuildChannel;
    [ProtoMember(120)]
    public bool isWhisperChannel;

    public void saveData()
    {
        saveData(this);
    }

    static public void saveData(ClientCacheData data)
    {
        PlayerPrefs.SetInt("serverId", data.serverId);
        PlayerPrefs.SetString("isBGMOn", data.isBGMOn.ToString());
        PlayerPrefs.SetString("isSoundOn", data.isSoundOn.ToString());
        PlayerPrefs.SetString("isEnergyNotifyOn", data.isEnergyNotifyOn.ToString());
        // The meal notification switch is stored under the isShopNotifyOn key, and loadData reads
        // the same key, so the pair stays matched.
        PlayerPrefs.SetString("isShopNotifyOn", data.isMealNotifyOn.ToString());
        PlayerPrefs.SetString("language", data.language.ToString());
        PlayerPrefs.SetString("isSystemChannel", data.isSystemChannel.ToString());
        PlayerPrefs.SetString("isWorldChannel", data.isWorldChannel.ToString());
        PlayerPrefs.SetString("isGuildChannel", data.isGuildChannel.ToString());
        PlayerPrefs.SetString("isWhisperChannel", data.isWhisperChannel.ToString());

        // FileMode.Create truncates any existing file, so each save rewrites the whole snapshot.
        using (var file = new System.IO.FileStream(Application.persistentDataPath + "/" + CLIENT_DATA_FILE_NAME, System.IO.FileMode.Create))
        {
            Serializer.Serialize(file, data);
        }
    }

    static public ClientCacheData loadData()
    {
        ClientCacheData data = new ClientCacheData();
        data.serverId = PlayerPrefs.GetInt("serverId", -1);
        // Convert.ToBoolean parses the stored "True"/"False" text case-insensitively; the "True"
        // fallback makes a missing key mean on. Any other stored text would throw a
        // FormatException.
        data.isBGMOn = System.Convert.ToBoolean(PlayerPrefs.GetString("isBGMOn", "True")); ;
        data.isSoundOn = System.Convert.ToBoolean(PlayerPrefs.GetString("isSoundOn", "True")); ;
        data.isEnergyNotifyOn = System.Convert.ToBoolean(PlayerPrefs.GetString("isEnergyNotifyOn", "True")); ;
        data.isMealNotifyOn = System.Convert.ToBoolean(PlayerPrefs.GetString("isShopNotifyOn", "True")); ;
        data.language = PlayerPrefs.GetString("language", CultureInfo.GetCultureInfo("zh-TW").Name); ;
        data.isSystemChannel = System.Convert.ToBoolean(PlayerPrefs.GetString("isSystemChannel", "True")); ;
        data.isWorldChannel = System.Convert.ToBoolean(PlayerPrefs.GetString("isWorldChannel", "True")); ;
        data.isGuildChannel = System.Convert.ToBoolean(PlayerPrefs.GetString("isGuildChannel", "True")); ;
        data.isWhisperChannel = System.Convert.ToBoolean(PlayerPrefs.GetString("isWhisperChannel", "True"));

        ClientCacheData cacheData = null;

        // OpenOrCreate lets a first run open an empty file rather than fail on a missing one.
        using (var file = new System.IO.FileStream(Application.persistentDataPath + "/" + CLIENT_DATA_FILE_NAME, System.IO.FileMode.OpenOrCreate))
        {
            cacheData = Serializer.Deserialize<ClientCacheData>(file);
            if (cacheData != null)
            {
                // Only the player tables are copied, so the PlayerPrefs values loaded above take
                // precedence over the file's scalar fields.
                data.clientPlayerTables = cacheData.clientPlayerTables;
            }
        }

        return data;
    }
}

[ProtoContract]
public class ClientPlayerData
{
    /// <summary>
    /// Maps a subsystem name to its guide flag; a missing name reads as disabled.
    /// </summary>
    [ProtoMember(10)]
    public Dictionary<string, bool> subSystemGuideTable = new Dictionary<string, bool>();

    [ProtoMember(21)]
    public Dictionary<int, bool> activityReadTable = new Dictionary<int, bool>();

    [ProtoMember(30)]
    public HeroSortingType heroSortType;


    [ProtoMember(40)]
    public GemAIController.AIState AIState;

    [ProtoMember(45)]
    public ReGem_AIController.AIState reAIState;

    /// <summary>
    /// Both battle speeds start at 1 for a newly created entry.
    /// </summary>
    [ProtoMember(50)]
    public float BattleSpeed = 1f;

    [ProtoMember(60)]
    public float PVPBattleSpeed = 1f;

    [ProtoMember(70)]
    public bool isKickOn;
    [ProtoMember(80)]
    public bool isSkipAnimation;

    [ProtoMember(90)]
    public SigilFilterInput sigilFilterInput = new SigilFilterInput();

    [ProtoMember(100)]
    public SigilFilterInput sigilSellFilterInput = new SigilFilterInput();

    /// <summary>
    /// Not a ProtoMember, so the callback is never saved and must be set again after loading.
    /// </summary>
    public System.Action<Queue<DorvimexTuple<PlayerLevelExpData, PlayerLevelExpData>>, Queue<LevelConstraintExcelEntity>, Queue<LevelConstraintExcelEntity>> levelUpCallback;

    public bool getGuideEnable(SubSystemType systemType, out LevelConstraintExcelEntity entity)
    {
        return getGuideEnable(systemType.ToString(), out entity);
    }

    public bool getGuideEnable(string name, out LevelConstraintExcelEntity entity)
    {
        // The entity is looked up even when the guide is disabled, so callers get it either way.
        // The result is true only for a name present with a true flag.
        entity = LevelConstraintExcelManager.Instance.GetDataByID(name);
        return subSystemGuideTable.ContainsKey(name) && subSystemGuideTable[name];
    }

    public void setGuideEnable(SubSystemType systemType, bool isEnable)
    {
        setGuideEnable(systemType.ToString(), isEnable);
    }

    public void setGuideEnable(string name, bool isEnable)
    {
        // Adds or overwrites the flag, so setting the same name twice keeps one entry.
        if (subSystemGuideTable.ContainsKey(name))
        {
            subSystemGuideTable[name] = isEnable;
        }
        else
        {
            subSystemGuideTable.Add(name, isEnable);
        }
    }

    public Dictionary<string, LevelConstraintExcelEntity> getGuideEnableTable()
    {
        // Only enabled names are kept, each paired with the entity that getGuideEnable looked up.
        Dictionary<string, LevelConstraintExcelEntity> nTable = new Dictionary<string, LevelConstraintExcelEntity>();
        foreach (var data in subSystemGuideTable)
        {
            LevelConstraintExcelEntity entity = null;
            if (getGuideEnable(data.Key, out entity))
            {
                nTable.Add(data.Key, entity);
            }
        }

        return nTable;
    }

    public void setActivitiyRead(int activityId)
    {
        // Adds the id if needed, then sets it true, so the id reads as read afterward whether or
        // not it existed.
        if (!activityReadTable.ContainsKey(activityId))
        {
            activityReadTable.Add(activityId, true);
        }
        activityReadTable[activityId] = true;
    }

    public bool getActivitiyRead(int activityId)
    {
        // Ids never marked read return false.
        return activityReadTable.ContainsKey(activityId) && activityReadTable[activityId];
    }
}
