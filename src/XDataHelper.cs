using System.Collections.Generic;
using Dorvimex.Core.Data;
using Dorvimex.Game.XData;
using Dorvimex.Game.XOperation;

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
		if (data.serverGiftRecordTable != null)
		{
			DataManager.Instance.serverGiftRecordTable = data.serverGiftRecordTable;
		}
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
}
