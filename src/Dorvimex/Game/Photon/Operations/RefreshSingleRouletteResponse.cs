/*
 * Returns the refresh outcome for code 127: the result code, rouletteId and xopId, the updated
 * RouletteDBEntity and a deleteItem entity. Both constructors first set an empty id and fresh
 * entities; the private one keeps them, so a response from CreateInstanceFromString has non-null
 * members if decoding returns null.
 */
using Dorvimex.Core.Photon.Operations;
using ProtoBuf;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;

namespace Dorvimex.Game.Photon.Operations
{
  [ProtoContract]
  public class RefreshSingleRouletteResponse : ResponseBase
  {
    [ProtoMember(10)]
    public GameOPResultCode result;
    /// <summary>
    /// xopId is tag 30 here but tag 20 in RefreshSingleRouletteRequest; tags are per message, so
    /// the two need not match.
    /// </summary>
    [ProtoMember(30)]
    public int xopId;
    [ProtoMember(20)]
    public string rouletteId;
    [ProtoMember(40)]
    public RouletteDBEntity updateRouletteData;
    [ProtoMember(50)]
    public ItemDBEntity deleteItem;

    private RefreshSingleRouletteResponse()
    {
      this.rouletteId = string.Empty;
      this.updateRouletteData = new RouletteDBEntity();
      this.deleteItem = new ItemDBEntity();
    }

    /// <summary>
    /// Arguments replace the defaults one by one, so a null rouletteId, updateRouletteData or
    /// deleteItem argument ends up as a null field.
    /// </summary>
    public RefreshSingleRouletteResponse(GameOPResultCode result, string rouletteId, int xopId, RouletteDBEntity updateRouletteData, ItemDBEntity deleteItem)
    {
      this.rouletteId = string.Empty;
      this.updateRouletteData = new RouletteDBEntity();
      this.deleteItem = new ItemDBEntity();
      this.result = result;
      this.rouletteId = rouletteId;
      this.xopId = xopId;
      this.updateRouletteData = updateRouletteData;
      this.deleteItem = deleteItem;
    }

    public override byte Code
    {
      get
      {
        return 127;
      }
    }

    public override ResponseBase CreateInstanceFromString(string str)
    {
      RefreshSingleRouletteResponse singleRouletteResponse = new RefreshSingleRouletteResponse();
      singleRouletteResponse.Deserialize(str);
      return (ResponseBase) singleRouletteResponse;
    }

    public override string Serialize()
    {
      return OperationBase.Serialize<RefreshSingleRouletteResponse>(this);
    }

    public override void Deserialize(string str)
    {
      RefreshSingleRouletteResponse serialized = OperationBase.Deserialize<RefreshSingleRouletteResponse>(str);
      if (serialized == null)
        return;
      this.result = serialized.result;
      this.rouletteId = serialized.rouletteId;
      this.xopId = serialized.xopId;
      this.updateRouletteData = serialized.updateRouletteData;
      this.deleteItem = serialized.deleteItem;
    }
  }
}
