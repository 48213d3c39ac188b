/*
 * Starts real-time PVP. The caller's action goes into the action list passed to the base send
 * call, and no typed callback is given. The base handler runs first. On success the player entity
 * is replaced by the returned one and the returned arena defend team becomes the RealPVP hero
 * team; otherwise the result code is shown.
 */
using UnityEngine;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.Photon.Operations;
using System.Collections.Generic;
using Dorvimex.Game.Entity;

public class StartRealPVP_ClientRequest : ClientRequestBaseClass<StartingRealPVPResponse>
{
	#region members
	private System.Action m_callback;
	#endregion

	public StartRealPVP_ClientRequest(System.Action callback)
	{
		m_callback = callback;
	}

	public void DoGOP_SendRequest(bool skipSendRequestDoAction = false)
	{
		StartingRealPVPRequest sendRequest = new StartingRealPVPRequest(0);

		List<System.Action> actions = new List<System.Action>();
		actions.Add(m_callback);

		base.sendRequest(sendRequest, actions, true, null);
	}

	protected override void receiveServerResponseCallBack(StartingRealPVPResponse response)
	{
		base.receiveServerResponseCallBack(response);

		if (response.result.IsGeneralSuccsess())
		{
			// Replaces the whole player entity object, not individual fields.
			DataManager.Instance.GetPlayerData.playerDBEntity = response.playerDBEntity;
            DataManager.Instance.GetPlayerData.setHeroTeam(HeroTeamType.RealPVP, response.arenaDefendTeam, 0);

		}
		else
		{
			showGOPResultCode(response.result);
		}
	}
}
