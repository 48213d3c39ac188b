using System.Collections.Generic;
using Dorvimex.Core.Data;
using Dorvimex.Core.DataStructures;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.XData;
using Dorvimex.Game.XOperation;
using UnityEngine;

/// <summary>
/// Puts the event (X operation) data the server sends into the client's managers.
/// </summary>
public static class XDataHelper
{
	/// <summary>
	/// Empties every event manager, so that data of an earlier login is gone.
	/// </summary>
	public static void clearAndInitAll()
	{
		XOperationBaseManager.Instance.clearAllAndSetAsInit();
		DataWithIDManager<XOperation_Ratio, int>.Instance.clearAllAndSetAsInit();
		XOperation_ItemDropManager.Instance.clearAllAndSetAsInit();
		XOperation_ExchangeManager.Instance.clearAllAndSetAsInit();
		DataWithIDManager<XAnnouncement, int>.Instance.clearAllAndSetAsInit();
		XOperation_DailyManager.Instance.clearAllAndSetAsInit();
		XOperation_MissionManager.Instance.clearAllAndSetAsInit();
		XOperation_PaymentManager.Instance.clearAllAndSetAsInit();
		DataWithIDManager<XOperation_Campaign, int>.Instance.clearAllAndSetAsInit();
		XOperation_GachaManager.Instance.clearAllAndSetAsInit();
		XOperation_GiftManager.Instance.clearAllAndSetAsInit();
		XOperation_LeaderBoardManager.Instance.clearAllAndSetAsInit();
		XOperation_AccumPaymentManager.Instance.clearAllAndSetAsInit();
		XOperation_SubManager.Instance.clearAllAndSetAsInit();
		XOperation_RivalSeasonManager.Instance.clearAllAndSetAsInit();
		XOperation_RivalRoundManager.Instance.clearAllAndSetAsInit();
		XOperation_PuzzleParamManager.Instance.clearAllAndSetAsInit();
		XOperation_WeightedGiftManager.Instance.clearAllAndSetAsInit();
		XOperation_RaidBossManager.Instance.clearAllAndSetAsInit();
	}

	/// <summary>
	/// Adds each list of the server's snapshot to its manager (a row replaces the one with its id)
	/// and keeps the server's gift records. A null snapshot or list adds nothing.
	/// </summary>
	public static void handleXData(XWholeDatas data)
	{
		if (data == null)
		{
			return;
		}
		addToManagers(data);
		if (data.serverGiftRecordTable != null)
		{
			DataManager.Instance.serverGiftRecordTable = data.serverGiftRecordTable;
		}
	}

	/// <summary>
	/// Adds each list of the snapshot to its manager; a row replaces the one with its id.
	/// </summary>
	public static void addToManagers(XWholeDatas data)
	{
		add(XOperationBaseManager.Instance, data.xOperationBaseList);
		add(DataWithIDManager<XOperation_Ratio, int>.Instance, data.xOprationRatioList);
		add(XOperation_ItemDropManager.Instance, data.xOperationItemDropList);
		add(XOperation_ExchangeManager.Instance, data.xOperationExchangeList);
		add(DataWithIDManager<XAnnouncement, int>.Instance, data.aAnnouncementList);
		add(XOperation_DailyManager.Instance, data.xOperationDailyList);
		add(XOperation_MissionManager.Instance, data.xOperationMissionList);
		add(XOperation_PaymentManager.Instance, data.xOperationPaymentList);
		add(DataWithIDManager<XOperation_Campaign, int>.Instance, data.xOperationCampaignList);
		add(XOperation_GachaManager.Instance, data.xOperationGachaList);
		add(XOperation_GiftManager.Instance, data.xOperationGiftList);
		add(XOperation_LeaderBoardManager.Instance, data.xOperationLeaderboardList);
		add(XOperation_AccumPaymentManager.Instance, data.xOperationAccumPaymentList);
		add(XOperation_SubManager.Instance, data.xOperationSubList);
		add(XOperation_RivalSeasonManager.Instance, data.xOperationRivalSeasonList);
		add(XOperation_RivalRoundManager.Instance, data.xOperationRivalRoundList);
		add(XOperation_PuzzleParamManager.Instance, data.xOperation_PuzzleParamList);
		add(XOperation_WeightedGiftManager.Instance, data.xOperationWeightedGiftActList);
		add(XOperation_RaidBossManager.Instance, data.xOperationRaidBossList);
	}

	static void add<T>(DataWithIDManager<T, int> manager, List<T> list) where T : DataWithID<int>
	{
		if (list == null)
		{
			return;
		}
		foreach (T row in list)
		{
			manager.AddDataByID(row, row.ID);
		}
	}

	/// <summary>
	/// Whether the event's button shows its badge: while the event is open to the player.
	/// </summary>
	public static bool getReminderStatus(XOperationBase xop)
	{
		if (xop == null)
		{
			return false;
		}
		PlayerData playerData = DataManager.Instance.GetPlayerData;
		return xop.getOperationStatus(playerData.synchronizedNowTime, playerData) == XOperationStatus.Working;
	}

	/// <summary>
	/// What the player pays for the personal gift package: its payment's cash price.
	/// </summary>
	public static int getRealPrice(MilkGiftPackageRecord record)
	{
		PaymentExcelEntity payment = DataWithIDManager<PaymentExcelEntity, string>.Instance.GetDataByID(record.paymentid);
		return payment == null ? 0 : payment.cashPaid;
	}

	/// <summary>
	/// The price shown struck through: the payment's original cash price.
	/// </summary>
	public static int getFakePrice(MilkGiftPackageRecord record)
	{
		PaymentExcelEntity payment = DataWithIDManager<PaymentExcelEntity, string>.Instance.GetDataByID(record.paymentid);
		return payment == null ? 0 : payment.oriCashPaid;
	}

	/// <summary>
	/// Picture, hero rarity and element icons (null unless the item is a hero's soul gem) and
	/// name of a package item. The category's row of the milk gift name table gives picture and
	/// name where it has one; otherwise the item's own are used.
	/// </summary>
	public static DorvimexTuple<Sprite, Sprite, Sprite, string> getMilkItemSprite(MilkGiftItemRecord item)
	{
		var result = new DorvimexTuple<Sprite, Sprite, Sprite, string>(null, null, null, null);
		ItemExcelEntity itemExcel = ItemExcelManager.Instance.GetDataByID(item.itemId);
		MilkGiftNameExcelEntity category = DataWithIDManager<MilkGiftNameExcelEntity, string>.Instance.GetDataByID(item.category.ToString());
		if (itemExcel != null && itemExcel.itemAttributes.ContainsKey(AttributeType.ItemHeroSoulGem))
		{
			HeroExcelEntity hero = HeroExcelManager.Instance.GetDataByID(itemExcel.itemAttributes[AttributeType.ItemHeroSoulGem].baseValue);
			if (hero != null)
			{
				result.item2 = ImageLoader.LoadHeroRarityIcon(hero.heroRarity);
				result.item3 = ImageLoader.LoadHeroAttributeIcon(hero.elementType);
			}
		}
		if (category != null && (itemExcel == null || result.item2 == null))
		{
			result.item1 = ImageLoader.LoadOtherPic(category.pic);
			result.item4 = category.name;
		}
		else if (itemExcel != null)
		{
			result.item1 = ImageLoader.LoadItemPic(itemExcel.itemPic);
			result.item4 = itemExcel.getName;
		}
		return result;
	}

	/// <summary>
	/// Name and description of a package item's category, from the milk gift name table; empty
	/// texts for a category without a row.
	/// </summary>
	public static DorvimexTuple<string, string> getMilkItemContinue(MilkGiftItemRecord item)
	{
		MilkGiftNameExcelEntity category = DataWithIDManager<MilkGiftNameExcelEntity, string>.Instance.GetDataByID(item.category.ToString());
		if (category == null)
		{
			return new DorvimexTuple<string, string>(string.Empty, string.Empty);
		}
		return new DorvimexTuple<string, string>(category.name, category.desc);
	}
}
