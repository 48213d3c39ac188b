using System;
using System.Collections.Generic;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;

/// <summary>
/// Declines the invitations of the given players. The friend lists are read again by the caller.
/// </summary>
public class DeclineFriendClientRequest : ClientRequestBaseClass<DeclineFriendResponse>
{
	private List<Action> actionList;
	private List<int> playerKeys;
	private Action<DeclineFriendResponse> callback;

	public DeclineFriendClientRequest(List<Action> ac, List<int> playerKeys, Action<DeclineFriendResponse> callback)
	{
		this.actionList = ac;
		this.playerKeys = playerKeys;
		this.callback = callback;
	}

	public void doGopSendRequest()
	{
		DeclineFriendRequest request = new DeclineFriendRequest(playerKeys);
		base.sendRequest(request, actionList, true, callback);
	}
}
