/*
 * Sweeps a campaign stage. SweepCampaignStageGOP is applied to local player data first, and the
 * request is sent with a loading page only on success. On a successful response every dropped and
 * sweep item of every sweep is granted locally, the response's item list is swapped for a display
 * list, energy and merchants are copied into player data, and the caller's callback receives the
 * changed response. A failure shows an alert and reloads all data.
 */
using Dorvimex.Game.Entity;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;
using System;
using System.Collections.Generic;

public class SweepCampaignStage_ClientRequest : ClientRequestBaseClass<SweepCampaignResponse>
{
    private string m_id;
    private bool m_isUsingTicket;
    private int m_sweepCount;
    private Action<SweepCampaignResponse> callback;

    public SweepCampaignStage_ClientRequest(string id, bool isUsingTicket, int sweepCount, Action<SweepCampaignResponse> callback)
    {
        m_id = id;
        m_isUsingTicket = isUsingTicket;
        m_sweepCount = sweepCount;
        this.callback = callback;
    }

    public void DoGOP_SendRequest()
    {
        // GameOP
        var gop = new SweepCampaignStageGOP(m_id, m_isUsingTicket, m_sweepCount);
        gop.execute(DataManager.Instance.GetPlayerData);
        if (!gop.result.IsGeneralSuccsess())
        {
            showGOP_result(gop);
            return;
        }

        // Request
        var request = new SweepCampaignRequest(m_id, m_isUsingTicket, m_sweepCount);

        // An empty action list is passed, so the loading unit holds only the base class's cleanup
        // action.
        sendRequest(request, new List<Action>(), true, callback);
    }

    protected override void receiveServerResponseCallBack(SweepCampaignResponse response)
    {
        if (response.resultCode.IsGeneralSuccsess())
        {
            // update playerdata
            int gainGold = 0;
            // The display list (the whole items the sweeps add) is what the caller's callback shows.
            var itemList = response.realItems.getDisplayItemList(DataManager.Instance.GetPlayerData);
            // Each sweep result holds two lists, drops and sweep items, and every item in both is
            // granted with its id, quantity and quantityPoint.
            foreach (var item in response.realItems)
            {
                foreach (var itemDB in item.dropItemList)
                {
                    if (itemDB.itemId == GameDefinitions.Instance.ITEM_GOLD_ID)
                    {
                        gainGold += itemDB.quantity;
                    }
                    GainItemGOP gop = new GainItemGOP(itemDB.itemId, itemDB.quantity, itemDB.quantityPoint);
                    gop.execute(DataManager.Instance.GetPlayerData);
                }
                foreach (var itemDB in item.sweepItemList)
                {
                    if (itemDB.itemId == GameDefinitions.Instance.ITEM_GOLD_ID)
                    {
                        gainGold += itemDB.quantity;
                    }
                    GainItemGOP gop = new GainItemGOP(itemDB.itemId, itemDB.quantity, itemDB.quantityPoint);
                    gop.execute(DataManager.Instance.GetPlayerData);
                }
            }
            // The display list was built before the grants above, from player data as it stood
            // before this sweep; replacing realItems means the callback sees this list instead of
            // the raw per-sweep results.
            response.realItems = itemList;
            // Energy and its timer come from the server, as entering a stage takes them.
            DataManager.Instance.GetPlayerData.playerDBEntity.currentEnergy = response.energy;
            DataManager.Instance.GetPlayerData.playerDBEntity.energyTime = response.energyTime;
            // A merchant that appeared after the stage opens for its time.
            response.merchantList.ForEach(DataManager.Instance.GetPlayerData.setMerchantData);

            base.receiveServerResponseCallBack(response);
        }
        else
        {
            // The local op already took its cost: the server's copy is read back.
            showGOPResultCode(response.resultCode);
            handleResponseError();
        }
    }
}
