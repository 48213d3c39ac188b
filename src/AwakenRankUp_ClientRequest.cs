using System;
using System.Collections.Generic;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;

/// <summary>
/// Raises the rank of one awakening tier of a hero. The response names only the hero, so on
/// success all data is read again from the server before the success action runs.
/// </summary>
public class AwakenRankUp_ClientRequest : ClientRequestBaseClass<AwakenEquipRankUpResponse>
{
	private int heroId;
	private int tier;
	private Action successAction;

	public AwakenRankUp_ClientRequest(int heroId, int tier)
	{
		this.heroId = heroId;
		this.tier = tier;
	}

	public void DoGOp_SendRequest(Action successAction)
	{
		this.successAction = successAction;
		AwakenEquipRankUpRequest request = new AwakenEquipRankUpRequest(heroId, tier);
		base.sendRequest(request, new List<Action>(), true);
	}

	protected override void receiveServerResponseCallBack(AwakenEquipRankUpResponse response)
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
