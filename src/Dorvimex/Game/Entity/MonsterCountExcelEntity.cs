/*
 * Defines rows keyed by an integer monster count, each mapping attribute types to coefficients
 * parsed from one CSV column. MonsterCountExcelManager stores these rows by that count through its
 * base class.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Dorvimex.Core.Data;
using Dorvimex.Core.Libraries.CSV;
using Dorvimex.Game.Utilities;
using ProtoBuf;

namespace Dorvimex.Game.Entity
{
  [ProtoContract]
  public class MonsterCountExcelEntity : DataWithID<Int32>
  {
    #region Interfaced


    /// <summary>
    /// ID is the count itself, so each count value identifies one row.
    /// </summary>
    public override Int32 ID
    {
      get { return count; }
    }

    [CSVData("count", Translator = "StringToInt")]
    [ProtoMember(10)]
    public Int32 count { get; set; }

    [ProtoMember(20)]
    [CSVData("monsterCountCoeff",Translator="StringToAttributeTypeFloatDict")]
    public Dictionary<AttributeType,float> monsterCountCoeff= new Dictionary<AttributeType, float>();

    /// <summary>
    /// Only inner lists with exactly two elements, attribute name then number, are used. The first
    /// exception, such as a duplicate attribute or unparsable text, ends parsing and returns the
    /// entries added before it.
    /// </summary>
    public object StringToAttributeTypeFloatDict( String str)
    {
      var temp = new Dictionary<AttributeType, float>();
#region try
      try
      {
        var ss = (List<StringList>) StringToListOfStringList(str);
        if (ss != null)
        {
          foreach (var tempStrList in ss)
          {
            if (tempStrList.List.Count==2)
            {
              var type = (AttributeType) StringToEnumObject(tempStrList.List[0], typeof
                (AttributeType));
              // Convert.ToSingle is given the invariant culture, like the StringToFloat used by the
              // awaken and enchant tables.
              var value = Convert.ToSingle(tempStrList.List[1], CultureInfo.InvariantCulture);
              temp.Add(type,value);
            }
          }
        }
      }
      catch (Exception)
      {
      }
#endregion

      return temp;
    }



    #endregion
  }

  /// <summary>
  /// Adds no members of its own; lookup by count comes from DataWithIDManager.
  /// </summary>
  public class MonsterCountExcelManager : DataWithIDManager<MonsterCountExcelEntity, int>
  {
    #region Interfaced

    #endregion

  }
}
