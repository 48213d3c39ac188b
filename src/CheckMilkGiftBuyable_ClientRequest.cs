using System;
using System.Collections.Generic;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;

/// <summary>
/// Asks whether one milk gift package can still be bought. The server's package records, when it
/// sends them, replace the local ones before the caller's callback runs.
/// </summary>
public class CheckMilkGiftBuyable_ClientRequest : ClientRequestBaseClass<CheckMilkGiftBuyableResponse>
{
	private string paymentId;
	private int sequenceCounter;
	private Action<CheckMilkGiftBuyableResponse> callback;

	public CheckMilkGiftBuyable_ClientRequest(string paymentId, int sequenceCounter, Action<CheckMilkGiftBuyableResponse> callback)
	{
		this.paymentId = paymentId;
		this.sequenceCounter = sequenceCounter;
		this.callback = callback;
	}

	public void doGopSendRequest()
	{
		CheckMilkGiftBuyableRequest request = new CheckMilkGiftBuyableRequest(paymentId, sequenceCounter);
		base.sendRequest(request, new List<Action>(), true, callback);
	}

	protected override void receiveServerResponseCallBack(CheckMilkGiftBuyableResponse response)
	{
		if (response.milkGiftItemRecord != null)
		{
			DataManager.Instance.GetPlayerData.milkGiftItemRecord = response.milkGiftItemRecord;
		}
	}
}
