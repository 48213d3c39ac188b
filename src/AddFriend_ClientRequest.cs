using Dorvimex.Game.Entity;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;

/// <summary>
/// Asks the server to add a player as a friend, and shows its result.
/// </summary>
public class AddFriend_ClientRequest : ClientRequestBaseClass<AddFriendResponse>
{
	public void DoSendRequest(int playerKey)
	{
		sendRequest(new AddFriendRequest(playerKey), null, true);
	}

	protected override void receiveServerResponseCallBack(AddFriendResponse response)
	{
		TextAlertSystem.Instance.Show(response.result, 1.5f);
		base.receiveServerResponseCallBack(response);
	}
}
