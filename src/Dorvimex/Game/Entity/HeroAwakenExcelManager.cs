/*
 * Holds the hero awakening rows and, after each successful Init, rebuilds heroAwakenTable as
 * heroId to tier to row. The material helpers fetch a tier row by "heroId_tier", read its material
 * column, and hand it to AwakenMaterialExcelManager together with rank, level and hero id.
 */
using System.Collections.Generic;
using Dorvimex.Core.Data;
using Dorvimex.Core.Libraries.CSV;

namespace Dorvimex.Game.Entity
{
  using UnityEngine;
  using Dorvimex.Core.Utilities;
  using Dorvimex.Game.Utilities;

  public class HeroAwakenExcelManager : DataWithIDManager<HeroAwakenExcelEntity,string >
  {
    /// <summary>
    /// Filled only by Init; before Init succeeds it is empty.
    /// </summary>
    public Dictionary<int, Dictionary<int, HeroAwakenExcelEntity>> heroAwakenTable=new Dictionary<int, Dictionary<int, HeroAwakenExcelEntity>>();
    public static HeroAwakenExcelManager Instance=new HeroAwakenExcelManager();

    protected override bool Init(bool forceInit = false)
    {
      bool output = base.Init(forceInit);
      if (output)
      {
        // Cleared first so a forced re-init does not keep rows from an earlier load.
        heroAwakenTable.Clear();
        foreach (var item in GetList)
        {
          if (!heroAwakenTable.ContainsKey(item.heroId))
          {
            heroAwakenTable.Add(item.heroId,new Dictionary<int, HeroAwakenExcelEntity>());
          }
          // If two rows share a hero and tier, the first in GetList order is kept and later ones
          // are not added.
          if(!heroAwakenTable[item.heroId].ContainsKey(item.tier))
            heroAwakenTable[item.heroId].Add(item.tier,item);
        }
      }
      return output;
    }
    /// <summary>
    /// For example, heroId 12 with tier 1 looks up "12_1". That row's material string plus the rank
    /// then select the AwakenMaterialExcelEntity.
    /// </summary>
    public List<ItemDBEntity> getLevelUpMaterialList(int heroId,int tier,int rank,int level)
    {
      HeroAwakenExcelEntity heroAwakenExcelEntity = GetDataByID(heroId + "_" + tier);
      List<ItemDBEntity> levelupMaterial = AwakenMaterialExcelManager.Instance.getAllLevelUpMaterial(heroAwakenExcelEntity.material, rank, level, heroId);
      return levelupMaterial;
    }
    public List<ItemDBEntity> getRankUpMaterialList(int heroId, int tier,int rank,int level)
    {
      HeroAwakenExcelEntity heroAwakenExcelEntity = GetDataByID(heroId + "_" + tier);

      List<ItemDBEntity> levelupMaterial =AwakenMaterialExcelManager.Instance.getAllRankUpMaterial(heroAwakenExcelEntity.material, rank, level, heroId);
      return levelupMaterial;
    }
  }
}
