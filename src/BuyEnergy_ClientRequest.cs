using Dorvimex.Game.Entity;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;

/// <summary>
/// Buys energy. On success the price is removed, the energy gained added and the purchase counted
/// on the local data, and the resources bar and the energy pop-up renewed; otherwise the result is shown.
/// </summary>
public class BuyEnergy_ClientRequest : ClientRequestBaseClass<BuyEnergyResponse>
{
	public void DoSendRequest(int count)
	{
		sendRequest(new BuyEnergyRequest(count), null, true);
	}

	protected override void receiveServerResponseCallBack(BuyEnergyResponse response)
	{
		if (response.resultCode.IsGeneralSuccsess())
		{
			PlayerData playerData = DataManager.Instance.GetPlayerData;
			new DeleteItemGOP(response.priceItem.itemId, response.priceItem.quantity, true).execute(playerData);
			playerData.playerDBEntity.currentEnergy += response.gainEnergyValue;
			playerData.playerDBEntity.buyEnergyCount++;
			UI_ResourcesPanel.Instance.RenewData();
			if (UI_APPurchasePopUp.Instance.m_isShow)
			{
				UI_APPurchasePopUp.Instance.RenewData();
			}
		}
		else
		{
			TextAlertSystem.Instance.Show(response.resultCode, 1.5f);
		}
		base.receiveServerResponseCallBack(response);
	}
}
