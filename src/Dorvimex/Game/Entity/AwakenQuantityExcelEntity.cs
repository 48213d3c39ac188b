/*
 * Holds one set of coefficients for the quantity formula, keyed by its id string.
 * AwakenQuantityExcelManager.getItemAmount computes multiplier * base^index + Constant. Base and
 * index each gain level + 1 when their HasLevel flag is true.
 */
using Dorvimex.Core.Data;
using Dorvimex.Core.Libraries.CSV;
using ProtoBuf;

namespace Dorvimex.Game.Entity
{
  [ProtoContract]
  public class AwakenQuantityExcelEntity : DataWithID<string>
  {
    #region Interfaced

    public override string ID
    {
      get
      {
        return id;
      }
    }
    [CSVData("id")]
    [ProtoMember(10)]
    public string id
    {
      get; set;
    }

    [ProtoMember(20)]
    [CSVData("multiplier", Translator = "StringToInt")]
    public int multiplier
    {
      get; set;
    }

    [ProtoMember(30)]
    [CSVData("baseHasLevel", Translator = "StringToTFBool")]
    public bool baseHasLevel
    {
      get; set;
    }
    [CSVData("baseConstant", Translator = "StringToFloat")]
    [ProtoMember(40)]
    public float baseConstant
    {
      get; set;
    }

    [ProtoMember(50)]
    [CSVData("indexHasLevel", Translator = "StringToTFBool")]
    public bool indexHasLevel
    {
      get; set;
    }
    /// <summary>
    /// IndexConstant is an int while baseConstant is a float, so the base can be fractional but the
    /// exponent always starts from a whole number.
    /// </summary>
    [ProtoMember(60)]
    [CSVData("IndexConstant", Translator = "StringToInt")]
    public int IndexConstant
    {
      get; set;
    }
    [ProtoMember(70)]
    [CSVData("Constant", Translator = "StringToInt")]
    public int Constant
    {
      get; set;
    }
    #endregion
  }
}
