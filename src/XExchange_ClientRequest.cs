using System;
using System.Collections.Generic;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;

/// <summary>
/// Makes one exchange of an exchange operation. Once the server accepts, the same rule runs on
/// the local data; a refusal is shown as an alert.
/// </summary>
public class XExchange_ClientRequest : ClientRequestBaseClass<XExchangeResponse>
{
	private int xOperationId;
	private int exchangeKey;
	private int exchangeCount;
	private Action<XExchangeResponse> callback;

	public XExchange_ClientRequest(int xOperationId, int exchangeKey, int exchangeCount, Action<XExchangeResponse> callback)
	{
		this.xOperationId = xOperationId;
		this.exchangeKey = exchangeKey;
		this.exchangeCount = exchangeCount;
		this.callback = callback;
	}

	public void doGopSendRequest()
	{
		XExchangeRequest request = new XExchangeRequest(xOperationId, exchangeKey, exchangeCount);
		base.sendRequest(request, new List<Action>(), true, callback);
	}

	protected override void receiveServerResponseCallBack(XExchangeResponse response)
	{
		if (response.resultCode.IsGeneralSuccsess())
		{
			XOpExchangeGOP localGOP = new XOpExchangeGOP(xOperationId, exchangeKey, exchangeCount);
			localGOP.execute(DataManager.Instance.GetPlayerData);
		}
		else
		{
			TextAlertSystem.Instance.Show(response.resultCode);
		}
	}
}
