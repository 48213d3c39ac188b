/*
 * Buys one slot from a merchant's item table. The request is sent without any local check, and the
 * purchase is applied to local player data only after the server answers with success. On success
 * the handler runs BuyMerchantItemGOP on the local data and then scans the per-item results. It
 * then logs analytics for every sold entry and shows a popup of the sold items before base
 * handling runs. m_merchantId and m_itemPos are kept from construction so the handler can rebuild
 * the same operation and find the same slot.
 */
using System;
using System.Collections.Generic;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;

public class BuyMerchantItem_ClientRequest : ClientRequestBaseClass<BuyMerchantItemResponse>
{
	private string m_merchantId = string.Empty;
	private int m_itemPos;
	private Action<BuyMerchantItemResponse> m_callback;

	public BuyMerchantItem_ClientRequest(string _merchantId, int _itemPos, Action<BuyMerchantItemResponse> callback)
	{
		m_merchantId = _merchantId;
		m_itemPos = _itemPos;
		m_callback = callback;
	}

	public void DoGop_AndSendRequest()
	{
		MerchantDBEntity merchantEntity = DataManager.Instance.GetPlayerData.merchantDictionary[m_merchantId];
		MerchantItemDBEntity buyItemData = merchantEntity.itemTable[m_itemPos];
		List<int> itemIDPosList = new List<int>();
		// The server request takes a list of positions, and this class always sends a list holding
		// exactly the one slot given to the constructor.
		itemIDPosList.Add(m_itemPos);
		BuyMerchantItemRequest request = new BuyMerchantItemRequest(m_merchantId, itemIDPosList);
		this.sendRequest(request, new List<Action>(), true, m_callback);
	}

	protected override void receiveServerResponseCallBack(BuyMerchantItemResponse response)
	{
		if (response.result.IsGeneralSuccsess())
		{
			// The local rule is executed before detailResult is scanned, so it has already run
			// when a per-item failure below causes an early return.
			BuyMerchantItemGOP localGOP = new BuyMerchantItemGOP(m_merchantId, m_itemPos);
			localGOP.execute(DataManager.Instance.GetPlayerData);

			foreach (KeyValuePair<int, GameOPResultCode> pair in response.detailResult)
			{
				if (!pair.Value.IsGeneralSuccsess())
				{
					TextAlertSystem.Instance.Show(pair.Value);
					this.handleResponseError();
					return;
				}
			}

			MerchantDBEntity merchantEntity = DataManager.Instance.GetPlayerData.merchantDictionary[m_merchantId];
			MerchantItemDBEntity buyItemData = merchantEntity.itemTable[m_itemPos];
			foreach (ItemDBEntity itemData in buyItemData.soldItemList)
			{
				// Analytic
				Dictionary<DimensionName, string> dimensionBuyItemDic = DataManager.Instance.GetDimensionDic();
				// Only the four listed merchant ids get a PathName dimension; any other id logs
				// the events without one.
				switch (m_merchantId)
				{
					case "BasicMerchant":
						dimensionBuyItemDic.Add(DimensionName.PathName, PathName.BasicStore.ToString());
						break;
					case "RaidMerchant":
						dimensionBuyItemDic.Add(DimensionName.PathName, PathName.RaidStore.ToString());
						break;
					case "ArenaMerchant":
						dimensionBuyItemDic.Add(DimensionName.PathName, PathName.ArenaStore.ToString());
						break;
					case "BlackMerchant":
						dimensionBuyItemDic.Add(DimensionName.PathName, PathName.MysticalShop.ToString());
						break;
				}

				// The copy is taken before PayType is added so that each dictionary holds its own
				// PayType, since Dictionary.Add would throw if a second value were added for an
				// existing key on the same instance.
				Dictionary<DimensionName, string> dimensionPayItemDic = new Dictionary<DimensionName, string>(dimensionBuyItemDic);

				dimensionBuyItemDic.Add(DimensionName.PayType, "Gain");
				dimensionPayItemDic.Add(DimensionName.PayType, "Delete");

				// 取 shop purchased item 的 metric
				List<ItemDBEntity> buyItemToMetricList = new List<ItemDBEntity>();
				buyItemToMetricList.Add(itemData);
				Dictionary<MetricName, string> metricBuyItemDic = Utility.GetMetricDicByItemList(buyItemToMetricList, true);

				// 取 shop payItem 的 metric
				List<ItemDBEntity> payItemToMetricList = new List<ItemDBEntity>();
				payItemToMetricList.Add(buyItemData.priceItem);
				Dictionary<MetricName, string> metricPayItemDic = Utility.GetMetricDicByItemList(payItemToMetricList, false);

				GoogleAnalyticsV4.instance.LogEvent("ShopBuy", m_merchantId, "ItemId:" + itemData.itemId, itemData.quantity, dimensionBuyItemDic, metricBuyItemDic);
				// This price event sits inside the loop, so a slot with three sold entries logs
				// the price three times, once per entry.
				GoogleAnalyticsV4.instance.LogEvent("ShopBuy", m_merchantId, "ItemId:" + buyItemData.priceItemId, buyItemData.priceItemQuantity, dimensionPayItemDic, metricPayItemDic);

				// Full heroes and soul gems get a third event that carries a UnitPrice metric.
				if (itemData.excelData.itemType == ItemType.FullHero)
				{
					Dictionary<DimensionName, string> dimensionHeroDic = new Dictionary<DimensionName, string>(dimensionBuyItemDic);
					dimensionHeroDic.Add(DimensionName.HeroExcelId, itemData.excelData.itemAttributes[AttributeType.ItemHero].baseValue.ToString());

					Dictionary<MetricName, string> metricHeroDic = new Dictionary<MetricName, string>();
					int heroExcelId = itemData.excelData.itemAttributes[AttributeType.ItemHero].baseValue;

					HeroExcelEntity heroExcel = HeroExcelManager.Instance.GetDataByID(heroExcelId);
					// For a full hero, UnitPrice is the summonPrice of the star-price row keyed by
					// the hero's startingStar, and the hero id comes from the ItemHero attribute's
					// baseValue.
					HeroStarPriceExcelEntity heroStarExcel = HeroStarPriceExcelManager.Instance.GetDataByID(heroExcel.startingStar);

					metricHeroDic.Add(MetricName.UnitPrice, heroStarExcel.summonPrice.ToString());
					GoogleAnalyticsV4.instance.LogEvent("ShopBuy", m_merchantId, "ItemId:" + itemData.itemId, itemData.quantity, dimensionHeroDic, metricHeroDic);
				}
				else if (itemData.excelData.itemType == ItemType.HeroSoulGem)
				{
					//天星石不分星等級直接換算成Red Shard(星等級各有不同)
					Dictionary<DimensionName, string> dimensionShardDic = new Dictionary<DimensionName, string>(dimensionBuyItemDic);
					dimensionShardDic.Add(DimensionName.HeroExcelId, itemData.excelData.itemAttributes[AttributeType.ItemHeroSoulGem].baseValue.ToString());

					Dictionary<MetricName, string> metricShardDic = new Dictionary<MetricName, string>();
					// For soul gems the UnitPrice metric is just the quantity, so 20 gems log a
					// UnitPrice of 20.
					metricShardDic.Add(MetricName.UnitPrice, itemData.quantity.ToString());
					GoogleAnalyticsV4.instance.LogEvent("ShopBuy", m_merchantId, "ItemId:" + itemData.itemId, itemData.quantity, dimensionShardDic, metricShardDic);
				}
			}

			UI_ConfirmOnlyPopUp.Instance.Show(string.Empty, buyItemData.soldItemList, null);
			base.receiveServerResponseCallBack(response);
		}
		else
		{
			// On an overall failure only the alert is shown: no local change is made and base
			// handling is skipped.
			TextAlertSystem.Instance.Show(response.result);
			return;
		}
	}
}
