/*
 * Starts an arena fight between the chosen hero team and a defender. The constructor prepares
 * fightData with the attacker-win flag cleared. The send step first runs ArenaFightGOP.check
 * locally and contacts the server only if it passes, showing the result code otherwise. When the
 * server confirms, the same GOP is executed against the player data, and the response is kept in
 * the public field for later readers.
 */
using Dorvimex.Game.Entity;
using Dorvimex.Game.IngameData;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;
using System;
using System.Collections.Generic;
using UnityEngine;

public class ArenaStartFight_ClientRequest : ClientRequestBaseClass<ArenaStartFightResponse>
{
    private Action<ArenaStartFightResponse> callback;
    private HeroTeamDBEntity yourHeroTeam;

    private PlayerArenaData defenderData;

    public ArenaFightData fightData;

    public ArenaStartFightResponse response;

    public ArenaStartFight_ClientRequest(HeroTeamDBEntity yourHeroTeam, PlayerArenaData defenderData, Action<ArenaStartFightResponse> callback)
    {
        this.yourHeroTeam = yourHeroTeam;
        this.defenderData = defenderData;
        this.callback = callback;

        fightData = new ArenaFightData()
        {
            enemyData = defenderData,
            isAttackerWin = false,
            playerHeroTeam = yourHeroTeam
        };
    }

    public void DoGOP_SendRequest(bool skipSendRequestDoAction = false)
    {
        ArenaFightGOP arenaFightGOP = new ArenaFightGOP(yourHeroTeam);

        GameOPResultCode result = arenaFightGOP.check(DataManager.Instance.GetPlayerData);

        if (result.IsGeneralSuccsess())
        {
            ArenaStartFightRequest reques = new ArenaStartFightRequest(yourHeroTeam, defenderData);

            // An empty action list is passed, so no local step is queued for the response.
            List<Action> doLocalDoActionsInResponse = new List<Action>();

            sendRequest(reques, doLocalDoActionsInResponse, true, callback);
        }
        else
        {
            TextAlertSystem.Instance.Show(result, 1.5f);
        }
    }

    protected override void receiveServerResponseCallBack(ArenaStartFightResponse response)
    {
        base.receiveServerResponseCallBack(response);

        if (response.result.IsGeneralSuccsess())
        {
            ArenaFightGOP arenaFightGOP = new ArenaFightGOP(yourHeroTeam);

            arenaFightGOP.execute(DataManager.Instance.GetPlayerData);
        }
        else {
            // The early return skips storing the response, so this call only ever writes a
            // successful reply into the public field.
            handleResponseError();
            return;
        }

        this.response = response;
    }
}
