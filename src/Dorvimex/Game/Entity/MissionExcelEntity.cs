/*
 * Defines one mission row: its group, the VIP, level and previous-mission prerequisites, the
 * completion requirement, reward lists and a display item. Its name, group name and description
 * are fetched from the localizer by id. StringToItemList turns reward cells into item lists for
 * the CSV loader. checkAvalible answers whether a player may take the mission, and
 * getNotAvalibleText picks the message for the first unmet prerequisite. Both consult PlayerData
 * and a MissionController.
 */
using System;
using System.Collections.Generic;
using Dorvimex.Core.Data;
using Dorvimex.Core.Libraries.CSV;
using ProtoBuf;
using Dorvimex.Core.DataStructures;
using Dorvimex.SevenSouls.Utilities.Localization;

namespace Dorvimex.Game.Entity
{
	using Utilities;
	[ProtoContract]
public class MissionExcelEntity : DateTimeEventDataWithID<int>
{
    [CSVData("id",Translator="StringToInt")
    ,ProtoMember(10)
    ]
    public int id
    {
        get;
        set;
    }
    public override int ID
    {
        get
        {
            return id;
        }

    }
    [CSVData("groupId",Translator="StringToInt")
    ,ProtoMember(11)
    ]
    public int groupId
    {
        get;
        set;
    }

    /// <summary>
    /// 前提VIP等級代碼
    /// </summary>
    [CSVData("requireVIP",Translator="StringToInt"),
    ProtoMember(15)]
    public int requireVIP
    {
        get;
        set;
    }
    /// <summary>
    /// 前提等級代碼
    /// </summary>
    [CSVData("requireLevel",Translator="StringToInt"),
    ProtoMember(20)
    ]
    public int requireLevel
    {
        get;
        set;
    }
    /// <summary>
    /// 前提任務代碼
    /// </summary>
    [CSVData("requirePreviousMission",Translator="StringToInt"),
    ProtoMember(30)]
    public int requirePreviousMission
    {
        get;
        set;
    }
    [CSVData("missionType",Translator="StringToEnumObject",EnumType=typeof(MissionType)),
    ProtoMember(40)]
    public MissionType missionType
    {
        get;
        set;
    }
    [CSVData("missionRequireType",Translator="StringToEnumObject",EnumType=typeof(MissionRequireType)),
    ProtoMember(50)]
    public MissionRequireType missionRequireType
    {
        get;
        set;
    }
    [CSVData("requireParams",Translator="StringToStringList"),
    ProtoMember(60)
    ]
    public List<string> requireParams
    {
        get;
        set;
    }
    [CSVData("requireCount",Translator="StringToInt"),
    ProtoMember(70)]
    public int requireCount
    {
        get;
        set;
    }
    [CSVData("bonusTokenList",Translator="StringToItemList")
    ,ProtoMember(75)
    ]
    public List<Entity.ItemDBEntity> bonusTokenList
    {
        get;
        set;
    }
    [CSVData("bonusItemList",Translator="StringToItemList")
    ,ProtoMember(80)
    ]
    public List<Entity.ItemDBEntity> bonusItemList
    {
        get;
        set;
    }
    /// <summary>
    /// 任務展現的item,如果任務沒有item可以展現,用此欄位取代display reward
    /// </summary>
    [CSVData("displayItemId",Translator="StringToInt"),
    ProtoMember(90)]
    public int displayItemId
    {
        get;
        set;
    }
    [CSVData("highMonthlyCardBonusItemList", Translator = "StringToItemList")
    , ProtoMember(100)
    ]
    public List<Entity.ItemDBEntity> highMonthlyCardBonusItemList
    {
        get;
        set;
    }
    /// <summary>
    /// Never returns null. With no list loaded it returns a new empty list on each call, so items
    /// added to that list are not kept.
    /// </summary>
    public List<Entity.ItemDBEntity> getHighMonthlyCardBonusItemList
    {
        get
        {
            if (highMonthlyCardBonusItemList != null)
                return highMonthlyCardBonusItemList;
            return new List<Entity.ItemDBEntity>();
        }
    }
    public static string s_MissionNameCategory = "MissionNameCategory";
    public static string s_MissionGroupNameCategory = "MissionGroupNameCategory";
    public string getName
    {
        get
        {
            return Localizer.GetLocalization(MissionExcelEntity.s_MissionNameCategory, id.ToString(), true);
        }
    }
    /// <summary>
    /// Keyed by the mission id, the same key getName uses.
    /// </summary>
    public string getGroupName
    {
        get
        {
            return Localizer.GetLocalization(MissionExcelEntity.s_MissionGroupNameCategory, id.ToString(), true);
        }
    }
    private static string s_MissionDescCategory = "MissionDescCategory";
    public string getDescription
    {
        get
        {
            return Localizer.GetLocalization(s_MissionDescCategory, id.ToString(), true);
        }
    }
    /// <summary>
    /// Resolves the item through the shared ItemExcelEntity manager on every read; nothing is
    /// cached here.
    /// </summary>
    public ItemExcelEntity displayItem
    {
        get
        {
            return DataWithIDManager<ItemExcelEntity, int>.Instance.GetDataByID(displayItemId);
        }
    }
    /// <summary>
    /// Line breaks are stripped first so a multi-line cell parses as one string, and an empty cell
    /// gives an empty list. Each parsed row must hold exactly two numbers, item id then quantity. A
    /// row of 1001 and 5 becomes itemId 1001 with quantity 5. A row with three values, or with a
    /// non-numeric value, is dropped.
    /// </summary>
    public object StringToItemList(string str)
    {
        str = str.Replace("\n", String.Empty);
        str = str.Replace("\r", String.Empty);
        if (str == System.String.Empty||str==null)
        {
            return new List<ItemDBEntity>();
        }
        List<ItemDBEntity> rtv=new List<ItemDBEntity>();
        List<StringList> strlist=(List<StringList>)StringToListOfStringList(str); 
        foreach (var str2 in strlist)
        {
            if (str2.List.Count == 2)
            {
                try
                {
                    ItemDBEntity entity = new ItemDBEntity();
                    entity.itemId = Convert.ToInt32(str2.List[0]);
                    entity.quantity = Convert.ToInt32(str2.List[1]);
                    rtv.Add(entity);
                }
                catch (Exception)
                {
                }
            }
            
        }
        return rtv;
    }
    /// <summary>
    /// Checks the previous mission, then VIP, then level, and returns the message for the first
    /// that fails. The level message has requireLevel formatted into it. Unlike checkAvalible, it
    /// calls isFinished even when requirePreviousMission is 0, and it always checks VIP.
    /// </summary>
    public string getNotAvalibleText(PlayerData playerData, MissionController missionCtrler, int xopId=0)
    {
        if (missionCtrler.isFinished(requirePreviousMission,xopId) == false)
        {
            return Localizer.GetLocalization("ContentText", "XO_Mission_RequirePrevious", true);
        }
        else if (this.requireVIP > playerData.playerDBEntity.VIPLevelData.level)
        {
            return Localizer.GetLocalization("ContentText","XO_Mission_RequireHigherVIP", true);
        }
        else if (this.requireLevel > playerData.playerDBEntity.levelData.level)
        {
            return String.Format(Localizer.GetLocalization("ContentText","XO_Mission_RequireHigherLevel", true),this.requireLevel);
        }
        else
        {
            return Localizer.GetLocalization("ContentText","XO_Mission_RequirePrevious", true);
        }
    }
    /// <summary>
    /// Level is always enforced; an equal level passes, since only a strictly higher requirement
    /// fails. VIP is checked only when ignoreVIP is false, and the default skips it. The previous
    /// mission is checked only when requirePreviousMission is non-zero, with xopId passed through
    /// to isFinished.
    /// </summary>
    public bool checkAvalible(PlayerData playerData, MissionController missionCtrler, bool ignoreVIP = true, int xopId = 0)
    {
        if (this.requireLevel > playerData.playerDBEntity.levelData.level)
        {
            return false;
        }
        if (ignoreVIP == false && this.requireVIP > playerData.playerDBEntity.VIPLevelData.level)
        {
            return false;
        }
        if (this.requirePreviousMission != 0)
        {
            if (missionCtrler.isFinished(requirePreviousMission,xopId) == false)
            {
                return false;
            }
        }
        return true;
    }
}
}
