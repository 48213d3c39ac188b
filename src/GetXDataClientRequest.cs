using System;
using System.Collections.Generic;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Photon.Operations;

/// <summary>
/// Reads the operation data of the given types from the server and takes it in before the
/// caller's callback runs.
/// </summary>
public class GetXDataClientRequest : ClientRequestBaseClass<GetXDataResponse>
{
	private HashSet<PlayerDataType> includeTypes;
	private Action<GetXDataResponse> callback;

	public GetXDataClientRequest(HashSet<PlayerDataType> includeTypes, Action<GetXDataResponse> callback)
	{
		this.includeTypes = includeTypes;
		this.callback = callback;
	}

	public void doGopSendRequest()
	{
		GetXDataRequest request = new GetXDataRequest(includeTypes);
		base.sendRequest(request, new List<Action>(), true, callback);
	}

	protected override void receiveServerResponseCallBack(GetXDataResponse response)
	{
		XDataHelper.handleXData(response.xWholeDatas);
	}
}
