using System;
using System.Collections.Generic;
using Dorvimex.Game.Photon.Operations;

/// <summary>
/// Asks a server for the status of the servers it knows. The response changes no local state; the
/// caller takes it in.
/// </summary>
public class GetServerStatus_ClientRequest : ClientRequestBaseClass<GetServerStatusResponse>
{
	private Action<GetServerStatusResponse> callback;

	public GetServerStatus_ClientRequest(Action<GetServerStatusResponse> callback)
	{
		this.callback = callback;
	}

	public void DoGOP_SendRequest()
	{
		GetServerStatusRequest request = new GetServerStatusRequest(0);
		base.sendRequest(request, new List<Action>(), false, callback);
	}
}
