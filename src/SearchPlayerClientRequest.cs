using System;
using System.Collections.Generic;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;

/// <summary>
/// Looks a player up by nickname. The response changes no local state; the caller shows it.
/// </summary>
public class SearchPlayerClientRequest : ClientRequestBaseClass<SearchPlayerResponse>
{
	private List<Action> actionList;
	private string playerName;
	private Action<SearchPlayerResponse> callback;

	public SearchPlayerClientRequest(List<Action> ac, string playerName, Action<SearchPlayerResponse> callback)
	{
		this.actionList = ac;
		this.playerName = playerName;
		this.callback = callback;
	}

	public void doGopSendRequest()
	{
		SearchPlayerRequest request = new SearchPlayerRequest(playerName);
		base.sendRequest(request, actionList, true, callback);
	}
}
