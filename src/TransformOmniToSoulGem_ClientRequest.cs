using Dorvimex.Game.Entity;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;

/// <summary>
/// Asks the server to transform omni soul gems into the given hero's soul gems.
/// </summary>
public class TransformOmniToSoulGem_ClientRequest : ClientRequestBaseClass<TransformOmniToSoulGemResponse>
{
	public void DoSendRequest(int itemId, int quantity)
	{
		sendRequest(new TransformOmniToSoulGemRequest(itemId, quantity), null, true);
	}
}
