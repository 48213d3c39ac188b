using Dorvimex.Game.Entity;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;

/// <summary>
/// Asks the server to unlock a hero's enchant, handing the answer to the callback.
/// </summary>
public class HeroEnchantUnlock_ClientRequest : ClientRequestBaseClass<HeroEnchantUnlockResponse>
{
	public void DoSendRequest(int heroId, System.Action<HeroEnchantUnlockResponse> callback)
	{
		sendRequest(new HeroEnchantUnlockRequest(heroId), null, true, callback);
	}
}
