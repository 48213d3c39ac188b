using System;
using System.Collections.Generic;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;

/// <summary>
/// Reads the player's exception exchange record for one merchant; on success it replaces the
/// local record before the caller's callback runs.
/// </summary>
public class AquireExceptionExchangeDataClientRequest : ClientRequestBaseClass<AquireExceptionExchangeDataResponse>
{
	private int mainId;
	private Action<AquireExceptionExchangeDataResponse> callback;

	public AquireExceptionExchangeDataClientRequest(int mainId, Action<AquireExceptionExchangeDataResponse> callback)
	{
		this.mainId = mainId;
		this.callback = callback;
	}

	public void doGopSendRequest()
	{
		AquireExceptionExchangeDataRequest request = new AquireExceptionExchangeDataRequest(mainId);
		base.sendRequest(request, new List<Action>(), true, callback);
	}

	protected override void receiveServerResponseCallBack(AquireExceptionExchangeDataResponse response)
	{
		if (response.resultCode.IsGeneralSuccsess() && response.dbData != null)
		{
			DataManager.Instance.GetPlayerData.exExchangeTable[response.mainId] = response.dbData;
		}
	}
}
