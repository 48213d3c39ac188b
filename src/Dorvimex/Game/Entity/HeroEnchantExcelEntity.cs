/*
 * Describes one enchantment option of a hero, keyed by "heroId_enchantId" and loaded from CSV with
 * protobuf serialization. Columns are parsed by methods on this class whose names match the
 * CSVData Translator values: unlock conditions, an attribute-to-float dictionary, and item lists
 * for materials and boosts. checkUnlock then evaluates the parsed conditions against a hero and
 * the player data.
 */
using System;
using System.Collections.Generic;
using Dorvimex.Core.Data;
using Dorvimex.Core.Libraries.CSV;
using Dorvimex.Game.Utilities;
using Dorvimex.SevenSouls.Utilities.Localization;
using ProtoBuf;

namespace Dorvimex.Game.Entity
{
  [ProtoContract]
  public class HeroEnchantExcelEntity : DataWithID<string>
  {
#region Interfaced

      /// <summary>
      /// For example, heroId 5 with enchantId 2 gives "5_2".
      /// </summary>
      public override string ID
      {
        get
        {
            return heroId.ToString()+"_"+enchantId;
        }
      }

      [CSVData("heroId", Translator = "StringToInt")]
      [ProtoMember(10)]
      public int heroId
      {
          get; set;
      }

      [CSVData("enchantId", Translator = "StringToInt")]
      [ProtoMember(20)]
      public int enchantId
      {
          get; set;
      }
      /// <summary>
      /// The CSV column is named as spelled in the attribute, "enchnatAttribute", which differs
      /// from the field name enchantAttribute.
      /// </summary>
      [ProtoMember(30)]
      [CSVData("enchnatAttribute", Translator = "StringToAttributeTypeFloatDict")]
      public Dictionary<AttributeType, float> enchantAttribute = new Dictionary<AttributeType, float>();

      [CSVData("unlock", Translator = "StringToAwakenCondition")]
      [ProtoMember(40)]
      public List<AwakenConditionData> unlock
      {
          get; set;
      }
      [ProtoMember(50)]
      [CSVData("materialList", Translator = "StringToItemList")]
      public List<ItemDBEntity> materialList
      {
          get; set;
      }

      [CSVData("boostList", Translator = "StringToItemList")]
      [ProtoMember(60)]
      public List<ItemDBEntity> boostList
      {
          get; set;
      }
      [CSVData("picName")]
      [ProtoMember(70)]
      public string picName
      {
          get; set;
      }
    /// <summary>
    /// Works the same as HeroAwakenExcelEntity.StringToAwakenCondition: the first element of each
    /// inner list names the condition and the rest are its arguments. Entries that fail to parse
    /// are skipped.
    /// </summary>
    public object StringToAwakenCondition(string str)
    {
      List<AwakenConditionData> output = new List<AwakenConditionData>();
      str = str.Replace("\n", string.Empty);
      str = str.Replace("\r", string.Empty);
      if (str != string.Empty && str != null)
      {
        var temp = (List<StringList>)StringToListOfStringList(str);
        foreach (var tempStrList in temp)
        {
          try
          {
            AwakenCondition condition  = (AwakenCondition)Enum.Parse(typeof(AwakenCondition),tempStrList.List[0]);
            List<string> stringList = new List<string>();
            for (int i = 1; i < tempStrList.List.Count; i++)
            {
              stringList.Add(tempStrList.List[i]);
            }

            AwakenConditionData awakenConditionData=new AwakenConditionData(condition,stringList);
            output.Add(awakenConditionData);

          }
          catch (Exception e)
          {
            continue;
          }
        }
      }
      return output;
    }
    /// <summary>
    /// Keeps only two-element entries. Any exception, such as a duplicate attribute, stops parsing
    /// and returns what was added so far.
    /// </summary>
    public object StringToAttributeTypeFloatDict(String str)
    {
      var temp = new Dictionary<AttributeType, float>();
      #region try
      try
      {
        var ss = (List<StringList>)StringToListOfStringList(str);
        if (ss != null)
        {
          foreach (var tempStrList in ss)
          {
            if (tempStrList.List.Count == 2)
            {
              var type = (AttributeType)StringToEnumObject(tempStrList.List[0], typeof(AttributeType));
              var value = (float)StringToFloat(tempStrList.List[1]);
              temp.Add(type, value);
            }
          }
        }
      }
      catch (Exception e)
      {
      }
      #endregion
      return temp;
    }
    

    /// <summary>
    /// Stripped empty input gives an empty list rather than null. Entries without exactly two
    /// elements, or with non-numeric text, are skipped one at a time, so [[100,3],[x,1],[7]] yields
    /// only item 100 with quantity 3.
    /// </summary>
    public object StringToItemList(string str)
    {
      str = str.Replace("\n", string.Empty);
      str = str.Replace("\r", string.Empty);
      if (str == string.Empty || str == null)
        return new List<ItemDBEntity>();

      List<ItemDBEntity> output=new List<ItemDBEntity>();
      var data=(List<StringList>)StringToListOfStringList(str);
      foreach (var itemData in data)
      {
        if (itemData.List.Count == 2)
        {
          try
          {
            ItemDBEntity temp=new ItemDBEntity();
            temp.itemId = Convert.ToInt32( itemData.List[0]);
            temp.quantity = Convert.ToInt32(itemData.List[1]);
            output.Add(temp);
          }
          catch (Exception e)
          {
          }
        }
      }

      return output;
    }
    /// <summary>
    /// All unlock conditions must pass, and checking stops at the first failure. An empty list
    /// returns true.
    /// </summary>
    public bool checkUnlock(HeroDBEntity hero, PlayerData pd)
    {
      foreach (var condition in unlock)
      {
        if (!condition.isUnlock(hero, pd))
          return false;
      }
      return true;
    }
#endregion
  }
}
