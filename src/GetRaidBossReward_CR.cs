/*
 * Claims the reward for a raid boss. GetRaidBossRewardGOP executes against local player data
 * first. On success a mission count is added and the request is sent by boss key; otherwise the
 * GOP's result is shown as a 1.5-second alert and nothing is sent. In the response, the base
 * handler runs first, and failures then go to handleResponseError.
 */
using UnityEngine;
using Dorvimex.Game.Entity;
using Dorvimex.Core.DataStructures;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.Photon.Operations;
using System.Collections.Generic;

public class GetRaidBossReward_CR : ClientRequestBaseClass<GetRaidBossRewardResponse>
{

	#region members
	private RaidBossDBEntity raidBoss;

	private int shopLevel;

	private System.Action<GetRaidBossRewardResponse> callback;

	/// <summary>
	/// Public and replaced on each send, so after a call it holds that call's GOP and its result.
	/// </summary>
	public GetRaidBossRewardGOP gop;
	
	#endregion

	public GetRaidBossReward_CR(RaidBossDBEntity raidBoss, System.Action<GetRaidBossRewardResponse> callback = null)
	{
		this.raidBoss = raidBoss;

		this.callback = callback;
	}

	public void DoGOP_SendRequest(bool skipSendRequestDoAction = false)
	{
		gop = new GetRaidBossRewardGOP (raidBoss);

		gop.execute (DataManager.Instance.GetPlayerData);

		if (gop.result.IsGeneralSuccsess ()) {
			// The mission credit depends on whose boss it is: the player's own boss adds the boss
			// level under TargetRaidBossLevel with the boss id, while another player's boss adds 1
			// under VictoryOtherPlayerRaidboss with an empty id.
			if(raidBoss.playerKey == DataManager.Instance.GetPlayerData.playerDBEntity.playerKey)
			{
				DataManager.Instance.GetPlayerData.missionController.addMissionCount(MissionRequireType.TargetRaidBossLevel, raidBoss.level, raidBoss.XOP.raidBossData.raidBossId);
			}
			else
			{
				DataManager.Instance.GetPlayerData.missionController.addMissionCount(MissionRequireType.VictoryOtherPlayerRaidboss, 1, "");
			}

			GetRaidBossRewardRequest sendRequest = new GetRaidBossRewardRequest(raidBoss.bossKey);

			List<System.Action> actions = new List<System.Action> ();

			base.sendRequest(sendRequest, actions, false, callback);
		}
		else
		{
			TextAlertSystem.Instance.Show(gop.result, 1.5f );
		}
	}

	protected override void receiveServerResponseCallBack(GetRaidBossRewardResponse response)
	{
		base.receiveServerResponseCallBack(response);

		if (response.resultCode.IsGeneralSuccsess())
		{

		}
		else
		{
			handleResponseError();
			return;
		}
	}
}
