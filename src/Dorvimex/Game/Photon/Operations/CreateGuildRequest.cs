/*
 * Collects the settings for a new guild into message code 80 under the GuildPage constraint:
 * guildName, guildPicFrontName, the GuildJoinType and a minimumLevel. Both constructors start from
 * empty strings and a minimumLevel of 1, and the public one then overwrites every field with its
 * arguments. CreateInstanceFromString uses the private constructor and Deserialize, so the
 * defaults survive only when decoding yields null.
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
  public class CreateGuildRequest : RequestBase
  {
    [ProtoMember(1)]
    private List<DorvimexTuple<string, DateTime>> _pageList;
    [ProtoMember(10)]
    public string guildName;
    [ProtoMember(20)]
    public string guildPicFrontName;
    /// <summary>
    /// Has no explicit default, so it starts at the enum's zero value.
    /// </summary>
    [ProtoMember(30)]
    public GuildJoinType guildJoinType;
    /// <summary>
    /// Defaults to 1; a value passed in is stored as given, with no range check here.
    /// </summary>
    [ProtoMember(40)]
    public int minimumLevel;

    public override byte Code
    {
      get
      {
        return 80;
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

    private CreateGuildRequest()
    {
      this._pageList = new List<DorvimexTuple<string, DateTime>>();
      this.guildName = string.Empty;
      this.guildPicFrontName = string.Empty;
      this.minimumLevel = 1;
    }

    public CreateGuildRequest(string guildName, string guildPicFrontName, GuildJoinType guildJoinType, int minimumLevel)
    {
      this._pageList = new List<DorvimexTuple<string, DateTime>>();
      this.guildName = string.Empty;
      this.guildPicFrontName = string.Empty;
      this.minimumLevel = 1;
      this.guildName = guildName;
      this.guildPicFrontName = guildPicFrontName;
      this.guildJoinType = guildJoinType;
      this.minimumLevel = minimumLevel;
    }

    public override RequestBase CreateInstanceFromString(string str)
    {
      CreateGuildRequest createGuildRequest = new CreateGuildRequest();
      createGuildRequest.Deserialize(str);
      return createGuildRequest;
    }

    public override string Serialize()
    {
      return OperationBase.Serialize<CreateGuildRequest>(this);
    }

    public override void Deserialize(string str)
    {
      // On a successful decode all four settings and the page list come from the decoded copy; for
      // example, a string encoding minimumLevel 5 gives minimumLevel 5, replacing the default 1.
      CreateGuildRequest serialized = OperationBase.Deserialize<CreateGuildRequest>(str);
      if (serialized == null)
        return;
      this.guildName = serialized.guildName;
      this.guildPicFrontName = serialized.guildPicFrontName;
      this.guildJoinType = serialized.guildJoinType;
      this.minimumLevel = serialized.minimumLevel;
      this.pageList = serialized.pageList;
    }
  }
}
