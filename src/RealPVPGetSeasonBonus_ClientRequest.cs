/*
 * Requests the real PvP season bonus with a fixed 0 argument and an empty local action list. The
 * whole reply is left to the base class and the callback, and the handler adds no local state
 * change.
 */
using Dorvimex.Game.Entity;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;
using System;
using System.Collections.Generic;
using UnityEngine;

public class RealPVPGetSeasonBonus_ClientRequest : ClientRequestBaseClass<RealPVPGetSeasonBonusResponse>
{
    private Action<RealPVPGetSeasonBonusResponse> m_callback;
    private int m_limitCount;

    public RealPVPGetSeasonBonus_ClientRequest(Action<RealPVPGetSeasonBonusResponse> callback)
    {
        m_callback = callback;
    }

    public void DoGOP_SendRequest()
    {
        RealPVPGetSeasonBonusRequest battleRequest = new RealPVPGetSeasonBonusRequest(0);

        // No local step is queued for the response.
        List<Action> doLocalDoActionsInResponse = new List<Action>();

        sendRequest(battleRequest, doLocalDoActionsInResponse, true, m_callback);
    }

    protected override void receiveServerResponseCallBack(RealPVPGetSeasonBonusResponse response)
    {
        base.receiveServerResponseCallBack(response);
    }
}
