using System;
using System.Collections.Generic;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;

/// <summary>
/// Accepts one player's friend invitation. The friend lists are read again by the caller.
/// </summary>
public class AcceptFriendClientRequest : ClientRequestBaseClass<AcceptFriendResponse>
{
	private List<Action> actionList;
	private int playerKey;
	private Action<AcceptFriendResponse> callback;

	public AcceptFriendClientRequest(List<Action> ac, int playerKey, Action<AcceptFriendResponse> callback)
	{
		this.actionList = ac;
		this.playerKey = playerKey;
		this.callback = callback;
	}

	public void doGopSendRequest()
	{
		AcceptFriendRequest request = new AcceptFriendRequest(playerKey);
		base.sendRequest(request, actionList, true, callback);
	}
}
