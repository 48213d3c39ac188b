using System;
using System.Collections.Generic;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;

/// <summary>
/// Starts the far quest again at the given rank, or sweeps it. On success the server's enemies,
/// chests, refresh quota and rank replace the local ones before the caller's callback runs.
/// </summary>
public class RefreshFarQuest_ClientRequest : ClientRequestBaseClass<RefreshFarQuestResponse>
{
	private string rankId;
	private bool isSweep;
	private Action<RefreshFarQuestResponse> callback;

	public RefreshFarQuest_ClientRequest(Action<RefreshFarQuestResponse> callback, string rankId, bool isSweep)
	{
		this.callback = callback;
		this.rankId = rankId;
		this.isSweep = isSweep;
	}

	public void DoGop_AndSendRequest(bool showLoadingPage)
	{
		RefreshFarQuestRequest request = new RefreshFarQuestRequest(rankId, isSweep);
		base.sendRequest(request, new List<Action>(), showLoadingPage, callback);
	}

	protected override void receiveServerResponseCallBack(RefreshFarQuestResponse response)
	{
		if (response.result.IsGeneralSuccsess())
		{
			PlayerData playerData = DataManager.Instance.GetPlayerData;
			// The quest starts again at its first stage as the server's rule did; a sweep then
			// clears it with the new chests.
			new RefreshFarQuestGOP(rankId).execute(playerData);
			playerData.farQuestEnemyTable = response.farQuestEnemyTable;
			playerData.farQuestChestTable = response.farQuestChestTable;
			playerData.playerDBEntity.farQuestRefreshQuota = response.refreshQuota;
			playerData.playerDBEntity.farQuestRankId = response.farQuestRankId;
			if (isSweep)
			{
				new SweepFarQuestGOP(rankId, true).execute(playerData);
			}
		}
	}
}
