/*
 * Enters the hyper arena. On a successful reply it takes the returned player entity, flags it as
 * in hyper arena, stores the defense team and adds the granted talent item if the player lacks it.
 * The caller's plain callback is queued as a local action.
 */
using Dorvimex.Game.Entity;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;
using System;
using System.Collections.Generic;
using UnityEngine;

public class StartHyperArena_ClientRequest : ClientRequestBaseClass<StartingHyperArenaResponse>
{
	private Action m_callback;

    public StartHyperArena_ClientRequest(Action callback)
    {
		m_callback = callback;
	}

    public void doGopSendRequest()
	{
        StartingHyperArenaRequest reques = new StartingHyperArenaRequest(0);

        List<Action> doLocalDoActionsInResponse = new List<Action>();

        doLocalDoActionsInResponse.Add(m_callback);

        sendRequest(reques, doLocalDoActionsInResponse, true);
	}

    protected override void receiveServerResponseCallBack(StartingHyperArenaResponse response)
    {
        if (response.result.IsGeneralSuccsess())
        {
            // The base handler is called only on the success path; a failure goes straight to
            // handleResponseError.
            base.receiveServerResponseCallBack(response);

            DataManager.Instance.GetPlayerData.playerDBEntity = response.playerDBEntity;
            DataManager.Instance.GetPlayerData.playerDBEntity.isHyperArena = true;
            DataManager.Instance.GetPlayerData.setHeroTeam(Dorvimex.Game.Entity.HeroTeamType.HyperArenaDefense, response.arenaDefendTeam, 0);

            // An existing talent entry is left untouched, so its quantity is not raised by this
            // grant.
            if (!DataManager.Instance.GetPlayerData.itemDictionary.ContainsKey(response.gainTalent.itemId))
            {
                DataManager.Instance.GetPlayerData.itemDictionary.Add(response.gainTalent.itemId, response.gainTalent);
            }
        }else
        {
            handleResponseError();
            return;
        }
    }

	void Start ()
	{
		
	}
	
	void Update ()
	{
		
	}
}
