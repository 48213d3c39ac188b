/*
 * Fetches the list of arena opponents, optionally as a forced refresh. On success it updates the
 * player's arena cooldown and the manager's opponent list. The refresh flag is fixed at
 * construction and forwarded unchanged in the request.
 */
using Dorvimex.Game.Entity;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;
using System;
using System.Collections.Generic;
using UnityEngine;

public class GetArenaOpponent_ClientRequest : ClientRequestBaseClass<GetArenaOpponentResponse>
{
    private Action<GetArenaOpponentResponse> m_callback;
    bool m_isRefresh;

    public GetArenaOpponent_ClientRequest(Action<GetArenaOpponentResponse> callback , bool isRefresh)
    {
        m_callback = callback;
        m_isRefresh = isRefresh;
    }

    public void DoGOP_SendRequest(bool skipSendRequestDoAction = false)
    {
        GetArenaOpponentRequest battleRequest = new GetArenaOpponentRequest(m_isRefresh);

        List<Action> doLocalDoActionsInResponse = new List<Action>();

        sendRequest(battleRequest, doLocalDoActionsInResponse, true, m_callback);
    }

    protected override void receiveServerResponseCallBack(GetArenaOpponentResponse response)
    {
        base.receiveServerResponseCallBack(response);

        if (response.result.IsGeneralSuccsess())
        {
            // Only the cooldown is copied from the returned player entity; the rest of the local
            // entity is kept.
            DataManager.Instance.GetPlayerData.playerDBEntity.arenaCooldown = response.playerDBEntity.arenaCooldown;

            DataManager.Instance.setArenaOpponentList(response.opponentList, null);
        }
    }
}
