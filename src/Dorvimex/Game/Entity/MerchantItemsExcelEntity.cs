/*
 * Describes one merchant stock slot read from a CSV/ProtoBuf table: its merchant, the item group
 * it draws from, a per-cycle count, a level limit and a refresh mode. getAllAvalibleSellingItems
 * gathers sellable items from every merchant item type that shares selectItemGroup. needRefresh
 * compares two times according to refreshMode. The StringTo methods turn raw cell text into typed
 * values for the CSV loader.
 */
using System;
using System.Collections.Generic;
using Dorvimex.Core.Data;
using Dorvimex.Core.Libraries.CSV;
using ProtoBuf;
using Dorvimex.Core.DataStructures;


namespace Dorvimex.Game.Entity
{
/// <summary>
/// 商人道具選擇的道具
/// </summary>
[ProtoContract]
public class MerchantItemsExcelEntity : DataWithID<int>
{
    [CSVData("id", Translator = "StringToInt")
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
    [CSVData("merchantId"),
    ProtoMember(20)]
    public string merchantId
    {
        get;
        set;
    }
    [CSVData("selectItemGroup")
    ,ProtoMember(30)]
    public string selectItemGroup
    {
        get;
        set;
    }
    [CSVData("countOfCycle",Translator="StringToInt"),
     ProtoMember(40)
    ]
    public int countOfCycle
    {
        get;
        set;
    }
    [CSVData("refreshMode",Translator="StringToRefreshMode"),
    ProtoMember(50)
    ]
    public MerchantItemRefreshMode refreshMode
    {
        get;
        set;
    }
    [CSVData("playerLevelLimit",Translator="StringToInt"),
    ProtoMember(60)
    ]
    public int playerLevelLimit
    {
        get;
        set;
    }
    /// <summary>
    /// Walks every merchant item type whose selectItemGroup equals this row's. For each of that
    /// type's soldItems it asks for the sellable entries for this player and appends them in table
    /// order. Null answers are skipped, so with no matching type the result is an empty list, never
    /// null.
    /// </summary>
    public List<Entity.ItemDBEntity> getAllAvalibleSellingItems(PlayerData playerData)
    {
        List<Entity.ItemDBEntity> rtv = new List<ItemDBEntity>();
        foreach (var store in MerchantItemTypeExcelManager.Instance.GetList)
        {
            if (store.selectItemGroup == this.selectItemGroup)
            {
                foreach (var item in store.soldItems)
                {
                    List<Entity.ItemDBEntity> thisItemList = store.getAllAvalibleSellingItems(playerData, item);
                    if (thisItemList != null)
                    {
                        rtv.AddRange(thisItemList);
                    }
                }
            }
        }
        return rtv;
    }
    /// <summary>
    /// Each parsed row must hold at least four numbers: item id and quantity of the first entity,
    /// then item id and quantity of the second. A row that is too short or not numeric throws
    /// inside the try and is dropped, so the list only holds complete pairs.
    /// </summary>
    public object StringToMerchantEntryList(string str)
    {
        List<DorvimexTuple<ItemDBEntity, ItemDBEntity>> rtv = new List<DorvimexTuple<ItemDBEntity, ItemDBEntity>>();
        List<StringList> strlist = (List<StringList>)StringToListOfStringList(str);
        foreach (var str2 in strlist)
        {
            try
            {
                ItemDBEntity entity1 = new ItemDBEntity();
                entity1.itemId = Convert.ToInt32(str2.List[0]);
                entity1.quantity = Convert.ToInt32(str2.List[1]);
                ItemDBEntity entity2 = new ItemDBEntity();
                entity2.itemId = Convert.ToInt32(str2.List[2]);
                entity2.quantity = Convert.ToInt32(str2.List[3]);
                rtv.Add(new DorvimexTuple<ItemDBEntity, ItemDBEntity>(entity1, entity2));
            }
            catch (Exception)
            {
            }

        }
        return rtv;
    }
    /// <summary>
    /// Matches the Translator name on refreshMode. Enum.Parse here is case-sensitive and throws for
    /// any text that is not a MerchantItemRefreshMode name.
    /// </summary>
    public object StringToRefreshMode(string str)
    {
        MerchantItemRefreshMode rtv = (MerchantItemRefreshMode)System.Enum.Parse(typeof(MerchantItemRefreshMode), str);
        return rtv;
    }
    /// <summary>
    /// Decides by calendar boundaries, not elapsed hours. None, and any mode not listed, never
    /// refreshes.
    /// </summary>
    public bool needRefresh(DateTime lastRefrshTime, DateTime nowTime)
    {
        switch (refreshMode)
        {
            case MerchantItemRefreshMode.Day:
                // Only dates are compared, so a refresh at 23:59 and a check at 00:01 the next day
                // differ by one day and return true. Two times on the same day give 0 and return
                // false.
                TimeSpan diffSpan = nowTime.Date - lastRefrshTime.Date;
                if (diffSpan.TotalDays > 0)
                {
                    return true;
                }
                return false;
            case MerchantItemRefreshMode.Week:
                // Rolls back to the Sunday that starts the week of the last refresh, since
                // DayOfWeek.Sunday is 0. A Wednesday refresh gives the Sunday three days earlier.
                // A check on the following Sunday is then 7 days on and returns true, while the
                // Saturday before it is only 6 days on.
                DateTime time1 = lastRefrshTime.AddDays(-(int)lastRefrshTime.DayOfWeek).Date;

                TimeSpan timeSpan1 = (nowTime.Date - time1);

                if (timeSpan1.TotalDays >= 7)
                {
                    return true;
                }
                return false;
            case MerchantItemRefreshMode.Month:
                // Counts calendar months, not elapsed time. Jan 31 to Feb 1 gives 1 and refreshes.
                // December to January of the next year gives 1 × 12 + 1 - 12 = 1 as well.
                int totalMonth = (nowTime.Year - lastRefrshTime.Year) * 12 + nowTime.Month - lastRefrshTime.Month;
                if (totalMonth >= 1)
                {
                    return true;
                }
                return false;
            default:
                return false;
        }
    }
    /// <summary>
    /// Returns a localization key for each of the four modes, and an empty string for any other
    /// value.
    /// </summary>
    public string getRefreshModeStringId()
    {
        switch (refreshMode)
        {
            case MerchantItemRefreshMode.None:
                return "MerchantItemRefreshMode_None";
            case MerchantItemRefreshMode.Day:
                return "MerchantItemRefreshMode_Day";
            case MerchantItemRefreshMode.Week:
                return "MerchantItemRefreshMode_Week";
            case MerchantItemRefreshMode.Month:
                return "MerchantItemRefreshMode_Month";
            default:
                return System.String.Empty;
        }
    }
}
}
