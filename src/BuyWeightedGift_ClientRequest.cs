using System;
using System.Collections.Generic;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.XOperation;

/// <summary>
/// Buys a weighted gift pack; the cost is taken locally by the rule, then the server's gains,
/// records and duplicate points are applied from the response.
/// </summary>
public class BuyWeightedGift_ClientRequest : ClientRequestBaseClass<BuyWeightedGiftResponse>
{
	public int giftId;

	/// <summary>
	/// Never read in this class.
	/// </summary>
	public bool isPayAlternative = false;

	private Action<BuyWeightedGiftResponse> callback;

	public BuyWeightedGift_ClientRequest(int giftId, Action<BuyWeightedGiftResponse> callback)
	{
		this.giftId = giftId;
		this.callback = callback;
	}

	public void doGopSendRequest()
	{
		BuyWeightedGiftGOP localGOP = new BuyWeightedGiftGOP(giftId);
		// The rule runs here on the local data and takes the cost; the response brings the server's
		// record, the items drawn and the puzzle records.
		localGOP.execute(DataManager.Instance.GetPlayerData);

		if (localGOP.result.IsGeneralSuccsess())
		{
			BuyWeightedGiftRequest request = new BuyWeightedGiftRequest(giftId);

			sendRequest(request, null, true, callback);
		}
		else
		{
			TextAlertSystem.Instance.Show(localGOP.result);
		}
	}


	protected override void receiveServerResponseCallBack(BuyWeightedGiftResponse response)
	{
		if (response.result.IsGeneralSuccsess())
		{
			//更新Weighted DBEntity
			if (response.newDbData != null)
			{
				PlayerData playerData = DataManager.Instance.GetPlayerData;

				// An entity missing from the local list is skipped, so the server's counters are
				// not added for it.
				WeightedGiftDBEntity DBEntity = playerData.weightedGiftList.Find(w => w.weightedGiftId == response.newDbData.weightedGiftId);
				if (DBEntity != null)
				{
					// The gift item list is replaced with the server's list, not merged.
					DBEntity.giftItemList = response.newDbData.giftItemList;
					DBEntity.alreadyBuyAmount = response.newDbData.alreadyBuyAmount;
					DBEntity.bonusCounter = response.newDbData.bonusCounter;
				}
			}

			//本地增加得到物品
			if (response.gainItemList != null)
			{
				foreach (ItemDBEntity item in response.gainItemList)
				{
					GainItemGOP localGOP = new GainItemGOP(item);
					localGOP.execute(DataManager.Instance.GetPlayerData);
				}
			}

			//獲得記錄和碎片點數
			if (response.newWeightedGiftRecords != null)
			{
				DataManager.Instance.GetPlayerData.addWeightedGiftRecords(response.newWeightedGiftRecords);

				foreach (List<XOperation_WeightedGiftRecord> recordList in response.newWeightedGiftRecords.Values)
				{
					foreach (XOperation_WeightedGiftRecord record in recordList)
					{
						// Duplicate rolls add leaderboard points through the puzzle parameters of
						// the record's operation; a missing operation or parameter throws here.
						if (record.duplicatePoint > 0)
						{
							XOperation_PuzzleParam puzzleParam = null;
							XOperationBase xOp = XOperationBaseManager.Instance.GetDataByID(record.xOp_key);
							XOperation_PuzzleParamManager.Instance.byOperationTable.TryGetValue(xOp.generator_key, out puzzleParam);
							GainItemGOP gainGOP = new GainItemGOP(puzzleParam.leaderBoard_point_itemId, record.duplicatePoint, 0f);
							gainGOP.execute(DataManager.Instance.GetPlayerData);
						}
					}
				}
			}
            // Observers are told only on success; a failed response does nothing.
            WeightedGiftObserver.Instance.update();
        }
	}
}
