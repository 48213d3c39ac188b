using System;
using System.Collections.Generic;
using Dorvimex.Game.Entity;
using Dorvimex.Game.IngameData;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;

/// <summary>
/// Checks with the server that a far quest fight may start. The rule runs on the local data first
/// and the request goes out only when it passes; the caller's callback starts the fight.
/// </summary>
public class StartCheckFarQuest_ClientRequest : ClientRequestBaseClass<StartCheckFarQuestResponse>
{
	private FarQuestFightData fightData;
	private Action<StartCheckFarQuestResponse> callback;

	public StartCheckFarQuest_ClientRequest(FarQuestFightData fightData, Action<StartCheckFarQuestResponse> callback)
	{
		this.fightData = fightData;
		this.callback = callback;
	}

	public void DoGop_AndSendRequest(bool showLoadingPage)
	{
		StartCheckFarQuestGOP localGOP = new StartCheckFarQuestGOP(fightData);
		localGOP.execute(DataManager.Instance.GetPlayerData);
		if (!localGOP.result.IsGeneralSuccsess())
		{
			TextAlertSystem.Instance.Show(localGOP.result);
			return;
		}
		StartCheckFarQuestRequest request = new StartCheckFarQuestRequest(fightData);
		base.sendRequest(request, new List<Action>(), showLoadingPage, callback);
	}
}
