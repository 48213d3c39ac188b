/*
 * Holds the hero enchantment rows and lets callers filter them by hero.
 */
using System.Collections.Generic;
using Dorvimex.Core.Data;
using Dorvimex.Core.Libraries.CSV;

namespace Dorvimex.Game.Entity
{
  using UnityEngine;
  using Dorvimex.Core.Utilities;
  using Dorvimex.Game.Utilities;

  public class HeroEnchantExcelManager : DataWithIDManager<HeroEnchantExcelEntity,string >
  {
    public static HeroEnchantExcelManager Instance=new HeroEnchantExcelManager();
    /// <summary>
    /// Scans every row in GetList order and keeps those with a matching heroId. It returns an empty
    /// list when none match.
    /// </summary>
    public List<HeroEnchantExcelEntity> getEnchantWeaponByHero(int id)
    {
      List<HeroEnchantExcelEntity> output= new List<HeroEnchantExcelEntity>();
      for (int i = 0; i < GetList.Count; i++)
      {
        if(GetList[i].heroId==id)
          output.Add(GetList[i]);
      }
      return output;
    }
  }
}
