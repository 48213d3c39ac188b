/*
 * Sends one gacha draw request built from the values saved by the constructor. When a draw
 * succeeds and carries a record, that record is written into the player's local gacha table, which
 * is keyed first by gacha id and then by xop id.
 */
using System;
using System.Collections.Generic;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;

/// <summary>
/// Draws from one gacha. On success the server's draw record replaces the local one; the cost and
/// the items drawn are taken in by the caller's callback.
/// </summary>
public class BuyGachaClientRequest : ClientRequestBaseClass<BuyGachaResponse>
{
	private string gachaId;
	private int xopId;
	private BuyGachaAllowType allowType;
	private List<Action> actionList;
	private bool isPayAlternative;
	private Action<BuyGachaResponse> callback;

	public BuyGachaClientRequest(string gachaId, int xopId, BuyGachaAllowType allowType, List<Action> ac, bool isPayAlternative, Action<BuyGachaResponse> callback)
	{
		this.gachaId = gachaId;
		this.xopId = xopId;
		this.allowType = allowType;
		this.actionList = ac;
		this.isPayAlternative = isPayAlternative;
		this.callback = callback;
	}

	public void doGopSendRequest()
	{
		BuyGachaRequest request = new BuyGachaRequest(gachaId, xopId, allowType, isPayAlternative);
		// The caller's action list and callback are handed to the base send as they are.
		base.sendRequest(request, actionList, true, callback);
	}

	protected override void receiveServerResponseCallBack(BuyGachaResponse response)
	{
		// Both tests must pass, so a success without a record leaves local data unchanged.
		if (response.result.IsGeneralSuccsess() && response.updateGachaData != null)
		{
			PlayerData playerData = DataManager.Instance.GetPlayerData;
			GachaTimeDBEntity record = response.updateGachaData;
			// The inner table is created the first time a gacha id is seen, so the indexer below
			// cannot throw KeyNotFoundException.
			if (!playerData.gachaDictionary.ContainsKey(record.gachaId))
			{
				playerData.gachaDictionary.Add(record.gachaId, new Dictionary<int, GachaTimeDBEntity>());
			}
			// Assigning through the indexer adds or overwrites the entry, so a later draw on the
			// same xop id replaces the earlier record. The keys are read from the record, not from
			// the fields that were sent.
			playerData.gachaDictionary[record.gachaId][record.xopId] = record;
		}
	}
}
