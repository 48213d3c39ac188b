/*
 * Holds one merchant item type row: a weighted entry in a selection group, with the items it
 * sells, their price, a bonus and display data. Rows are read from CSV and serialized by
 * protobuf-net, and the StringTo* methods turn item cells into ItemDBEntity values.
 * getAllAvalibleSellingItems and getSellingItems both expand one sold item into candidate item
 * ids. The first returns bare items, which MerchantItemTypeExcelManager.getRandomItem draws from.
 * The second pairs each item with the price item and this row's id.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Dorvimex.Core.Data;
using Dorvimex.Core.DataStructures;
using Dorvimex.Core.Libraries.CSV;
using ProtoBuf;
using Dorvimex.SevenSouls.Utilities.Localization;

namespace Dorvimex.Game.Entity
{
  [ProtoContract]
  public class MerchantItemTypeExcelEntity : DataWithID<int>
  {
    private static string s_MerchantDiscountCategory = "MerchantDiscountCategory";

    public override int ID { get { return id; } }
    [ProtoMember(10), CSVData("id", Translator = "StringToInt")]
    public int id { get; set; }
    [ProtoMember(20), CSVData("selectItemGroup")]
    /// <summary>
    /// 抽選アイテムグループ
    /// </summary>
    public string selectItemGroup { get; set; }
    /// <summary>
    /// MerchantItemTypeExcelManager.getRandomItem treats this as an integer weight, listing the id
    /// once per unit. A value of 0 or less leaves the row out of the draw.
    /// </summary>
    [ProtoMember(30), CSVData("selectRatio", Translator = "StringToInt")]
    /// <summary>
    /// 抽選アイテムグループの抽選比率
    /// </summary>
    public int selectRatio { get; set; }
    [ProtoMember(40), CSVData("soldItems", Translator = "StringToItemList")]
    /// <summary>
    /// 出現アイテム
    /// </summary>
    public List<ItemDBEntity> soldItems { get; set; }
    [ProtoMember(50), CSVData("priceItem", Translator = "StringToItem")]
    public ItemDBEntity priceItem { get; set; }
    [ProtoMember(60), CSVData("discountTagId")]
    public string discountTagId { get; set; }
    public string getDiscount { get { return Localizer.GetLocalization(s_MerchantDiscountCategory, discountTagId, true); } }
    [ProtoMember(70), CSVData("bonusItem", Translator = "StringToItem")]
    public ItemDBEntity bonusItem { get; set; }
    [ProtoMember(80), CSVData("soldItemDisplayName")]
    public string soldItemDisplayName { get; set; }
    [ProtoMember(90), CSVData("soldItemDisplayPic")]
    public string soldItemDisplayPic { get; set; }

    /// <summary>
    /// Maps the group id in each row's first field to an item built from the second and third
    /// fields. The empty catch drops rows with bad numbers, fewer than three fields or a repeated
    /// group id.
    /// </summary>
    public object StringToItemCostDict(String str){
      Dictionary<string, ItemDBEntity> randomAppearDict = new Dictionary<string, ItemDBEntity>();
      str = str.Replace("\n", string.Empty);
      str = str.Replace("\r", string.Empty);
      if(str != String.Empty && str != null)
      {
        List<StringList> stringListList = (List<StringList>)StringToListOfStringList(str);
        foreach(var stringList in stringListList){
          try
          {
            string needGroupId = stringList.List[0];
            ItemDBEntity item = new ItemDBEntity(int.Parse(stringList.List[1]),int.Parse(stringList.List[2]), 0);
            randomAppearDict.Add(needGroupId, item);
          }
          catch (Exception)
          {

          }
        }
      }
      return randomAppearDict;
    }

    /// <summary>
    /// An empty cell, once line breaks are stripped, yields null, so a missing price or bonus stays
    /// null. Otherwise the first two fields become itemId and quantity, and a cell with only one
    /// field throws.
    /// </summary>
    public object StringToItem(String str)
    {
      str = str.Replace("\n", string.Empty);
      str = str.Replace("\r", string.Empty);
      if (str == String.Empty || str == null)
      {
        return null;
      }
      ItemDBEntity item = new ItemDBEntity();
      List<String> strList = (List<String>)StringToStringList(str);
      item.itemId = Convert.ToInt32(strList[0]);
      item.quantity = Convert.ToInt32(strList[1]);
      return item;
    }

    /// <summary>
    /// Unlike StringToItem, an empty cell gives an empty list rather than null. Only rows with
    /// exactly two fields are kept. Rows with one or three fields are dropped, and so are rows
    /// whose fields are not numbers.
    /// </summary>
    public object StringToItemList(String str)
    {
      str = str.Replace("\n", string.Empty);
      str = str.Replace("\r", string.Empty);
      if (str == String.Empty || str == null)
      {
        return new List<ItemDBEntity>();
      }
      List<ItemDBEntity> itemList = new List<ItemDBEntity>();
      List<StringList> stringListList = (List<StringList>)StringToListOfStringList(str);
      foreach (StringList subStrList in stringListList)
      {
        if (subStrList.List.Count == 2)
        {
          try
          {
            ItemDBEntity item = new ItemDBEntity();
            item.itemId = Convert.ToInt32(subStrList.List[0]);
            item.quantity = Convert.ToInt32(subStrList.List[1]);
            itemList.Add(item);
          }
          catch (Exception)
          {

          }
        }
      }
      return itemList;
    }

    /// <summary>
    /// Joins items as itemId:quantity separated by semicolons. For example, (101, 2) and (205, 1)
    /// build ";101:2;205:1", and Substring(1) drops the leading semicolon to return "101:2;205:1".
    /// No items gives an empty string.
    /// </summary>
    public string getSoldItemsString(){
      string packString = string.Empty;
      foreach(ItemDBEntity item in soldItems){
        packString += ";" + item.itemId + ":" + item.quantity;
      }
      if (packString == string.Empty)
      {
        return packString;
      }
      return packString.Substring(1);
    }

    public List<ItemDBEntity> getAllAvalibleSellingItems(PlayerData playerData, ItemDBEntity soldItem)
    {
      List<ItemDBEntity> avalibleSellingItems = new List<ItemDBEntity>();
      List<int> idList = new List<int>();
      // The switch compares the decimal text of the item id with the case labels. An id with no
      // matching label takes the default branch, which yields the item id itself.
      switch (soldItem.itemId.ToString())
      {
        case "Equipment":
          // Combines a series from 401 to 406 with a slot from 1 to 12. The ids run from 401 * 100
          // + 1 = 40101 up to 40612, 72 in all.
          for (var initId = 401; initId < 401 + 6; initId++)
          {
            for (var subId = 1; subId < 13; subId++)
            {
              idList.Add(initId * 100 + subId);
            }
          }
          break;
        case "EquipmentGem":
          // Five consecutive ids, 4008 through 4012.
          for (var seqId = 4008; seqId < 4008 + 5; seqId++)
          {
            idList.Add(seqId);
          }
          break;
        case "SoulGem_N"://魂玉（N）
          // Each soul gem case collects the soul gem item of every hero of that rarity that
          // isAbleToShow allows for this player.
          foreach (var data in HeroExcelManager.Instance.GetList)
          {
            if ((data.heroRarity == Game.Utilities.HeroRarity.N) && data.isAbleToShow(playerData))
            {
              idList.Add(data.soulGemItemId);
            }
          }
          break;
        case "SoulGem_R"://魂玉（R）
          foreach (var data in HeroExcelManager.Instance.GetList)
          {
            if ((data.heroRarity == Game.Utilities.HeroRarity.R) && data.isAbleToShow(playerData))
            {
              idList.Add(data.soulGemItemId);
            }
          }
          break;
        case "SoulGem_SR"://魂玉（SR）
          foreach (var data in HeroExcelManager.Instance.GetList)
          {
            if ((data.heroRarity == Game.Utilities.HeroRarity.SR) && data.isAbleToShow(playerData))
            {
              idList.Add(data.soulGemItemId);
            }
          }
          break;
        case "SweepTicket"://扫荡券
          idList.Add(11);
          break;
        default:
          idList.Add(soldItem.itemId);
          break;
      }

      // Each candidate takes the quantity of the sold item it came from.
      foreach (int id in idList)
      {
        avalibleSellingItems.Add(new ItemDBEntity(id, soldItem.quantity, 0));
      }
      return avalibleSellingItems;
    }

    /// <summary>
    /// Builds the same candidate ids as getAllAvalibleSellingItems. Here each entry is a tuple of
    /// the candidate item, this row's priceItem and this row's id. The two switches are separate
    /// copies, so a change to the id rules must be made in both.
    /// </summary>
    public List<DorvimexTuple<ItemDBEntity, ItemDBEntity, int>> getSellingItems(PlayerData playerData, ItemDBEntity soldItem)
    {
      List<DorvimexTuple<ItemDBEntity, ItemDBEntity, int>> avalibleSellingItems = new List<DorvimexTuple<ItemDBEntity, ItemDBEntity, int>>();
      List<int> idList = new List<int>();
      switch (soldItem.itemId.ToString())
      {
        case "Equipment":
          for (var initId = 401; initId < 401 + 6; initId++)
          {
            for (var subId = 1;   subId < 13; subId++)
            {
              idList.Add(initId * 100 + subId);
            }
          }
          break;
        case "EquipmentGem":
          for (var seqId = 4008; seqId < 4008 + 5; seqId++)
          {
            idList.Add(seqId);
          }
          break;
        case "SoulGem_N"://魂玉（N）
          foreach (var hero in HeroExcelManager.Instance.GetList)
          {
            if ((hero.heroRarity == Game.Utilities.HeroRarity.N) && hero.isAbleToShow(playerData))
            {
              idList.Add(hero.soulGemItemId);
            }
        }
          break;
        case "SoulGem_R"://魂玉（R）
          foreach (var hero in HeroExcelManager.Instance.GetList)
          {
            if ((hero.heroRarity == Game.Utilities.HeroRarity.R) && hero.isAbleToShow(playerData))
            {
              idList.Add(hero.soulGemItemId);
            }
          }
          break;
        case "SoulGem_SR"://魂玉（SR）
          foreach (var hero in HeroExcelManager.Instance.GetList)
          {
            if ((hero.heroRarity == Game.Utilities.HeroRarity.SR) && hero.isAbleToShow(playerData))
            {
              idList.Add(hero.soulGemItemId);
            }
          }
          break;
        case "SweepTicket"://扫荡券
          idList.Add(11);
          break;
        default:
          idList.Add(soldItem.itemId);
          break;
      }

      foreach (int id in idList)
      {
        ItemDBEntity saleItem = new ItemDBEntity(id, soldItem.quantity, 0);
        avalibleSellingItems.Add(new DorvimexTuple<ItemDBEntity, ItemDBEntity, int>(saleItem, priceItem, this.id));
      }
      return avalibleSellingItems;
    }
  }
}
