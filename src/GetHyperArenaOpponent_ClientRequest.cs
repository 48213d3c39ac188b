/*
 * Fetches hyper arena opponents and, on success, replaces the local player entity with the one
 * returned. Before that replacement, it grants a daily talent allowance locally when more than one
 * day has passed since the stored refresh time. It then shows a popup with the amount actually
 * added. Failures show the result code.
 */
using Dorvimex.Game.Entity;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;
using System;
using System.Collections.Generic;
using UnityEngine;

public class GetHyperArenaOpponent_ClientRequest : ClientRequestBaseClass<GetHyperArenaOpponentResponse>
{
    private Action<GetHyperArenaOpponentResponse> m_callback;

    public GetHyperArenaOpponent_ClientRequest(Action<GetHyperArenaOpponentResponse> callback)
    {
        m_callback = callback;
    }

    public void DoGOP_SendRequest(bool skipSendRequestDoAction = false)
    {
        GetHyperArenaOpponentRequest battleRequest = new GetHyperArenaOpponentRequest(0);

        List<Action> doLocalDoActionsInResponse = new List<Action>();

        sendRequest(battleRequest, doLocalDoActionsInResponse, true, m_callback);
    }

    protected override void receiveServerResponseCallBack(GetHyperArenaOpponentResponse response)
    {
        base.receiveServerResponseCallBack(response);

        if (response.result.IsGeneralSuccsess())
        {
            // The check reads the old entity's refresh time, so it must run before the entity is
            // overwritten below.
            if (DataManager.Instance.GetPlayerData.synchronizedNowTime - DataManager.Instance.GetPlayerData.playerDBEntity.hyperArenaRefreshTime > new TimeSpan(1, 0, 0, 0))
            {
                int tempInt = DataManager.Instance.GetPlayerData.itemDictionary[GameDefinitions.Instance.ITEM_TALENT_ID].quantity;
                int dailyTalent = DataManager.Instance.GetPlayerData.playerDBEntity.levelData.level * 10;

                DataManager.Instance.GetPlayerData.itemDictionary[GameDefinitions.Instance.ITEM_TALENT_ID].quantity += DataManager.Instance.GetPlayerData.playerDBEntity.levelData.level * 10;

                // The talent total is capped at ten times a day's grant. For level 5 with 480
                // held, adding 50 gives 530, which is clamped to 500, so the reported gain becomes
                // 20.
                if (DataManager.Instance.GetPlayerData.itemDictionary[GameDefinitions.Instance.ITEM_TALENT_ID].quantity > DataManager.Instance.GetPlayerData.playerDBEntity.levelData.level * 100)
                {
                    DataManager.Instance.GetPlayerData.itemDictionary[GameDefinitions.Instance.ITEM_TALENT_ID].quantity = DataManager.Instance.GetPlayerData.playerDBEntity.levelData.level * 100;
                    dailyTalent = DataManager.Instance.GetPlayerData.itemDictionary[GameDefinitions.Instance.ITEM_TALENT_ID].quantity - tempInt;
                }

                // If the player already held at or above the cap, the clamped gain is zero or
                // negative and no popup appears.
                if (dailyTalent > 0)
                {
                    UI_SummitPVPPanel.Instance.setGetDailyPopup(dailyTalent);
                }
            }

            DataManager.Instance.GetPlayerData.playerDBEntity = response.playerDBEntity;
        }else
        {
            showGOPResultCode(response.result);
        }
    }
}
