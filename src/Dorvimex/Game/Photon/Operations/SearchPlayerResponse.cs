/*
 * Bundles a player search result for code 113: a result code, the PlayerPartialData, an
 * AddFriendState, a HeroDBEntity and two PlayerArenaData values kept in separate fields, arenaData
 * and hyperArenaData. It uses the same string round trip as the other operation messages, with
 * CreateInstanceFromString building an empty instance and Deserialize filling it.
 */
using Dorvimex.Core.Photon.Operations;
using ProtoBuf;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;

namespace Dorvimex.Game.Photon.Operations
{
  [ProtoContract]
  public class SearchPlayerResponse : ResponseBase
  {
    [ProtoMember(10)]
    public GameOPResultCode result;
    [ProtoMember(20)]
    public PlayerPartialData player;
    [ProtoMember(30)]
    public AddFriendState state;
    [ProtoMember(40)]
    public HeroDBEntity hero;
    /// <summary>
    /// arenaData and hyperArenaData share a type but are told apart by tags 50 and 60.
    /// </summary>
    [ProtoMember(50)]
    public PlayerArenaData arenaData;
    [ProtoMember(60)]
    public PlayerArenaData hyperArenaData;

    /// <summary>
    /// Sets nothing, so a null decode leaves every reference field null and result and state at
    /// their enums' zero values.
    /// </summary>
    private SearchPlayerResponse()
    {
    }

    public SearchPlayerResponse(GameOPResultCode result, PlayerPartialData player, AddFriendState state, HeroDBEntity hero, PlayerArenaData arenaData, PlayerArenaData hyperArenaData)
    {
      this.result = result;
      this.player = player;
      this.state = state;
      this.hero = hero;
      this.arenaData = arenaData;
      this.hyperArenaData = hyperArenaData;
    }

    public override byte Code
    {
      get
      {
        return 113;
      }
    }

    public override ResponseBase CreateInstanceFromString(string str)
    {
      SearchPlayerResponse searchPlayerResponse = new SearchPlayerResponse();
      searchPlayerResponse.Deserialize(str);
      return searchPlayerResponse;
    }

    public override string Serialize()
    {
      return OperationBase.Serialize<SearchPlayerResponse>(this);
    }

    public override void Deserialize(string str)
    {
      SearchPlayerResponse serialized = OperationBase.Deserialize<SearchPlayerResponse>(str);
      if (serialized == null)
        return;
      this.result = serialized.result;
      this.player = serialized.player;
      this.state = serialized.state;
      this.hero = serialized.hero;
      this.arenaData = serialized.arenaData;
      this.hyperArenaData = serialized.hyperArenaData;
    }
  }
}
