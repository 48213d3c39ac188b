/*
 * Returns the result code, a GuildContainer and the target member's GuildMemberDBEntity for
 * operation code 89, through the same string round trip as its request.
 */
using Dorvimex.Core.Photon.Operations;
using ProtoBuf;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;

namespace Dorvimex.Game.Photon.Operations
{
  [ProtoContract]
  public class ChangeLevelOfGuildMemberResponse : ResponseBase
  {
    [ProtoMember(10)]
    public GameOPResultCode resultCode;
    [ProtoMember(20)]
    public GuildMemberDBEntity targetMemberData;
    /// <summary>
    /// urContainer uses tag 15, between resultCode at 10 and targetMemberData at 20, regardless of
    /// where it is declared.
    /// </summary>
    [ProtoMember(15)]
    public GuildContainer urContainer;

    public override byte Code
    {
      get
      {
        return 89;
      }
    }

    /// <summary>
    /// Creates an empty GuildContainer so that after a null decode urContainer is non-null, while
    /// targetMemberData stays null.
    /// </summary>
    private ChangeLevelOfGuildMemberResponse()
    {
      this.urContainer = new GuildContainer();
    }

    /// <summary>
    /// Passing null for urContainer replaces the empty container, so the field ends up null.
    /// </summary>
    public ChangeLevelOfGuildMemberResponse(GameOPResultCode resultCode, GuildContainer urContainer, GuildMemberDBEntity targetMemberData)
    {
      this.urContainer = new GuildContainer();
      this.resultCode = resultCode;
      this.urContainer = urContainer;
      this.targetMemberData = targetMemberData;
    }

    public override ResponseBase CreateInstanceFromString(string str)
    {
      ChangeLevelOfGuildMemberResponse memberResponse = new ChangeLevelOfGuildMemberResponse();
      memberResponse.Deserialize(str);
      return memberResponse;
    }

    public override string Serialize()
    {
      return OperationBase.Serialize<ChangeLevelOfGuildMemberResponse>(this);
    }

    public override void Deserialize(string str)
    {
      ChangeLevelOfGuildMemberResponse serialized = OperationBase.Deserialize<ChangeLevelOfGuildMemberResponse>(str);
      if (serialized == null)
        return;
      this.resultCode = serialized.resultCode;
      this.urContainer = serialized.urContainer;
      this.targetMemberData = serialized.targetMemberData;
    }
  }
}
