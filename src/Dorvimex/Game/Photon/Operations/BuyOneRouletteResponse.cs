/*
 * Carries the roulette outcome for code 119: a result code, costItem, gainitem, the isSpecialDraw
 * flag with matchPoolId, and the updated RouletteDBEntity. Both constructors start with fresh
 * entity objects; the public one then swaps in the arguments, while the private one keeps them, so
 * an instance from CreateInstanceFromString still holds non-null entities after a null decode.
 */
using Dorvimex.Core.Photon.Operations;
using ProtoBuf;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;

namespace Dorvimex.Game.Photon.Operations
{
  [ProtoContract]
  public class BuyOneRouletteResponse : ResponseBase
  {
    /// <summary>
    /// Declaration order differs from tag order; encoding follows the tags 10, 20, 30, 40, 45 and
    /// 50.
    /// </summary>
    [ProtoMember(10)]
    public GameOPResultCode result;
    [ProtoMember(40)]
    public bool isSpecialDraw;
    [ProtoMember(45)]
    public int matchPoolId;
    [ProtoMember(20)]
    public ItemDBEntity costItem;
    [ProtoMember(30)]
    public ItemDBEntity gainitem;
    [ProtoMember(50)]
    public RouletteDBEntity updateRouletteData;

    private BuyOneRouletteResponse()
    {
      this.costItem = new ItemDBEntity();
      this.gainitem = new ItemDBEntity();
      this.updateRouletteData = new RouletteDBEntity();
    }

    public BuyOneRouletteResponse(GameOPResultCode result, ItemDBEntity costItem, ItemDBEntity gainitem, bool isSpecialDraw, int matchPoolId, RouletteDBEntity updateRouletteData)
    {
      this.costItem = new ItemDBEntity();
      this.gainitem = new ItemDBEntity();
      this.updateRouletteData = new RouletteDBEntity();
      this.result = result;
      this.costItem = costItem;
      this.gainitem = gainitem;
      this.isSpecialDraw = isSpecialDraw;
      this.matchPoolId = matchPoolId;
      this.updateRouletteData = updateRouletteData;
    }

    /// <summary>
    /// Declared after the constructors but returns the same code 119 as BuyOneRouletteRequest.
    /// </summary>
    public override byte Code
    {
      get
      {
        return 119;
      }
    }

    public override ResponseBase CreateInstanceFromString(string str)
    {
      BuyOneRouletteResponse oneRouletteResponse = new BuyOneRouletteResponse();
      oneRouletteResponse.Deserialize(str);
      return (ResponseBase) oneRouletteResponse;
    }

    public override string Serialize()
    {
      return OperationBase.Serialize<BuyOneRouletteResponse>(this);
    }

    /// <summary>
    /// Copies all six decoded fields, replacing the placeholder entities with the decoded ones.
    /// </summary>
    public override void Deserialize(string str)
    {
      BuyOneRouletteResponse serialized = OperationBase.Deserialize<BuyOneRouletteResponse>(str);
      if (serialized == null)
        return;
      this.result = serialized.result;
      this.costItem = serialized.costItem;
      this.gainitem = serialized.gainitem;
      this.isSpecialDraw = serialized.isSpecialDraw;
      this.matchPoolId = serialized.matchPoolId;
      this.updateRouletteData = serialized.updateRouletteData;
    }
  }
}
