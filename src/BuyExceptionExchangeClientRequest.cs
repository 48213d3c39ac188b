using System;
using System.Collections.Generic;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;

/// <summary>
/// Buys one exception exchange draw. On success the cost is removed and the exchange record is
/// replaced on the local data, as the server did; the result pop-up adds each item gained as its
/// card is revealed.
/// </summary>
public class BuyExceptionExchangeClientRequest : ClientRequestBaseClass<BuyExceptionExchangeResponse>
{
	private int mainId;
	private Action<BuyExceptionExchangeResponse> callback;

	public BuyExceptionExchangeClientRequest(int mainId, Action<BuyExceptionExchangeResponse> callback)
	{
		this.mainId = mainId;
		this.callback = callback;
	}

	public void doGopSendRequest()
	{
		BuyExceptionExchangeRequest request = new BuyExceptionExchangeRequest(mainId);
		base.sendRequest(request, new List<Action>(), true, callback);
	}

	protected override void receiveServerResponseCallBack(BuyExceptionExchangeResponse response)
	{
		if (response.resultCode.IsGeneralSuccsess())
		{
			PlayerData playerData = DataManager.Instance.GetPlayerData;
			DeleteItemGOP deleteItemGOP = new DeleteItemGOP(response.deleteItem.itemId, response.deleteItem.quantity, true);
			deleteItemGOP.execute(playerData);
			if (response.dbData != null)
			{
				playerData.exExchangeTable[response.mainId] = response.dbData;
			}
		}
	}
}
