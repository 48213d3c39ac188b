/*
 * Turns an awakening material row into concrete item lists. Both methods fetch the row by the
 * "id_rank" key and read the hero's soul gem item id from HeroExcelManager. They then walk the
 * material slots in order and add one ItemDBEntity for each filled slot, with its amount from
 * AwakenQuantityExcelManager.getItemAmount. A slot holding "SelfSoulGem" becomes the hero's soul
 * gem item id; any other non-empty value is parsed as an integer item id. Level-up amounts scale
 * with level and rank-up amounts scale with rank.
 */
using System.Collections.Generic;
using Dorvimex.Core.Data;

namespace Dorvimex.Game.Entity
{
  public class AwakenMaterialExcelManager : DataWithIDManager<AwakenMaterialExcelEntity,string >
  {
    public static AwakenMaterialExcelManager Instance=new AwakenMaterialExcelManager();

    /// <summary>
    /// The output keeps slot order 1 to 4, and null or empty slots are skipped. A row with no
    /// filled slots gives an empty list.
    /// </summary>
    public List<ItemDBEntity> getAllLevelUpMaterial(string id,int rank,int level,int heroId)
    {
      // The key must match AwakenMaterialExcelEntity.ID: id "A" with rank 2 gives "A_2".
      AwakenMaterialExcelEntity entity = GetDataByID(id + "_" + rank);

      List<ItemDBEntity> output=new List<ItemDBEntity>();

      // The soul gem id is read before any slot is checked, so the hero row is fetched even when
      // no slot uses "SelfSoulGem".
      int soulId = HeroExcelManager.Instance.GetDataByID(heroId).soulGemItemId;

      if (entity.levelUpmaterial1=="SelfSoulGem")
      {
        // The float amount is cast to int, which drops any fraction, so 12.7 becomes 12.
        output.Add(new ItemDBEntity(soulId, (int)AwakenQuantityExcelManager.Instance.getItemAmount(entity.levelUpmaterial1Quntity, level)));
      }
      else if(entity.levelUpmaterial1!=null&&entity.levelUpmaterial1!=string.Empty)
      {
        // int.Parse throws a FormatException for any non-empty value other than "SelfSoulGem" that
        // is not an integer.
        output.Add(new ItemDBEntity(int.Parse(entity.levelUpmaterial1), (int)AwakenQuantityExcelManager.Instance.getItemAmount(entity.levelUpmaterial1Quntity, level)));
      }

      if (entity.levelUpmaterial2 == "SelfSoulGem")
      {
        output.Add(new ItemDBEntity(soulId, (int)AwakenQuantityExcelManager.Instance.getItemAmount(entity.levelUpmaterial2Quntity, level)));
      }
      else if (entity.levelUpmaterial2 != null && entity.levelUpmaterial2 != string.Empty)
      {
        output.Add(new ItemDBEntity(int.Parse(entity.levelUpmaterial2), (int)AwakenQuantityExcelManager.Instance.getItemAmount(entity.levelUpmaterial2Quntity, level)));
      }
      if (entity.levelUpmaterial3 == "SelfSoulGem")
      {
        output.Add(new ItemDBEntity(soulId, (int)AwakenQuantityExcelManager.Instance.getItemAmount(entity.levelUpmaterial3Quntity, level)));
      }
      else if (entity.levelUpmaterial3 != null && entity.levelUpmaterial3 != string.Empty)
      {
        output.Add(new ItemDBEntity(int.Parse(entity.levelUpmaterial3), (int)AwakenQuantityExcelManager.Instance.getItemAmount(entity.levelUpmaterial3Quntity, level)));
      }
      if (entity.levelUpmaterial4 == "SelfSoulGem")
      {
        output.Add(new ItemDBEntity(soulId, (int)AwakenQuantityExcelManager.Instance.getItemAmount(entity.levelUpmaterial4Quntity, level)));
      }
      else if (entity.levelUpmaterial4 != null && entity.levelUpmaterial4 != string.Empty)
      {
        output.Add(new ItemDBEntity(int.Parse(entity.levelUpmaterial4), (int)AwakenQuantityExcelManager.Instance.getItemAmount(entity.levelUpmaterial4Quntity, level)));
      }

      return output;



    }


    /// <summary>
    /// Follows the same slot logic as getAllLevelUpMaterial but with only the two rank-material
    /// slots.
    /// </summary>
    public List<ItemDBEntity> getAllRankUpMaterial(string id, int rank, int level, int heroId)
    {
      AwakenMaterialExcelEntity entity = GetDataByID(id + "_" + rank);

      List<ItemDBEntity> output = new List<ItemDBEntity>();

      int soulId = HeroExcelManager.Instance.GetDataByID(heroId).soulGemItemId;


      if (entity.rankMaterial1 == "SelfSoulGem")
      {
        // The rank, not the level, is passed as the level argument of the quantity formula, so
        // rank-up cost grows with rank.
        output.Add(new ItemDBEntity(soulId, (int)AwakenQuantityExcelManager.Instance.getItemAmount(entity.rankMaterial1Quantitiy, rank)));
      }
      else if (entity.rankMaterial1 != null && entity.rankMaterial1 != string.Empty)
      {
        output.Add(new ItemDBEntity(int.Parse(entity.rankMaterial1), (int)AwakenQuantityExcelManager.Instance.getItemAmount(entity.rankMaterial1Quantitiy, rank)));
      }

      if (entity.rankMaterial2 == "SelfSoulGem")
      {
        output.Add(new ItemDBEntity(soulId, (int)AwakenQuantityExcelManager.Instance.getItemAmount(entity.rankMaterial2Quantitiy, rank)));
      }
      else if (entity.rankMaterial2 != null && entity.rankMaterial2 != string.Empty)
      {
        output.Add(new ItemDBEntity(int.Parse(entity.rankMaterial2), (int)AwakenQuantityExcelManager.Instance.getItemAmount(entity.rankMaterial2Quantitiy, rank)));
      }
      return output;
    }

  }
}
