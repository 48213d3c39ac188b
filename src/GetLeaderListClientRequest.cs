/*
 * Requests a leader list of the given count, passing an empty action list and the caller's
 * callback. The response override checks resultCode but keeps no data and does not call the base
 * handler. Start and Update are empty.
 */
using UnityEngine;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.Photon.Operations;

public class GetLeaderListClientRequest : ClientRequestBaseClass<GetLeaderListResponse>
{

	private int count;

	public System.Action<GetLeaderListResponse> callback;

	public GetLeaderListClientRequest(int count, System.Action<GetLeaderListResponse> callback)
	{

		this.count = count;

		this.callback = callback;
	}

	public void doGopSendRequest()
	{
		GetLeaderListRequest sendRequest = new GetLeaderListRequest(count);
		base.sendRequest(sendRequest, new System.Collections.Generic.List<System.Action>(), true, callback);
	}
		
	protected override void receiveServerResponseCallBack(GetLeaderListResponse response)
	{
		if ( response.resultCode.IsGeneralSuccsess() )
		{
		}
	}

	void Start ()
	{

	}
	
	void Update ()
	{

	}
}
