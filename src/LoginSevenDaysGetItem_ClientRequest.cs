using System;
using System.Collections.Generic;
using Dorvimex.Game.Photon.Operations;

/// <summary>
/// Claims the item of one day of the seven-day login event; the caller's callback takes the
/// server's answer into the local data.
/// </summary>
public class LoginSevenDaysGetItem_ClientRequest : ClientRequestBaseClass<LoginSevenDaysGetItemResponse>
{
	private Action<LoginSevenDaysGetItemResponse> callback;

	public LoginSevenDaysGetItem_ClientRequest(Action<LoginSevenDaysGetItemResponse> callback)
	{
		this.callback = callback;
	}

	public void DoGOP_SendRequest(int day)
	{
		LoginSevenDaysGetItemRequest request = new LoginSevenDaysGetItemRequest(day);
		base.sendRequest(request, new List<Action>(), true, callback);
	}
}
