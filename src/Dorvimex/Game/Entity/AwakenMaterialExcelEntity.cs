/*
 * Defines one CSV/protobuf row of awakening material requirements, identified by a material id and
 * a rank. It has four level-up slots and two rank-up slots. Each slot pairs a material string with
 * the id of a quantity formula that AwakenQuantityExcelManager evaluates.
 * AwakenMaterialExcelManager finds a row by rebuilding the same "id_rank" key that ID returns.
 */
using Dorvimex.Core.Data;
using Dorvimex.Core.Libraries.CSV;
using ProtoBuf;

namespace Dorvimex.Game.Entity
{
  [ProtoContract]
  public class AwakenMaterialExcelEntity : DataWithID<string>
  {
    [ProtoMember(10)][CSVData("id")]public string id;
    [CSVData("rank", Translator = "StringToInt")][ProtoMember(20)]public int rank;
    [ProtoMember(30)][CSVData("levelUpmaterial1")]public string levelUpmaterial1;
    /// <summary>
    /// The CSVData column name spells "Quantity" while the field name is "levelUpmaterial1Quntity";
    /// code reads the field, the loader reads the column.
    /// </summary>
    [ProtoMember(40)][CSVData("levelUpmaterial1Quantity")]public string levelUpmaterial1Quntity;
    [CSVData("levelUpmaterial2")][ProtoMember(50)]public string levelUpmaterial2;
    [CSVData("levelUpmaterial2Quantity")][ProtoMember(60)]public string levelUpmaterial2Quntity;
    [ProtoMember(70)][CSVData("levelUpmaterial3")]public string levelUpmaterial3;
    [ProtoMember(80)][CSVData("levelUpmaterial3Quantity")]public string levelUpmaterial3Quntity;
    [ProtoMember(90)][CSVData("levelUpmaterial4")]public string levelUpmaterial4;
    [ProtoMember(100)][CSVData("levelUpmaterial4Quantity")]public string levelUpmaterial4Quntity;
    [CSVData("rankMaterial1")][ProtoMember(110)]public string rankMaterial1;
    [ProtoMember(120)][CSVData("rankMaterial1Quantity")]public string rankMaterial1Quantitiy;
    [CSVData("rankMaterial2")][ProtoMember(130)]public string rankMaterial2;
    [CSVData("rankMaterial2Quantity")][ProtoMember(140)]public string rankMaterial2Quantitiy;

    #region Interfaced

    /// <summary>
    /// The key is id + "_" + rank, so id "A" with rank 3 gives "A_3". Both manager methods
    /// concatenate the same format, so changing it here breaks their lookups.
    /// </summary>
    public override string ID
    {
      get
      {
        return id + "_" + rank;
      }
    }

    #endregion

  }
}
