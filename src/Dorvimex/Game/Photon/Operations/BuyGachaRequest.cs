/*
 * Packs a gacha purchase into a request message with operation code 23 under the Gacha level
 * constraint: the gacha id, xopId, the allowType and whether the alternative price is used.
 * Serialize and CreateInstanceFromString form a round trip through OperationBase, with Deserialize
 * copying each decoded field onto the current instance.
 */
using Dorvimex.Core.DataStructures;
using Dorvimex.Core.Photon.Operations;
using System;
using System.Collections.Generic;
using ProtoBuf;
using Dorvimex.Game.Utilities;

namespace Dorvimex.Game.Photon.Operations
{
  [ProtoContract]
  public class BuyGachaRequest : RequestBase
  {
    /// <summary>
    /// Fields are declared out of tag order; the ProtoMember numbers 1, 10, 15, 20 and 30, not the
    /// declaration order, identify them in the encoded form.
    /// </summary>
    [ProtoMember(30)]
    public bool isUsingAlternativePrice;
    [ProtoMember(15)]
    public int xopId;
    [ProtoMember(20)]
    public BuyGachaAllowType allowType;
    [ProtoMember(1)]
    private List<DorvimexTuple<string, DateTime>> _pageList;
    [ProtoMember(10)]
    public string gachaId;

    public override byte Code
    {
      get
      {
        return 23;
      }
    }

    public override string levelConstraintName
    {
      get
      {
        return SubSystemType.Gacha.ToString();
      }
    }

    public override List<DorvimexTuple<string, DateTime>> pageList
    {
      get
      {
        return this._pageList;
      }
      set
      {
        this._pageList = value;
      }
    }

    private BuyGachaRequest()
    {
      this._pageList = new List<DorvimexTuple<string, DateTime>>();
      this.gachaId = string.Empty;
    }

    /// <summary>
    /// gachaId is first set to string.Empty and then replaced by the argument, so a null gachaId
    /// argument leaves the field null.
    /// </summary>
    public BuyGachaRequest(string gachaId, int xopId, BuyGachaAllowType allowType, bool isUsingAlternativePrice)
    {
      this._pageList = new List<DorvimexTuple<string, DateTime>>();
      this.gachaId = string.Empty;
      this.gachaId = gachaId;
      this.xopId = xopId;
      this.allowType = allowType;
      this.isUsingAlternativePrice = isUsingAlternativePrice;
    }

    public override RequestBase CreateInstanceFromString(string str)
    {
      BuyGachaRequest buyGachaRequest = new BuyGachaRequest();
      buyGachaRequest.Deserialize(str);
      return (RequestBase) buyGachaRequest;
    }

    public override string Serialize()
    {
      return OperationBase.Serialize<BuyGachaRequest>(this);
    }

    public override void Deserialize(string str)
    {
      BuyGachaRequest serialized = OperationBase.Deserialize<BuyGachaRequest>(str);
      // A null decode returns early and keeps what the instance already held, which for a fresh
      // instance is an empty gachaId and an empty page list.
      if (serialized == null)
        return;
      this.gachaId = serialized.gachaId;
      this.xopId = serialized.xopId;
      this.allowType = serialized.allowType;
      this.isUsingAlternativePrice = serialized.isUsingAlternativePrice;
      this.pageList = serialized.pageList;
    }
  }
}
