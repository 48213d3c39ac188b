/*
 * Holds one guild merchant table row, read from the CSV columns named in the CSVData attributes
 * and serialized by protobuf-net under the ProtoMember tags. Item strings become ItemDBEntity
 * values in two ways: itemList rebuilds its list from the stored rows on every read, and
 * StringToItem, named as the Translator for itemPrice, converts a single cell. The display name is
 * looked up in the localizer by the merchant type's enum name.
 */
using System;
using System.Collections.Generic;
using Dorvimex.Core.Data;
using Dorvimex.Core.Libraries.CSV;
using Dorvimex.SevenSouls.Utilities.Localization;
using ProtoBuf;

namespace Dorvimex.Game.Entity
{
  [ProtoContract]
  public class GuildMerchantExcelEntity : DateTimeEventDataWithID<string>
  {
    /// <summary>
    /// Localizer category for merchant type names; getName uses the enum member's name as the key
    /// within it.
    /// </summary>
    private static string s_GuildMerchantTypeNameCategory = "GuildMerchantTypeNameCategory"; 
    public override string ID { get { return id; } }
    [ProtoMember(10)]
    [CSVData("id")]
    public string id { get; set; }
    [ProtoMember(20)]
    [CSVData("merchantType", Translator = "StringToEnumObject", EnumType = typeof(GuildMerchantType))]
    public GuildMerchantType merchantType { get; set; }
    public string getName { get { return Localizer.GetLocalization(s_GuildMerchantTypeNameCategory, merchantType.ToString(), true); } }
    [ProtoMember(30), CSVData("itemDisplayId", Translator = "StringToInt")]
    public int itemDisplayId { get; set; }
    [ProtoMember(40), CSVData("itemList", Translator = "StringToListOfStringList")]
    public List<StringList> listOfStringList;
    /// <summary>
    /// A new list is built on each read, so edits to the returned list are lost. The first two
    /// fields of each row go to the ItemDBEntity constructor through Int32.Parse, which throws on
    /// non-numeric text. A row with fewer than two fields also throws.
    /// </summary>
    public List<ItemDBEntity> itemList
    {
      get
      {
        List<ItemDBEntity> itemList = new List<ItemDBEntity>();
        foreach (StringList list in this.listOfStringList)
        {
          ItemDBEntity itemDBEntity = new ItemDBEntity(Int32.Parse(list.List[0]), Int32.Parse(list.List[1]), 0);
          itemList.Add(itemDBEntity);
        }
        return itemList;
      }
    }
    [ProtoMember(50), CSVData("itemPrice", Translator = "StringToItem")]
    public ItemDBEntity itemPrice { get; set; }

    [ProtoMember(60), CSVData("gainGuildExp", Translator = "StringToInt")]
    public int gainGuildExp { get; set; }

    [ProtoMember(70), CSVData("aquireTime", Translator = "StringToInt")]
    public int aquireTime { get; set; }

    [ProtoMember(80), CSVData("guildLevelConstraint", Translator = "StringToInt")]
    public int guildLevelConstraint { get; set; }

    [ProtoMember(90), CSVData("isBroadcast", Translator = "StringToTFBool")]
    public bool isBroadcast { get; set; }

    /// <summary>
    /// If the cell is empty once line breaks are stripped, this returns null. Otherwise the first
    /// two fields become itemId and quantity.
    /// </summary>
    public object StringToItem(String str)
    {
      str = str.Replace("\n", String.Empty);
      str = str.Replace("\r", String.Empty);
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
  }
}
