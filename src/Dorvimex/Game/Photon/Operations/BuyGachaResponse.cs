/*
 * Carries the outcome of a gacha purchase for operation code 23: the result code, costItem, the
 * getItems list, the updated GachaTimeDBEntity and the displayItems list. The private constructor
 * creates empty entities and lists, so a response built by CreateInstanceFromString has non-null
 * members even when decoding yields null.
 */
using Dorvimex.Core.Photon.Operations;
using ProtoBuf;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using System.Collections.Generic;

namespace Dorvimex.Game.Photon.Operations
{
  [ProtoContract]
  public class BuyGachaResponse : ResponseBase
  {
    [ProtoMember(10)]
    public GameOPResultCode result;
    [ProtoMember(20)]
    public ItemDBEntity costItem;
    [ProtoMember(30)]
    public List<ItemDBEntity> getItems;
    [ProtoMember(40)]
    public GachaTimeDBEntity updateGachaData;
    [ProtoMember(50)]
    public List<ItemDBEntity> displayItems;

    public override byte Code
    {
      get
      {
        return 23;
      }
    }

    private BuyGachaResponse()
    {
      this.costItem = new ItemDBEntity();
      this.getItems = new List<ItemDBEntity>();
      this.updateGachaData = new GachaTimeDBEntity();
      this.displayItems = new List<ItemDBEntity>();
    }

    /// <summary>
    /// The fresh objects made first are replaced by the arguments, so a null argument ends up as a
    /// null field rather than an empty entity or list.
    /// </summary>
    public BuyGachaResponse(GameOPResultCode result, ItemDBEntity costItem, List<ItemDBEntity> gettingItems, GachaTimeDBEntity updateGachaData, List<ItemDBEntity> displayItems)
    {
      this.costItem = new ItemDBEntity();
      this.getItems = new List<ItemDBEntity>();
      this.updateGachaData = new GachaTimeDBEntity();
      this.displayItems = new List<ItemDBEntity>();
      this.result = result;
      this.costItem = costItem;
      this.getItems = gettingItems;
      this.updateGachaData = updateGachaData;
      this.displayItems = displayItems;
    }

    public override ResponseBase CreateInstanceFromString(string str)
    {
      BuyGachaResponse buyGachaResponse = new BuyGachaResponse();
      buyGachaResponse.Deserialize(str);
      return (ResponseBase) buyGachaResponse;
    }

    public override string Serialize()
    {
      return OperationBase.Serialize<BuyGachaResponse>(this);
    }

    public override void Deserialize(string str)
    {
      BuyGachaResponse serialized = OperationBase.Deserialize<BuyGachaResponse>(str);
      if (serialized == null)
        return;
      // These are reference assignments: the lists and entities of the temporary decoded object
      // become this instance's members, replacing the empty ones from the constructor.
      this.result = serialized.result;
      this.costItem = serialized.costItem;
      this.getItems = serialized.getItems;
      this.updateGachaData = serialized.updateGachaData;
      this.displayItems = serialized.displayItems;
    }
  }
}
