/*
 * Enters the arena by sending a start request. On success it takes the player entity from the
 * reply, resets arena experience to 0 and stores the returned defense team. Failures show the
 * result code.
 */
using Dorvimex.Game.Entity;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;
using System;
using System.Collections.Generic;
using UnityEngine;

public class StartArena_ClientRequest : ClientRequestBaseClass<StartingArenaResponse>
{
	private Action m_callback;

	public StartArena_ClientRequest(Action callback)
	{
		m_callback = callback;
	}

	public void DoGOP_SendRequest(bool skipSendRequestDoAction = false)
	{
        StartingArenaRequest reques = new StartingArenaRequest(0);

        List<Action> ToDoLocalActionAfterResponseReceived = new List<Action>();

        // The plain callback goes into the local action list rather than the typed callback slot.
        ToDoLocalActionAfterResponseReceived.Add(m_callback);

        sendRequest(reques, ToDoLocalActionAfterResponseReceived, true);
	}

    protected override void receiveServerResponseCallBack(StartingArenaResponse response)
    {
        base.receiveServerResponseCallBack(response);

        if (response.result.IsGeneralSuccsess())
        {
            DataManager.Instance.GetPlayerData.playerDBEntity = response.playerDBEntity;
            // This is applied after the entity swap, so the zero overrides whatever arena
            // experience the reply carried.
            DataManager.Instance.GetPlayerData.playerDBEntity.arenaExp = 0;
            DataManager.Instance.GetPlayerData.setHeroTeam(Dorvimex.Game.Entity.HeroTeamType.ArenaDefense, response.arenaDefendTeam, 0);
        }else
        {
            showGOPResultCode(response.result);
        }
    }
}
