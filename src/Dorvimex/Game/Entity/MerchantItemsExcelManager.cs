/*
 * Singleton that groups the merchant item rows by merchantId each time the base table loads, so a
 * merchant's slots can be fetched without scanning the whole table.
 */
using System.Collections.Generic;
using Dorvimex.Core.Data;
using ProtoBuf;
using System.Xml.Serialization;
using UnityEngine;
using Dorvimex.Core.Libraries.CSV;

namespace Dorvimex.Game.Entity
{
public class MerchantItemsExcelManager : DataWithIDManager<MerchantItemsExcelEntity,int>
{
    public static MerchantItemsExcelManager Instance = new MerchantItemsExcelManager();

    Dictionary<string, List<MerchantItemsExcelEntity>> dictByMerchantName = new Dictionary<string, List<MerchantItemsExcelEntity>>();

    /// <summary>
    /// The grouping is rebuilt only when base.Init reports success; otherwise the previous
    /// dictionary stays. Within each merchant, rows keep their GetList order.
    /// </summary>
    protected override bool Init(bool forceInit = false)
    {
        bool rtv = base.Init(forceInit);
        if (rtv)
        {
            dictByMerchantName = new Dictionary<string,List< MerchantItemsExcelEntity>>();
            foreach (var item in GetList)
            {
                if (!dictByMerchantName.ContainsKey(item.merchantId))
                {
                    dictByMerchantName.Add(item.merchantId, new List<MerchantItemsExcelEntity>());
                }
                dictByMerchantName[item.merchantId].Add(item);
            }
        }
        return rtv;
    }
    /// <summary>
    /// Returns the stored list itself, not a copy, and null for an unknown merchant.
    /// </summary>
    public List<MerchantItemsExcelEntity> getMerchantItemList(string merchantName)
    {
        if (dictByMerchantName.ContainsKey(merchantName))
        {
            return dictByMerchantName[merchantName];
        }
        return null;
    }
}
}
