/*
 * Picks a weighted random merchant item type from a selection group. It then turns each of that
 * row's sold items into one concrete item for the player.
 */
using System.Collections.Generic;
using Dorvimex.Core.Data;
using Dorvimex.Core.Libraries;


namespace Dorvimex.Game.Entity
{
  public class MerchantItemTypeExcelManager : DataWithIDManager<MerchantItemTypeExcelEntity, int>
  {
    public static MerchantItemTypeExcelManager Instance = new MerchantItemTypeExcelManager();

    public MerchantItemTypeExcelEntity getRandomItem(string selectItemGroup, PlayerData playerData)
    {
      // Each row in the group is listed selectRatio times. Ratios of 3 and 1 give [a, a, a, b], so
      // a fills three of the four entries.
      List<int> Ids = new List<int>();
      foreach(MerchantItemTypeExcelEntity entity in GetList){
        if(entity.selectItemGroup == selectItemGroup){
          for(var i = 0; i < entity.selectRatio; i++){
            Ids.Add(entity.id);
          }
        }
      }
      int selectRandomId = RandomGenerator.Generate<int>(Ids);
      MerchantItemTypeExcelEntity mite = GetDataByID(selectRandomId);//选出来商品
      List<ItemDBEntity> randomSoldItems = new List<ItemDBEntity>();
      foreach (var item in mite.soldItems)
      {
        List<ItemDBEntity> soldItems = mite.getAllAvalibleSellingItems(playerData, item);//从选出来的商品中，根据条件选择随机生成的卖出去的商品
        ItemDBEntity soldItem = RandomGenerator.Generate<ItemDBEntity>(soldItems);//从选择的商品中，生成最终要卖的商品
        randomSoldItems.Add(soldItem);
      }
      // Returns a new entity carrying only the chosen id, the resolved sold items and the price
      // item. Other fields such as bonusItem and discountTagId keep their defaults, and the table
      // row itself is left unchanged.
      MerchantItemTypeExcelEntity entityc = new MerchantItemTypeExcelEntity();
      entityc.id = selectRandomId;
      entityc.soldItems = randomSoldItems;
      entityc.priceItem = mite.priceItem;
      return entityc;
    }


  }
}
