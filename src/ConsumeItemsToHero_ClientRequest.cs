using System;
using System.Collections.Generic;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;

/// <summary>
/// Feeds items to a hero. The rule runs on the local data first, item by item, and the request
/// goes out only when every item passed; when the server then refuses, all data is read again.
/// </summary>
public class ConsumeItemsToHero_ClientRequest : ClientRequestBaseClass<ConsumeItemsToHeroResponse>
{
	private List<ItemDBEntity> itemList;

	public ConsumeItemsToHero_ClientRequest(List<ItemDBEntity> itemList)
	{
		this.itemList = itemList;
	}

	/// <summary>
	/// Returns whether the local rule passed and the request was sent.
	/// </summary>
	public bool DoGOP_AndSendRequest(HeroDBEntity hero)
	{
		Dictionary<ItemDBEntity, int> itemToHeroDict = new Dictionary<ItemDBEntity, int>();
		foreach (ItemDBEntity item in itemList)
		{
			ConsumeItemToHeroGOP localGOP = new ConsumeItemToHeroGOP(hero.heroId, item.itemId, item.quantity);
			localGOP.execute(DataManager.Instance.GetPlayerData);
			if (!localGOP.result.IsGeneralSuccsess())
			{
				TextAlertSystem.Instance.Show(localGOP.result);
				if (itemToHeroDict.Count > 0)
				{
					this.handleResponseError();
				}
				return false;
			}
			itemToHeroDict.Add(item, hero.heroId);
		}

		ConsumeItemsToHeroRequest request = new ConsumeItemsToHeroRequest(itemToHeroDict);
		base.sendRequest(request, new List<Action>(), true);
		return true;
	}

	protected override void receiveServerResponseCallBack(ConsumeItemsToHeroResponse response)
	{
		if (!response.result.IsGeneralSuccsess())
		{
			TextAlertSystem.Instance.Show(response.result);
			this.handleResponseError();
		}
	}
}
