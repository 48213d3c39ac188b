using System;
using System.Collections.Generic;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;

/// <summary>
/// Raises a hero's rank. The response names only the hero, so on success the rule runs on the local
/// data as it did on the server's, and the hero the screen holds has its new rank when the success
/// action runs; a refusal is shown as an alert.
/// </summary>
public class HeroRankUp_ClientRequest : ClientRequestBaseClass<HeroRankUpResponse>
{
	private int heroId;
	private Action successAction;

	public HeroRankUp_ClientRequest(int heroId)
	{
		this.heroId = heroId;
	}

	public void DoGOp_SendRequest(Action successAction)
	{
		this.successAction = successAction;
		HeroRankUpRequest request = new HeroRankUpRequest(heroId);
		base.sendRequest(request, new List<Action>(), true);
	}

	protected override void receiveServerResponseCallBack(HeroRankUpResponse response)
	{
		if (response.result.IsGeneralSuccsess())
		{
			new HeroRankUpGOP(heroId).execute(DataManager.Instance.GetPlayerData);
			if (successAction != null)
			{
				successAction();
			}
		}
		else
		{
			TextAlertSystem.Instance.Show(response.result);
		}
	}
}
