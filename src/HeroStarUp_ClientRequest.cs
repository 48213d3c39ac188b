using System;
using System.Collections.Generic;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;

/// <summary>
/// Raises a hero's star. The response names only the hero, so on success all data is read again
/// from the server before the success action runs; a refusal is shown as an alert.
/// </summary>
public class HeroStarUp_ClientRequest : ClientRequestBaseClass<HeroStarUpResponse>
{
	private int heroId;
	private Action successAction;

	public HeroStarUp_ClientRequest(int heroId)
	{
		this.heroId = heroId;
	}

	public void DoGop_AndSendRequest(Action successAction)
	{
		this.successAction = successAction;
		HeroStarUpRequest request = new HeroStarUpRequest(heroId);
		base.sendRequest(request, new List<Action>(), true);
	}

	protected override void receiveServerResponseCallBack(HeroStarUpResponse response)
	{
		if (response.result.IsGeneralSuccsess())
		{
			UIHandleError.ReloadAllData(reloaded =>
			{
				if (successAction != null)
				{
					successAction();
				}
			});
		}
		else
		{
			TextAlertSystem.Instance.Show(response.result);
		}
	}
}
