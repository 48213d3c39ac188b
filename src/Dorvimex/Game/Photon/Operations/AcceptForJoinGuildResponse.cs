/*
 * Holds the result code and guild container returned for operation code 86, with the same string
 * round trip as the request: Serialize hands the object to OperationBase, and
 * CreateInstanceFromString builds an empty instance and fills it through Deserialize.
 */
using Dorvimex.Core.Photon.Operations;
using ProtoBuf;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;

namespace Dorvimex.Game.Photon.Operations
{
  [ProtoContract]
  public class AcceptForJoinGuildResponse : ResponseBase
  {
    [ProtoMember(10)]
    public GameOPResultCode resultCode;
    [ProtoMember(20)]
    public GuildContainer guildContainer;

    public override byte Code
    {
      get
      {
        return 86;
      }
    }

    /// <summary>
    /// Leaves both fields at their defaults, so if Deserialize gets null back the result code is
    /// the enum's zero value and guildContainer is null.
    /// </summary>
    private AcceptForJoinGuildResponse()
    {
    }

    public AcceptForJoinGuildResponse(GameOPResultCode resultCode, GuildContainer guildContainer)
    {
      this.resultCode = resultCode;
      this.guildContainer = guildContainer;
    }

    public override ResponseBase CreateInstanceFromString(string str)
    {
      AcceptForJoinGuildResponse joinGuildResponse = new AcceptForJoinGuildResponse();
      joinGuildResponse.Deserialize(str);
      return joinGuildResponse;
    }

    public override string Serialize()
    {
      return OperationBase.Serialize<AcceptForJoinGuildResponse>(this);
    }

    public override void Deserialize(string str)
    {
      AcceptForJoinGuildResponse serialized = OperationBase.Deserialize<AcceptForJoinGuildResponse>(str);
      if (serialized == null)
        return;
      this.resultCode = serialized.resultCode;
      this.guildContainer = serialized.guildContainer;
    }
  }
}
