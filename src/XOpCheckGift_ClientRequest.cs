using System;
using System.Collections.Generic;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;

/// <summary>
/// Asks whether a gift of an operation can be bought. The server's purchase record and period
/// bonuses, when it sends them, replace the local ones before the caller's callback runs.
/// </summary>
public class XOpCheckGift_ClientRequest : ClientRequestBaseClass<XOpCheckGiftResponse>
{
	private int xOperationId;
	private int giftKey;
	private Action<XOpCheckGiftResponse> callback;

	public XOpCheckGift_ClientRequest(int xOperationId, int giftKey, Action<XOpCheckGiftResponse> callback)
	{
		this.xOperationId = xOperationId;
		this.giftKey = giftKey;
		this.callback = callback;
	}

	public void doGopSendRequest()
	{
		XOpCheckGiftRequest request = new XOpCheckGiftRequest(xOperationId, giftKey);
		base.sendRequest(request, new List<Action>(), true, callback);
	}

	protected override void receiveServerResponseCallBack(XOpCheckGiftResponse response)
	{
		XOpGiftRecords.Take(response.personalRecord, response.periodTable);
	}
}

/// <summary>
/// Takes the gift records that the gift operations' responses carry into the local data.
/// </summary>
static class XOpGiftRecords
{
	public static void Take(XOperation_Gift_PersonalRecord personalRecord, Dictionary<string, PeriodBonusDBEntity> periodTable)
	{
		PlayerData playerData = DataManager.Instance.GetPlayerData;
		if (personalRecord != null)
		{
			playerData.personalGiftRecordTable[personalRecord.giftId] = personalRecord;
		}
		if (periodTable != null && periodTable.Count > 0)
		{
			playerData.periodBonusTable = periodTable;
		}
	}
}
