/*
 * Enters a campaign stage. EnterCampaignStageGOP first applies the entry to local player data, and
 * the request is sent only if it succeeds, with a loading page and showResultCallback as the data
 * callback. When the response arrives, energy is copied from the server; on success the display
 * items, hero team and any gained token go into the fight data and player data. showResultCallback
 * alerts on failure and passes the response to the caller's action unless the hook's failure
 * branch has cleared it.
 */
using Dorvimex.Game.Entity;
using Dorvimex.Game.IngameData;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;
using System;
using System.Collections.Generic;

public class EnterCampaignStage_ClientRequest
    : ClientRequestBaseClass<EnterCampaignStageResponse> // 通關時 Request
{
    private NormalFightData m_fightData;
    private Action<EnterCampaignStageResponse> m_enterCampaignAction;

    public EnterCampaignStage_ClientRequest(NormalFightData _fightData, Action<EnterCampaignStageResponse> enterCampaignAction)
    {
        m_fightData = _fightData;
        m_enterCampaignAction = enterCampaignAction;
    }

    public void DoGOP_SendRequest(bool skipSendRequestDoAction = false)
    {
        // With the skip flag nothing happens: no local op, no request and no call to the caller's
        // action.
        if (skipSendRequestDoAction)
        {
            return;
        }

        // GameOP
        var gop = new EnterCampaignStageGOP(m_fightData);
        gop.execute(DataManager.Instance.GetPlayerData);

        CampaignQuotaDBEntity quotaDBEntity = DataManager.Instance.GetPlayerData.campaignQuotaContainer.getData(m_fightData.stageData, DataManager.Instance.GetPlayerData);
        StarDBEntity stardDBEntity = DataManager.Instance.GetPlayerData.starContainer.getData(m_fightData.stageData, DataManager.Instance.GetPlayerData);
        // The star is copied into the fight data before the op's result is checked, so it is set
        // even when entry fails.
        m_fightData.star = stardDBEntity.star;

        if (!gop.result.IsGeneralSuccsess())
        {
            showGOPResultCode(gop.result);
            return;
        }

        // Request

        bool isCoopFightMode = m_fightData.GetType() == typeof(CoopFightData);
        // Coop mode is an exact type match, so a class derived from CoopFightData counts as a
        // normal fight; only coop fights report whether this client hosts.
        bool isHostCilent = false;
        if (isCoopFightMode)
        {
            isHostCilent = ((CoopFightData)m_fightData).isHostClient;
        }

        var request = new EnterCampaignStageRequest(m_fightData.id, m_fightData.playerHeroTeam, m_fightData.friendId,m_fightData.bossKey, isCoopFightMode,isHostCilent);
        List<Action> l = new List<Action>();

        sendRequest(request, l, true, showResultCallback);

        // update Friend List
        List<int> usedFriendList = new List<int>();
        for (int i = 0; i < DataManager.Instance.GetPlayerData.playerDBEntity.usedFriendList.Count; i++)
        {
            usedFriendList.Add(DataManager.Instance.GetPlayerData.playerDBEntity.usedFriendList[i]);
        }

        usedFriendList.Add(m_fightData.friendId);

        // The list is rebuilt as a new list with the fight's friend appended, e.g. [4, 9] with
        // friend 7 becomes [4, 9, 7]; holders of the old list keep its old contents.
        DataManager.Instance.GetPlayerData.playerDBEntity.usedFriendList = usedFriendList;
    }

    protected override void receiveServerResponseCallBack(EnterCampaignStageResponse response)
    {
        base.receiveServerResponseCallBack(response);

        // Energy and its timer are taken from the response whatever its result code.
        DataManager.Instance.GetPlayerData.playerDBEntity.currentEnergy = response.energy;
        DataManager.Instance.GetPlayerData.playerDBEntity.energyTime = response.energyTime;
      
        if (response.resultCode.IsGeneralSuccsess())
        {
            List<ItemDBEntity> itemList = response.gainItemList.getDisplayItemList(DataManager.Instance.GetPlayerData);
            m_fightData.itemList = itemList;

            HeroTeamType heroTeamType = HeroTeamType.None;
            int conveneTime = 0;
            // Coop fights use the CoopBattle team with a convene time of 0; other fights get both
            // values from getNormalFightTeamType.
            if (m_fightData.GetType() == typeof(CoopFightData))
            {
                heroTeamType = HeroTeamType.CoopBattle;
                DataManager.Instance.GetPlayerData.setHeroTeam(heroTeamType, m_fightData.playerHeroTeam, conveneTime);
            }
            else
            {
                UtilitiesFunctions.getNormalFightTeamType(out heroTeamType, out conveneTime, m_fightData);
                DataManager.Instance.GetPlayerData.setHeroTeam(heroTeamType, m_fightData.playerHeroTeam, conveneTime);
            }

            if (response.gainToken != null)
            {
                // Request success > update player data
                GainItemGOP gainItemGOP = new GainItemGOP(response.gainToken);
                gainItemGOP.execute(DataManager.Instance.GetPlayerData);
            }

        }
        else //if should disconnect dont update player data
        {
            // Clearing the action means showResultCallback, when run after this hook, does not
            // pass a failed response to the caller.
            m_enterCampaignAction = null;
            return;
        }
    }

    void showResultCallback(EnterCampaignStageResponse response)
    {
        if (!response.resultCode.IsGeneralSuccsess())
        {
            showGOPResultCode(response.resultCode);
        }

        if (m_enterCampaignAction != null)
        {
            m_enterCampaignAction.Invoke(response);
        }

    }

}
