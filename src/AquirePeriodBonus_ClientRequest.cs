/*
 * Claims a period bonus by sending only the period id. The response handler first stores any
 * returned period bonus record in the player's periodBonusTable under that record's own periodId.
 * Then, on success only, it gains each returned item. This override does not call the base
 * handler.
 */
using UnityEngine;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Photon.Operations;

public class AquirePeriodBonus_ClientRequest : ClientRequestBaseClass<AquirePeriodBonusResponse>
{
	public System.Action<AquirePeriodBonusResponse> callback;

	public string periodId = string.Empty;

	public AquirePeriodBonus_ClientRequest(string periodId,System.Action<AquirePeriodBonusResponse> callback)
	{
		this.periodId = periodId;

		this.callback = callback;
	}

	public void doGopSendRequest()
	{
		AquirePeriodBonusRequest sendRequest = new AquirePeriodBonusRequest(periodId);
		base.sendRequest(sendRequest, null, true, callback);
	}


	protected override void receiveServerResponseCallBack(AquirePeriodBonusResponse response)
	{
		// The record is written before the result check, so a failed response that carries a
		// record still updates the table.
		if (response.dbEntity != null) {
			DataManager.Instance.GetPlayerData.periodBonusTable[response.dbEntity.periodId] = response.dbEntity;
		}

		if ( response.result.IsGeneralSuccsess() )
		{
			// gainItems may be null even on success, and then nothing is gained.
			if(response.gainItems != null)
			{
				for ( int i = 0; i < response.gainItems.Count; ++i )
				{
					GainItemGOP gainItemAction = new GainItemGOP(response.gainItems[i]);
					gainItemAction.execute( DataManager.Instance.GetPlayerData);
				}
			}
		}
		else
		{
			return;
		}
	}
}
