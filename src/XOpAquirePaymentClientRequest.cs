using System;
using System.Collections.Generic;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;

/// <summary>
/// Claims the payment bonus of one day of an operation. Once the server accepts, the same rule runs on the
/// local data before the caller's callback runs.
/// </summary>
public class XOpAquirePaymentClientRequest : ClientRequestBaseClass<XOpAquirePaymentBonusResponse>
{
	private int xOperationId;
	private int aqurieDays;
	private Action<XOpAquirePaymentBonusResponse> callback;

	public XOpAquirePaymentClientRequest(int xOperationId, int aqurieDays, Action<XOpAquirePaymentBonusResponse> callback)
	{
		this.xOperationId = xOperationId;
		this.aqurieDays = aqurieDays;
		this.callback = callback;
	}

	public void doGopSendRequest()
	{
		XOpAquirePaymentBonusRequest request = new XOpAquirePaymentBonusRequest(xOperationId, aqurieDays);
		base.sendRequest(request, new List<Action>(), true, callback);
	}

	protected override void receiveServerResponseCallBack(XOpAquirePaymentBonusResponse response)
	{
		if (response.resultCode.IsGeneralSuccsess())
		{
			XOpAquirePaymentBonusGOP localGOP = new XOpAquirePaymentBonusGOP(xOperationId, aqurieDays);
			localGOP.execute(DataManager.Instance.GetPlayerData);
		}
	}
}
