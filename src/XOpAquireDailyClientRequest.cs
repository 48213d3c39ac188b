using System;
using System.Collections.Generic;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;

/// <summary>
/// Claims the daily reward of one day of an operation. Once the server accepts, the same rule runs on the
/// local data before the caller's callback runs.
/// </summary>
public class XOpAquireDailyClientRequest : ClientRequestBaseClass<XOpAquireDailyResponse>
{
	private int xOperationId;
	private int aqurieDays;
	private Action<XOpAquireDailyResponse> callback;

	public XOpAquireDailyClientRequest(int xOperationId, int aqurieDays, Action<XOpAquireDailyResponse> callback)
	{
		this.xOperationId = xOperationId;
		this.aqurieDays = aqurieDays;
		this.callback = callback;
	}

	public void doGopSendRequest()
	{
		XOpAquireDailyRequest request = new XOpAquireDailyRequest(xOperationId, aqurieDays);
		base.sendRequest(request, new List<Action>(), true, callback);
	}

	protected override void receiveServerResponseCallBack(XOpAquireDailyResponse response)
	{
		if (response.resultCode.IsGeneralSuccsess())
		{
			XOpAquireDailyGOP localGOP = new XOpAquireDailyGOP(xOperationId, aqurieDays);
			localGOP.execute(DataManager.Instance.GetPlayerData);
		}
	}
}
