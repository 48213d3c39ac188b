using System;
using System.Collections.Generic;
using Dorvimex.Core.DataStructures;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;

/// <summary>
/// Raises one skill of a hero by a level. The rule runs on the local data first and the request
/// goes out only when it passes; when the server then refuses, all data is read again.
/// </summary>
public class RaiseSkillLevel_ClientRequest : ClientRequestBaseClass<RaiseSkillLevelResponse>
{
	private int heroId;
	private int skillId;
	private Action successAction;

	public RaiseSkillLevel_ClientRequest(int heroId, int skillId)
	{
		this.heroId = heroId;
		this.skillId = skillId;
	}

	public void DoGop_AndSendRequest(Action successAction)
	{
		this.successAction = successAction;
		RaiseSkillLevelGOP localGOP = new RaiseSkillLevelGOP(heroId, skillId);
		localGOP.execute(DataManager.Instance.GetPlayerData);
		if (!localGOP.result.IsGeneralSuccsess())
		{
			TextAlertSystem.Instance.Show(localGOP.result);
			return;
		}

		List<DorvimexTuple<int, int>> skillIdAndQuantityList = new List<DorvimexTuple<int, int>>();
		skillIdAndQuantityList.Add(new DorvimexTuple<int, int>(skillId, 1));
		RaiseSkillLevelRequest request = new RaiseSkillLevelRequest(heroId, skillIdAndQuantityList);
		base.sendRequest(request, new List<Action>(), true);
	}

	protected override void receiveServerResponseCallBack(RaiseSkillLevelResponse response)
	{
		foreach (DorvimexTuple<int, int, GameOPResultCode> result in response.resultTupleList)
		{
			if (!result.item3.IsGeneralSuccsess())
			{
				TextAlertSystem.Instance.Show(result.item3);
				this.handleResponseError();
				return;
			}
		}
		if (successAction != null)
		{
			successAction();
		}
	}
}
