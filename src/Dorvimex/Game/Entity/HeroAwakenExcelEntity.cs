/*
 * Describes one awakening tier of a hero, loaded from CSV, serialized with protobuf, and keyed by
 * "heroId_tier". Several columns are parsed by methods on this class whose names match the
 * Translator values in the CSVData attributes: unlock conditions, an attribute-to-float dictionary
 * and a single item. At run time the parsed condition list answers whether the tier is unlocked,
 * gives each condition's status and display text, and lazily resolves the skill id list into skill
 * rows. The display name is localized using ID as the key.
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
  public class HeroAwakenExcelEntity : DataWithID<string>
  {
    #region Interfaced
    /// <summary>
    /// Cache for skillEntityList; it stays null until that property is first read.
    /// </summary>
    private List<HeroSkillExcelEntity>_skillEntityList;
    public override string ID
    {
      get
      {
        return heroId.ToString()+"_"+tier;
      }
    }
    [ProtoMember(10)]
    [CSVData("heroId", Translator = "StringToInt")]
    public int heroId
    {
      get;
      set;
    }

    [CSVData("tier", Translator = "StringToInt")]
    [ProtoMember(20)]
    public int tier
    {
      get; set;
    }
    [ProtoMember(30)]
    [CSVData("tierUnlock", Translator = "StringToAwakenCondition")]
    public List<AwakenConditionData> tierUnlock
    {
      get; set;
    }
    [ProtoMember(50)]
    [CSVData("skin", Translator = "StringToStringList")]
    public List<string> skin
    {
      get; set;
    }
    [ProtoMember(60)]
    [CSVData("skillList", Translator = "StringToIntList")]
    public List<int> newSkillList
    {
      get; set;
    }
    [ProtoMember(70)]
    [CSVData("materialIndex")]
    public string material
    {
      get; set;
    }
    /// <summary>
    /// These are the localization categories: the first is used by getName with ID as the key.
    /// </summary>
    static string s_AwakeEquipNameCategory= "AwakeEquipNameCategory";
    static string s_AwakeConditionCategory= "AwakeConditionTextCategory";
    [ProtoMember(40)]
    [CSVData("awakenAttribute", Translator = "StringToAttributeTypeFloatDict")]
    public Dictionary<AttributeType, float> awakenAttribute = new Dictionary<AttributeType, float>();

    [CSVData("tierItem", Translator = "StringToItem")]
    [ProtoMember(80)]
    public ItemDBEntity tierItem
    {
      get; set;
    }

    public string getName
    {
      get
      {
        return Localizer.GetLocalization(s_AwakeEquipNameCategory, ID);
      }
    }
    /// <summary>
    /// Newlines are removed first, then the string is split into inner lists. The first element of
    /// each inner list is parsed as an AwakenCondition name and the remaining elements become that
    /// condition's arguments. For example, a three-element list yields one condition with two
    /// string arguments. An entry whose first element is not a valid enum name throws, the catch
    /// skips it, and parsing carries on with the next entry.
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
    /// Only inner lists with exactly two elements, attribute name then value, are used. Any
    /// exception, including Add on a duplicate attribute, ends parsing and returns the entries
    /// added up to that point.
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
    /// Stripped empty input gives null, so tierItem can be null. Otherwise the first list element
    /// is the item id and the second is the quantity.
    /// </summary>
    public object StringToItem(string str)
    {
      str = str.Replace("\n", string.Empty);
      str = str.Replace("\r", string.Empty);
      if (str == string.Empty || str == null)
        return null;
      ItemDBEntity temp = new ItemDBEntity();
      var itemData = (List<string>)StringToStringList(str);
      // Fewer than two elements or non-numeric text throws from this method, since nothing here
      // catches it.
      temp.itemId = Convert.ToInt32(itemData[0]);
      temp.quantity = Convert.ToInt32(itemData[1]);
      return temp;
    }

    /// <summary>
    /// Every condition must pass, and checking stops at the first failure. An empty tierUnlock list
    /// returns true.
    /// </summary>
    public bool checkUnlock(HeroDBEntity hero,PlayerData pd)
    {
      foreach (var condition in tierUnlock)
      {
        if (!condition.isUnlock(hero, pd))
          return false;
      }
      return true;
    }

    /// <summary>
    /// Built once on first read from newSkillList and then cached. Skill ids with no row in
    /// HeroSkillExcelManager are left out, so the list can be shorter than newSkillList. Later
    /// changes to newSkillList are not reflected.
    /// </summary>
    public List<HeroSkillExcelEntity> skillEntityList
    {
      get
      {
        if (_skillEntityList == null)
        {
          _skillEntityList = new List<HeroSkillExcelEntity>();
          foreach (var skillId in newSkillList)
          {
            var entity = HeroSkillExcelManager.Instance.GetDataByID(skillId);
            if(entity!=null)
              _skillEntityList.Add(entity);
          }
        }
        return _skillEntityList;
      } 
    }

    /// <summary>
    /// Entries follow tierUnlock order, so index i matches index i of checkSingleUnlock's result.
    /// </summary>
    public List<string> getTierUnlockDescription(PlayerData pd)
    {
      var output=new List<string>();
      foreach (var condition in tierUnlock)
      {
       output.Add(condition.getDisplayString(pd,this));
      }
      return output;
    }


    /// <summary>
    /// Unlike checkUnlock, this evaluates every condition without stopping early, returning one
    /// flag per condition in tierUnlock order.
    /// </summary>
    public List<bool> checkSingleUnlock(HeroDBEntity hero, PlayerData pd)
    {
      var output=new List<bool>();
      foreach (var condition in tierUnlock)
      {
        output.Add(condition.isUnlock(hero, pd));
      }
      return output;
    }

    #endregion
  }
}
