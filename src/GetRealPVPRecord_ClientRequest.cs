/*
 * Requests the player's real PvP records, capped by the count given at construction. The reply is
 * left to the base class and the callback.
 */
using Dorvimex.Game.Entity;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;
using System;
using System.Collections.Generic;
using UnityEngine;

public class GetRealPVPRecord_ClientRequest : ClientRequestBaseClass<GetRealPVPRecordResponse>
{
    private Action<GetRealPVPRecordResponse> m_callback;
    private int m_limitCount;

    public GetRealPVPRecord_ClientRequest(Action<GetRealPVPRecordResponse> callback , int limitCount)
    {
        m_callback = callback;
        m_limitCount = limitCount;
    }

    public void DoGOP_SendRequest()
    {
        GetRealPVPRecordRequest battleRequest = new GetRealPVPRecordRequest(0);
        // The limit is set as a property after construction; the constructor argument is the fixed
        // 0.
        battleRequest.limitCount = m_limitCount;
        List<Action> doLocalDoActionsInResponse = new List<Action>();

        sendRequest(battleRequest, doLocalDoActionsInResponse, true, m_callback);
    }

    protected override void receiveServerResponseCallBack(GetRealPVPRecordResponse response)
    {
        // Adds nothing beyond the base handling.
        base.receiveServerResponseCallBack(response);
    }
}
