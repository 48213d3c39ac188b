/*
 * Evaluates a quantity formula row for a given level. The material managers call it and truncate
 * the float result to an item count.
 */
using Dorvimex.Core.Data;

namespace Dorvimex.Game.Entity
{
  public class AwakenQuantityExcelManager : DataWithIDManager<AwakenQuantityExcelEntity,string >
  {
    public static AwakenQuantityExcelManager Instance=new AwakenQuantityExcelManager();

    /// <summary>
    /// Example: multiplier 2, baseConstant 1.5 with baseHasLevel true and level 3 gives base 5.5.
    /// IndexConstant 1 with indexHasLevel false gives index 1. With Constant 4 the result is 2 *
    /// 5.5 + 4 = 15.
    /// </summary>
    public float getItemAmount(string id,int level)
    {
      AwakenQuantityExcelEntity entity = GetDataByID(id);

      float baseValue;
      float indexValue;
      if (entity.baseHasLevel)
        baseValue = entity.baseConstant + level + 1 ;
      else
        baseValue = entity.baseConstant;

      if (entity.indexHasLevel)
        indexValue = entity.IndexConstant + level + 1;
      else
        indexValue = entity.IndexConstant;

      double powValue = System.Math.Pow(baseValue, indexValue);

      return (float)(entity.multiplier * powValue + entity.Constant);
    }


  }
}
