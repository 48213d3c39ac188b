using System;
using System.Collections.Generic;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;

/// <summary>
/// Uses a consumable item on the player. Once the server accepts, the same rule runs on the local
/// data, and the items and sigils the server handed out are added.
/// </summary>
public class ConsumeItemToPlayer_ClientRequest : ClientRequestBaseClass<ConsumeItemToPlayerResponse>
{
	private int itemId;
	private int quantity;
	private bool showLoadingPage;
	private Action<ConsumeItemToPlayerResponse> callback;

	public ConsumeItemToPlayer_ClientRequest(int itemId, int quantity, bool showLoadingPage, Action<ConsumeItemToPlayerResponse> callback)
	{
		this.itemId = itemId;
		this.quantity = quantity;
		this.showLoadingPage = showLoadingPage;
		this.callback = callback;
	}

	public void doGopSendRequest()
	{
		ConsumeItemToPlayerRequest request = new ConsumeItemToPlayerRequest(itemId, quantity);
		base.sendRequest(request, new List<Action>(), showLoadingPage, callback);
	}

	protected override void receiveServerResponseCallBack(ConsumeItemToPlayerResponse response)
	{
		if (response.result.IsGeneralSuccsess())
		{
			PlayerData playerData = DataManager.Instance.GetPlayerData;
			ConsumeItemToPlayerGOP localGOP = new ConsumeItemToPlayerGOP(itemId, quantity);
			localGOP.execute(playerData);

			foreach (ItemDBEntity item in response.getItems)
			{
				GainItemGOP gainItemGOP = new GainItemGOP(item);
				gainItemGOP.execute(playerData);
			}
			playerData.sigilList.AddRange(response.getSigils);
		}
	}
}
