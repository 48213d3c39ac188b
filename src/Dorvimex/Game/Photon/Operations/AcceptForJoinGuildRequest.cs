/*
 * Wraps a target player key as a request message with operation code 86 under the GuildPage level
 * constraint. Serialize turns the object into a string through OperationBase, and
 * CreateInstanceFromString rebuilds one by creating an empty instance and running Deserialize on
 * it. Deserialize decodes into a temporary object and copies its fields across, so a null decode
 * leaves the instance as it was.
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
  public class AcceptForJoinGuildRequest : RequestBase
  {
    /// <summary>
    /// Tags 10 and 1 identify these fields in the encoded form; renumbering either stops older
    /// strings from decoding into them.
    /// </summary>
    [ProtoMember(10)]
    public int targetPlayerKey;
    [ProtoMember(1)]
    private List<DorvimexTuple<string, DateTime>> _pageList;

    public override byte Code
    {
      get
      {
        return 86;
      }
    }

    public override string levelConstraintName
    {
      get
      {
        return SubSystemType.GuildPage.ToString();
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

    private AcceptForJoinGuildRequest()
    {
      this._pageList = new List<DorvimexTuple<string, DateTime>>();
    }

    public AcceptForJoinGuildRequest(int targetPlayerKey)
    {
      this._pageList = new List<DorvimexTuple<string, DateTime>>();
      this.targetPlayerKey = targetPlayerKey;
    }

    public override RequestBase CreateInstanceFromString(string str)
    {
      AcceptForJoinGuildRequest joinGuildRequest = new AcceptForJoinGuildRequest();
      joinGuildRequest.Deserialize(str);
      return joinGuildRequest;
    }

    public override string Serialize()
    {
      return OperationBase.Serialize<AcceptForJoinGuildRequest>(this);
    }

    public override void Deserialize(string str)
    {
      AcceptForJoinGuildRequest serialized = OperationBase.Deserialize<AcceptForJoinGuildRequest>(str);
      if (serialized == null)
        return;
      this.targetPlayerKey = serialized.targetPlayerKey;
      this.pageList = serialized.pageList;
    }
  }
}
