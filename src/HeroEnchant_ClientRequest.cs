using Dorvimex.Game.Entity;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;

/// <summary>
/// Asks the server to enchant a hero, handing the answer to the callback.
/// </summary>
public class HeroEnchant_ClientRequest : ClientRequestBaseClass<HeroEnchantResponse>
{
	public void DoSendRequest(int heroId, int enchantId, bool isBoost, System.Action<HeroEnchantResponse> callback)
	{
		sendRequest(new HeroEnchantRequest(heroId, enchantId, isBoost), null, true, callback);
	}
}
