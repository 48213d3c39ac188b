/*
 * Sends a guild merchant id as a request with operation code 101; levelConstraintName reports
 * SubSystemType.NoConstraint, so its string is "NoConstraint". The private constructor plus
 * Deserialize rebuild the object from a string, copying merchantId and the page list from a
 * decoded temporary.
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
  public class BuyGuildMerchantRequest : RequestBase
  {
    [ProtoMember(10)]
    public string merchantId;
    [ProtoMember(1)]
    private List<DorvimexTuple<string, DateTime>> _pageList;

    public override byte Code
    {
      get
      {
        return 101;
      }
    }

    public override string levelConstraintName
    {
      get
      {
        return SubSystemType.NoConstraint.ToString();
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

    /// <summary>
    /// Sets no merchantId, so after a null decode the id stays null while the page list is empty.
    /// </summary>
    private BuyGuildMerchantRequest()
    {
      this._pageList = new List<DorvimexTuple<string, DateTime>>();
    }

    public BuyGuildMerchantRequest(string merchantId)
    {
      this._pageList = new List<DorvimexTuple<string, DateTime>>();
      this.merchantId = merchantId;
    }

    public override RequestBase CreateInstanceFromString(string str)
    {
      BuyGuildMerchantRequest merchantRequest = new BuyGuildMerchantRequest();
      merchantRequest.Deserialize(str);
      return (RequestBase) merchantRequest;
    }

    public override string Serialize()
    {
      return OperationBase.Serialize<BuyGuildMerchantRequest>(this);
    }

    public override void Deserialize(string str)
    {
      BuyGuildMerchantRequest serialized = OperationBase.Deserialize<BuyGuildMerchantRequest>(str);
      if (serialized == null)
        return;
      // The decoded pageList reference replaces the empty list the constructor created.
      this.merchantId = serialized.merchantId;
      this.pageList = serialized.pageList;
    }
  }
}
