using Dorvimex.Game.Entity;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;

/// <summary>
/// Asks the server to exchange with the Midas hand the given number of times.
/// </summary>
public class UseMidasHand_ClientRequest : ClientRequestBaseClass<UseMidasHandResponse>
{
	public void DoGOP_SendRequest(int count)
	{
		sendRequest(new UseMidasHandRequest(count), null, true);
	}
}
