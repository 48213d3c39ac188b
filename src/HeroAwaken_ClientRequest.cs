using System;
using System.Collections.Generic;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;

/// <summary>
/// Unlocks a hero's awakening. Once the server accepts, the same rule runs on the local data and
/// the success action runs; a refusal is shown as an alert.
/// </summary>
public class HeroAwaken_ClientRequest : ClientRequestBaseClass<HeroAwakenResponse>
{
	private int heroId;
	private Action successAction;

	public HeroAwaken_ClientRequest(int heroId)
	{
		this.heroId = heroId;
	}

	public void DoGOp_SendRequest(Action successAction)
	{
		this.successAction = successAction;
		HeroAwakenRequest request = new HeroAwakenRequest(heroId);
		base.sendRequest(request, new List<Action>(), true);
	}

	protected override void receiveServerResponseCallBack(HeroAwakenResponse response)
	{
		if (response.result.IsGeneralSuccsess())
		{
			HeroAwakeUnlockGOP localGOP = new HeroAwakeUnlockGOP(heroId);
			localGOP.execute(DataManager.Instance.GetPlayerData);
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
