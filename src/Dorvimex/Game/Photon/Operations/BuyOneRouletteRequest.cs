/*
 * Carries a single roulette purchase as message code 119 under the Roulette constraint, holding
 * routeletteId, xopId and the isPayAlternative flag. Serialize writes the object through
 * OperationBase, and CreateInstanceFromString rebuilds it by decoding into a temporary whose
 * fields Deserialize copies onto a new instance.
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
  public class BuyOneRouletteRequest : RequestBase
  {
    /// <summary>
    /// Field numbers are 1 for the page list, 10 for routeletteId, 15 for xopId and 20 for
    /// isPayAlternative; these numbers, not the field names, must stay stable for encoded strings
    /// to decode.
    /// </summary>
    [ProtoMember(20)]
    public bool isPayAlternative;
    [ProtoMember(15)]
    public int xopId;
    [ProtoMember(1)]
    private List<DorvimexTuple<string, DateTime>> _pageList;
    [ProtoMember(10)]
    public string routeletteId;

    public override byte Code
    {
      get
      {
        return 119;
      }
    }

    public override string levelConstraintName
    {
      get
      {
        return SubSystemType.Roulette.ToString();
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

    private BuyOneRouletteRequest()
    {
      this._pageList = new List<DorvimexTuple<string, DateTime>>();
      this.routeletteId = string.Empty;
    }

    /// <summary>
    /// routeletteId is set to string.Empty and at once overwritten by the argument, so the empty
    /// default lasts only on the private constructor path.
    /// </summary>
    public BuyOneRouletteRequest(string routeletteId, int xopId, bool isPayAlternative)
    {
      this._pageList = new List<DorvimexTuple<string, DateTime>>();
      this.routeletteId = string.Empty;
      this.routeletteId = routeletteId;
      this.xopId = xopId;
      this.isPayAlternative = isPayAlternative;
    }

    public override RequestBase CreateInstanceFromString(string str)
    {
      BuyOneRouletteRequest oneRouletteRequest = new BuyOneRouletteRequest();
      oneRouletteRequest.Deserialize(str);
      return (RequestBase) oneRouletteRequest;
    }

    public override string Serialize()
    {
      return OperationBase.Serialize<BuyOneRouletteRequest>(this);
    }

    public override void Deserialize(string str)
    {
      BuyOneRouletteRequest serialized = OperationBase.Deserialize<BuyOneRouletteRequest>(str);
      if (serialized == null)
        return;
      this.routeletteId = serialized.routeletteId;
      this.xopId = serialized.xopId;
      this.isPayAlternative = serialized.isPayAlternative;
      this.pageList = serialized.pageList;
    }
  }
}
