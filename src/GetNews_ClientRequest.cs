/*
 * Fetches news by sending a request built with 0 and an empty action list, with the callback
 * passed to the base send call. The response goes straight to the base handler with no success
 * check or local state change.
 */
using UnityEngine;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.Photon.Operations;

// Client Request
public class GetNews_ClientRequest : ClientRequestBaseClass<GetNewsResponse>
{
	System.Action<GetNewsResponse> m_callback;
	public GetNews_ClientRequest(System.Action<GetNewsResponse> callback)
	{
		m_callback = callback;
	}

	public void DoGOP_SendRequest()
	{
		GetNewsRequest getChannelListRequest = new GetNewsRequest(0);
		System.Collections.Generic.List<System.Action> actions = new System.Collections.Generic.List<System.Action> ();

		base.sendRequest(getChannelListRequest, actions, true, m_callback);
	}

	protected override void receiveServerResponseCallBack(GetNewsResponse response)
	{
		base.receiveServerResponseCallBack(response);
	}
}
