/*
 * Returns the merchant entity, the guild container and a result code for operation code 101, using
 * the same Serialize, CreateInstanceFromString and Deserialize round trip as the other operation
 * messages here.
 */
using Dorvimex.Core.Photon.Operations;
using ProtoBuf;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;

namespace Dorvimex.Game.Photon.Operations
{
  [ProtoContract]
  public class BuyGuildMerchantResponse : ResponseBase
  {
    [ProtoMember(10)]
    public GuildMerchantDBEntity merchant;
    [ProtoMember(15)]
    public GuildContainer guildContainer;
    [ProtoMember(20)]
    public GameOPResultCode result;

    public override byte Code
    {
      get
      {
        return 101;
      }
    }

    /// <summary>
    /// Leaves every field at its default; a null decode therefore yields a null merchant and
    /// guildContainer and the enum's zero result.
    /// </summary>
    private BuyGuildMerchantResponse()
    {
    }

    public BuyGuildMerchantResponse(GuildMerchantDBEntity merchant, GuildContainer guildContainer, GameOPResultCode result)
    {
      this.merchant = merchant;
      this.guildContainer = guildContainer;
      this.result = result;
    }

    public override ResponseBase CreateInstanceFromString(string str)
    {
      BuyGuildMerchantResponse merchantResponse = new BuyGuildMerchantResponse();
      merchantResponse.Deserialize(str);
      return (ResponseBase) merchantResponse;
    }

    public override string Serialize()
    {
      return OperationBase.Serialize<BuyGuildMerchantResponse>(this);
    }

    /// <summary>
    /// Overwrites all three fields from the decoded copy, so values set before the call are
    /// discarded unless decoding returns null.
    /// </summary>
    public override void Deserialize(string str)
    {
      BuyGuildMerchantResponse serialized = OperationBase.Deserialize<BuyGuildMerchantResponse>(str);
      if (serialized == null)
        return;
      this.merchant = serialized.merchant;
      this.guildContainer = serialized.guildContainer;
      this.result = serialized.result;
    }
  }
}
