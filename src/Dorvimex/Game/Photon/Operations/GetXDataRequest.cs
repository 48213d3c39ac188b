/*
 * Requests a set of PlayerDataType values as message code 70 with no level constraint.
 * includeTypes is a HashSet, so each type appears at most once in the request. The private
 * constructor and Deserialize rebuild the request from a string, copying includeTypes and the page
 * list from a decoded temporary.
 */
using Dorvimex.Core.DataStructures;
using Dorvimex.Core.Photon.Operations;
using System;
using System.Collections.Generic;
using ProtoBuf;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;

namespace Dorvimex.Game.Photon.Operations
{
  [ProtoContract]
  public class GetXDataRequest : RequestBase
  {
    [ProtoMember(10)]
    public HashSet<PlayerDataType> includeTypes;
    [ProtoMember(1)]
    private List<DorvimexTuple<string, DateTime>> _pageList;

    public override byte Code
    {
      get
      {
        return 70;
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

    private GetXDataRequest()
    {
      this.includeTypes = new HashSet<PlayerDataType>();
      this._pageList = new List<DorvimexTuple<string, DateTime>>();
    }

    /// <summary>
    /// The empty set created first is replaced by the argument, so a null argument leaves
    /// includeTypes null.
    /// </summary>
    public GetXDataRequest(HashSet<PlayerDataType> includeTypes)
    {
      this.includeTypes = new HashSet<PlayerDataType>();
      this._pageList = new List<DorvimexTuple<string, DateTime>>();
      this.includeTypes = includeTypes;
    }

    public override RequestBase CreateInstanceFromString(string str)
    {
      GetXDataRequest xdataRequest = new GetXDataRequest();
      xdataRequest.Deserialize(str);
      return xdataRequest;
    }

    public override string Serialize()
    {
      return OperationBase.Serialize<GetXDataRequest>(this);
    }

    public override void Deserialize(string str)
    {
      GetXDataRequest serialized = OperationBase.Deserialize<GetXDataRequest>(str);
      if (serialized == null)
        return;
      // Assigns the decoded set itself rather than merging into the existing one, so types held
      // before the call are dropped.
      this.includeTypes = serialized.includeTypes;
      this.pageList = serialized.pageList;
    }
  }
}
