using System;
using System.Collections.Generic;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;

/// <summary>
/// Reads one of the player's lists of other players (friends, invitations). The response changes
/// no local state; the caller shows it.
/// </summary>
public class GetPlayerListClientRequest : ClientRequestBaseClass<GetPlayerListResponse>
{
	private List<Action> actionList;
	private GetPlayerListType listType;
	private Action<GetPlayerListResponse> callback;

	public GetPlayerListClientRequest(List<Action> ac, GetPlayerListType listType, Action<GetPlayerListResponse> callback)
	{
		this.actionList = ac;
		this.listType = listType;
		this.callback = callback;
	}

	public void doGopSendRequest(bool showLoadingPage)
	{
		GetPlayerListRequest request = new GetPlayerListRequest(listType);
		base.sendRequest(request, actionList, showLoadingPage, callback);
	}
}
