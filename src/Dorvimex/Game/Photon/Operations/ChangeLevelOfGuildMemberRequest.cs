/*
 * Carries a guild member position change as message code 89 under the GuildPage constraint,
 * holding the target player key and a GuildPositionType. The position defaults to
 * GuildPositionType.Elder in the private constructor, so an instance rebuilt by
 * CreateInstanceFromString from a string that decodes to null ends with Elder, a zero player key
 * and an empty page list.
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
  public class ChangeLevelOfGuildMemberRequest : RequestBase
  {
    [ProtoMember(10)]
    public int targetPlayerKey;
    [ProtoMember(1)]
    private List<DorvimexTuple<string, DateTime>> _pageList;
    [ProtoMember(20)]
    public GuildPositionType guildPosition;

    public override byte Code
    {
      get
      {
        return 89;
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

    private ChangeLevelOfGuildMemberRequest()
    {
      this._pageList = new List<DorvimexTuple<string, DateTime>>();
      this.guildPosition = GuildPositionType.Elder;
    }

    /// <summary>
    /// The Elder default is overwritten by the guildPosition argument, so only the private
    /// constructor path keeps it.
    /// </summary>
    public ChangeLevelOfGuildMemberRequest(int targetPlayerKey, GuildPositionType guildPosition)
    {
      this._pageList = new List<DorvimexTuple<string, DateTime>>();
      this.guildPosition = GuildPositionType.Elder;
      this.targetPlayerKey = targetPlayerKey;
      this.guildPosition = guildPosition;
    }

    public override RequestBase CreateInstanceFromString(string str)
    {
      ChangeLevelOfGuildMemberRequest memberRequest = new ChangeLevelOfGuildMemberRequest();
      memberRequest.Deserialize(str);
      return memberRequest;
    }

    public override string Serialize()
    {
      return OperationBase.Serialize<ChangeLevelOfGuildMemberRequest>(this);
    }

    public override void Deserialize(string str)
    {
      // Replaces targetPlayerKey, guildPosition and pageList together from one decoded object, so
      // the instance never ends with a mix of old and new values.
      ChangeLevelOfGuildMemberRequest serialized = OperationBase.Deserialize<ChangeLevelOfGuildMemberRequest>(str);
      if (serialized == null)
        return;
      this.targetPlayerKey = serialized.targetPlayerKey;
      this.guildPosition = serialized.guildPosition;
      this.pageList = serialized.pageList;
    }
  }
}
