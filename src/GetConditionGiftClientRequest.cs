/*
 * Requests the condition gifts for a player key, passing the caller's action list and optional
 * callback to the base send call. On a successful response it hands off to the base handler, and
 * on failure it returns with no further handling. Start and Update are empty.
 */
using UnityEngine;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.Photon.Operations;

public class GetConditionGiftClientRequest: ClientRequestBaseClass<GetConditionGiftResponse>
{
	private int playerKey; 

	private System.Collections.Generic.List<System.Action> actionList;
	private System.Action<GetConditionGiftResponse> callback;

	/// <summary>
	/// callback defaults to null when omitted.
	/// </summary>
	public GetConditionGiftClientRequest(int key, System.Collections.Generic.List<System.Action> ac, System.Action<GetConditionGiftResponse> callback = null)
	{
		playerKey = key;
		actionList = ac;
		this.callback = callback;
	}

	public void doSendRequest()
	{
		GetConditionGiftRequest getConditionGiftRequest = new GetConditionGiftRequest(playerKey);
		base.sendRequest(getConditionGiftRequest, actionList, true, callback);
	}
		
	protected override void receiveServerResponseCallBack(GetConditionGiftResponse response)
	{
		if ( response.result.IsGeneralSuccsess() )
		{
			base.receiveServerResponseCallBack(response);
		}
		else
		{
			return;
		}
	}

	void Start ()
	{

	}
	
	void Update ()
	{
		
	}
}
