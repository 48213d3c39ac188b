/*
 * Carries a refresh of one roulette as message code 127 under the Roulette constraint, holding
 * rouletteId, xopId and whether the refresh is manual. Serialize and CreateInstanceFromString pass
 * the object through OperationBase, and Deserialize copies the decoded rouletteId, xopId,
 * isManualRefresh and page list onto the current instance.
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
  public class RefreshSingleRouletteRequest : RequestBase
  {
    /// <summary>
    /// Tags are 1 for the page list, 10 for rouletteId, 20 for xopId and 30 for isManualRefresh;
    /// BuyOneRouletteRequest numbers its xopId 15, so the same name does not share a tag across
    /// messages.
    /// </summary>
    [ProtoMember(20)]
    public int xopId;
    [ProtoMember(30)]
    public bool isManualRefresh;
    [ProtoMember(1)]
    private List<DorvimexTuple<string, DateTime>> _pageList;
    [ProtoMember(10)]
    public string rouletteId;

    public override byte Code
    {
      get
      {
        return 127;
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

    /// <summary>
    /// After a null decode the instance keeps an empty rouletteId, xopId 0, isManualRefresh false
    /// and an empty page list.
    /// </summary>
    private RefreshSingleRouletteRequest()
    {
      this._pageList = new List<DorvimexTuple<string, DateTime>>();
      this.rouletteId = string.Empty;
    }

    public RefreshSingleRouletteRequest(string rouletteId, int xopId, bool isManualRefresh)
    {
      this._pageList = new List<DorvimexTuple<string, DateTime>>();
      this.rouletteId = string.Empty;
      this.rouletteId = rouletteId;
      this.xopId = xopId;
      this.isManualRefresh = isManualRefresh;
    }

    public override RequestBase CreateInstanceFromString(string str)
    {
      RefreshSingleRouletteRequest singleRouletteRequest = new RefreshSingleRouletteRequest();
      singleRouletteRequest.Deserialize(str);
      return (RequestBase) singleRouletteRequest;
    }

    public override string Serialize()
    {
      return OperationBase.Serialize<RefreshSingleRouletteRequest>(this);
    }

    public override void Deserialize(string str)
    {
      RefreshSingleRouletteRequest serialized = OperationBase.Deserialize<RefreshSingleRouletteRequest>(str);
      if (serialized == null)
        return;
      this.rouletteId = serialized.rouletteId;
      this.xopId = serialized.xopId;
      this.isManualRefresh = serialized.isManualRefresh;
      this.pageList = serialized.pageList;
    }
  }
}
