using System;
using System.Collections.Generic;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;

/// <summary>
/// Saves a hero team on the server; the caller keeps its own copy of the team. A refusal reads all
/// data again so the local teams match the server's.
/// </summary>
public class SetHeroTeam_ClientRequest : ClientRequestBaseClass<SetHeroTeamResponse>
{
	private HeroTeamDBEntity heroTeam;

	public SetHeroTeam_ClientRequest(HeroTeamDBEntity heroTeam)
	{
		this.heroTeam = heroTeam;
	}

	public void DoGOP_SendRequest()
	{
		SetHeroTeamRequest request = new SetHeroTeamRequest(heroTeam);
		base.sendRequest(request, new List<Action>(), false);
	}

	protected override void receiveServerResponseCallBack(SetHeroTeamResponse response)
	{
		if (!response.resultCode.IsGeneralSuccsess())
		{
			TextAlertSystem.Instance.Show(response.resultCode);
			this.handleResponseError();
		}
	}
}
