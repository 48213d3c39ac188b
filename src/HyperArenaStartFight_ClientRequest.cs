/*
 * Starts a hyper arena fight against a summit opponent. The constructor builds fightData up front,
 * converting both the defender's hero team and the player's own team into nested hero lists; the
 * player's team is resolved against current player data. Sending runs HyperArenaFightGOP.check
 * first and contacts the server only if that passes. On a successful reply the GOP is executed
 * locally and the response is kept in the public field.
 */
using Dorvimex.Game.Entity;
using Dorvimex.Game.IngameData;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;
using System;
using System.Collections.Generic;
using UnityEngine;

public class HyperArenaStartFight_ClientRequest : ClientRequestBaseClass<HyperArenaStartFightResponse>
{
    private Action<HyperArenaStartFightResponse> callback;
    private HeroTeamDBEntity yourHeroTeam;

    private PlayerSummitArenaData defenderData;

    public SummitPVPFightData fightData;

    public HyperArenaStartFightResponse response;

    public HyperArenaStartFight_ClientRequest(HeroTeamDBEntity yourHeroTeam, PlayerSummitArenaData defenderData, Action<HyperArenaStartFightResponse> callback)
    {
        this.yourHeroTeam = yourHeroTeam;
        this.defenderData = defenderData;
        this.callback = callback;

        fightData = new SummitPVPFightData()
        {
            enemyData = defenderData,
            enemyHeroes = SummitPVPFightData.convertListOfHeroDBEntity_to_ListOfListOfHeroDBEntity(defenderData.heroTeam),
            playerHeroes = SummitPVPFightData.convertListOfHeroDBEntity_to_ListOfListOfHeroDBEntity(yourHeroTeam.getHeroList(DataManager.Instance.GetPlayerData)),
            playerHeroTeam = yourHeroTeam
        };
    }

    public void DoGOP_SendRequest(bool skipSendRequestDoAction = false)
    {
        HyperArenaFightGOP hyperArenaFightGOP = new HyperArenaFightGOP(yourHeroTeam);

        GameOPResultCode result = hyperArenaFightGOP.check(DataManager.Instance.GetPlayerData);

        if (result.IsGeneralSuccsess())
        {
            HyperArenaStartFightRequest reques = new HyperArenaStartFightRequest(yourHeroTeam, defenderData);

            List<Action> doLocalDoActionsInResponse = new List<Action>();

            sendRequest(reques, doLocalDoActionsInResponse, true, callback);
        }
        else
        {
            TextAlertSystem.Instance.Show(result, 1.5f);
        }
    }

    protected override void receiveServerResponseCallBack(HyperArenaStartFightResponse response)
    {
        base.receiveServerResponseCallBack(response);

        if (response.result.IsGeneralSuccsess())
        {
            HyperArenaFightGOP arenaFightGOP = new HyperArenaFightGOP(yourHeroTeam);

            arenaFightGOP.execute(DataManager.Instance.GetPlayerData);
        }
        else
        {
            // Returning here means this call writes only successful replies into the response
            // field.
            handleResponseError();
            return;
        }

        this.response = response;
    }
}
