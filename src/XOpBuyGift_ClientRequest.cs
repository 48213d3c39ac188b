using System;
using System.Collections.Generic;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;

/// <summary>
/// Buys a gift with items. On success the price is removed, the items gained are added and the
/// purchase record is taken in on the local data before the caller's callback runs.
/// </summary>
public class XOpBuyGift_ClientRequest : ClientRequestBaseClass<XOpBuyGiftResponse>
{
	private int giftId;
	private Action<XOpBuyGiftResponse> callback;

	public XOpBuyGift_ClientRequest(int giftId, Action<XOpBuyGiftResponse> callback)
	{
		this.giftId = giftId;
		this.callback = callback;
	}

	public void doGopSendRequest()
	{
		XOpBuyGiftRequest request = new XOpBuyGiftRequest(giftId);
		base.sendRequest(request, new List<Action>(), true, callback);
	}

	protected override void receiveServerResponseCallBack(XOpBuyGiftResponse response)
	{
		if (response.resultCode.IsGeneralSuccsess())
		{
			PlayerData playerData = DataManager.Instance.GetPlayerData;
			if (response.removeItem != null && response.removeItem.quantity > 0)
			{
				DeleteItemGOP deleteItemGOP = new DeleteItemGOP(response.removeItem.itemId, response.removeItem.quantity, true);
				deleteItemGOP.execute(playerData);
			}
			foreach (ItemDBEntity item in response.gainItems)
			{
				GainItemGOP gainItemGOP = new GainItemGOP(item);
				gainItemGOP.execute(playerData);
			}
			XOpGiftRecords.Take(response.personalRecord, response.periodTable);
		}
	}
}
