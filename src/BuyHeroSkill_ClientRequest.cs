using System;
using System.Collections.Generic;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;

/// <summary>
/// Buys the next batch of skill points. On success the price is removed and the points gained are
/// added on the local data, and the day's purchase count goes up by one.
/// </summary>
public class BuyHeroSkill_ClientRequest : ClientRequestBaseClass<BuySkillPointResponse>
{
	private int nextCount;

	public void DoGop_SendRequest()
	{
		nextCount = DataManager.Instance.GetPlayerData.playerDBEntity.skillPointBuyCount + 1;
		BuySkillPointRequest request = new BuySkillPointRequest(nextCount);
		base.sendRequest(request, new List<Action>(), true);
	}

	protected override void receiveServerResponseCallBack(BuySkillPointResponse response)
	{
		if (response.result.IsGeneralSuccsess())
		{
			PlayerData playerData = DataManager.Instance.GetPlayerData;
			DeleteItemGOP deleteItemGOP = new DeleteItemGOP(response.priceItem.itemId, response.priceItem.quantity, true);
			deleteItemGOP.execute(playerData);
			playerData.playerDBEntity.skillPointQuota += response.gainSkillPoint;
			playerData.playerDBEntity.skillPointBuyCount = nextCount;
		}
		else
		{
			TextAlertSystem.Instance.Show(response.result);
		}
	}
}
