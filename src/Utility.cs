using System;
using System.Collections.Generic;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using UnityEngine;

/// <summary>
/// Helpers shared by the screens: analytics metrics of an item list, and the "get from" rows of an
/// item.
/// </summary>
public static class Utility
{
    /// <summary>
    /// Sums the diamonds in the list into the Diamond metric, as a quantity string. It is always
    /// present unless isTrimZero drops it when it came to 0.
    /// </summary>
    public static Dictionary<MetricName, string> GetMetricDicByItemList(this List<ItemDBEntity> items, bool isTrimZero = false)
    {
        int diamond = 0;
        foreach (ItemDBEntity item in items)
        {
            if (item.itemId == GameDefinitions.Instance.ITEM_DIAMOND_ID)
            {
                diamond += item.quantity;
            }
        }

        Dictionary<MetricName, string> metrics = new Dictionary<MetricName, string>();
        if (!isTrimZero || diamond != 0)
        {
            metrics.Add(MetricName.Diamond, diamond.ToString());
        }
        return metrics;
    }

    public static void fillItemComeFromData(ItemExcelEntity item, GameObject grid, Action<EquipMaterialGetFromItem> onClick, PrefabName prefabName)
    {
        fillItemComeFromData<EquipMaterialGetFromItem>(item, grid, onClick, prefabName);
    }

    /// <summary>
    /// Fills grid with one row per stage that drops the item, open stages first, or with a single
    /// "no source" row when no stage drops it.
    /// </summary>
    public static void fillItemComeFromData<T>(ItemExcelEntity item, GameObject grid, Action<T> onClick, PrefabName prefabName) where T : EquipMaterialGetFromItem
    {
        Action<EquipMaterialGetFromItem> onRowClick = row =>
        {
            if (onClick != null) onClick((T)row);
        };

        List<T> rows = new List<T>();
        foreach (CampaignStageExcelEntity stage in item.getDropStageList)
        {
            T row = UI_PrefabLoader.Load(prefabName, grid, typeof(Utility)).GetComponent<T>();
            row.SetParameter(stage, onRowClick);
            rows.Add(row);
        }

        if (rows.Count == 0)
        {
            T row = UI_PrefabLoader.Load(prefabName, grid, typeof(Utility)).GetComponent<T>();
            row.SetParameter(onRowClick);
            rows.Add(row);
        }

        rows.Sort((a, b) => b.sortingValue.CompareTo(a.sortingValue));
        for (int i = 0; i < rows.Count; i++)
        {
            rows[i].transform.SetSiblingIndex(i);
        }
    }
}
