using System;
using System.Collections.Generic;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;

/// <summary>
/// Opens the current far quest chest. On success the items inside are added and the chest
/// progress moves to the server's value before the caller's callback runs; a refusal is shown as
/// an alert.
/// </summary>
public class OpenFarQuestChest_ClientRequest : ClientRequestBaseClass<OpenFarQuestChestResponse>
{
	private int farQuestChestProgress;
	private Action<OpenFarQuestChestResponse> callback;

	public OpenFarQuestChest_ClientRequest(int farQuestChestProgress, Action<OpenFarQuestChestResponse> callback)
	{
		this.farQuestChestProgress = farQuestChestProgress;
		this.callback = callback;
	}

	public void DoGop_AndSendRequest(bool showLoadingPage)
	{
		OpenFarQuestChestRequest request = new OpenFarQuestChestRequest(farQuestChestProgress);
		base.sendRequest(request, new List<Action>(), showLoadingPage, successCallback);
	}

	private void successCallback(OpenFarQuestChestResponse response)
	{
		if (response.result.IsGeneralSuccsess() && callback != null)
		{
			callback(response);
		}
	}

	protected override void receiveServerResponseCallBack(OpenFarQuestChestResponse response)
	{
		if (response.result.IsGeneralSuccsess())
		{
			PlayerData playerData = DataManager.Instance.GetPlayerData;
			foreach (ItemDBEntity item in response.itemList)
			{
				GainItemGOP gainItemGOP = new GainItemGOP(item);
				gainItemGOP.execute(playerData);
			}
			playerData.playerDBEntity.farQuestChestProgress = response.farQuestChestProgress;
		}
		else
		{
			TextAlertSystem.Instance.Show(response.result);
		}
	}
}
