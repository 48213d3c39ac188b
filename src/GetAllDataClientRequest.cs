using System;
using System.Collections.Generic;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Photon.Operations;

/// <summary>
/// Reads all of the player's data from the server again and puts it in place of the local copy,
/// as the login does; the caller's callback runs after that.
/// </summary>
public class GetAllDataClientRequest : ClientRequestBaseClass<GetAllDataResponse>
{
	private Action<GetAllDataResponse> callback;

	public GetAllDataClientRequest(Action<GetAllDataResponse> callback)
	{
		this.callback = callback;
	}

	public void doGopSendRequest()
	{
		GetAllDataRequest request = new GetAllDataRequest(new HashSet<PlayerDataType>());
		base.sendRequest(request, new List<Action>(), true, callback);
	}

	protected override void receiveServerResponseCallBack(GetAllDataResponse response)
	{
		DataManager.Instance.setPlayerData(response.playerData);
		DataManager.Instance.friendList = response.friendList;

		XDataHelper.clearAndInitAll();
		XDataHelper.handleXData(response.xWholeData);
	}
}
