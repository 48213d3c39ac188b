/*
 * Claims one tier of the current payment activity, picked by its order, and applies the reward
 * locally once the server agrees. The order is saved on send so the response handler can find that
 * tier in the parsed activity situation string. Only a tier still marked Completed is granted. Its
 * items are added, it is marked Done and the string is rewritten, then a confirm popup lists the
 * items.
 */
using Dorvimex.Game.Entity;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;
using System;
using System.Collections.Generic;
using UnityEngine;

public class PaymentActivityGetReward_ClientRequest : ClientRequestBaseClass<PaymentActivityGetRewardResponse>
{
    /// <summary>
    /// This is overwritten on each send and read back in the handler, so the handler uses whatever
    /// order was sent last.
    /// </summary>
    int m_order = 0;

    Action<PaymentActivityGetRewardResponse> callback;

    public PaymentActivityGetReward_ClientRequest(Action<PaymentActivityGetRewardResponse> callback)
    {
        this.callback = callback;
    }

    public void DoGOP_SendRequest(int order)
    {
        m_order = order;
        PaymentActivityGetRewardRequest reques = new PaymentActivityGetRewardRequest(order);

        sendRequest(reques, null, true, callback);
    }

    protected override void receiveServerResponseCallBack(PaymentActivityGetRewardResponse response)
    {
        base.receiveServerResponseCallBack(response);

        if (response.result.IsGeneralSuccsess())
        {
            PlayerData player = DataManager.Instance.GetPlayerData;

            Dictionary<int, ActivitySituation.Situation> dataArray = ActivitySituation.parseToActivitySituationList(player.paymentActivity.activitySituation);

            ActivitySituation.Situation st;

            // A tier that is missing or not Completed, for instance already Done, gets no local
            // grant even when the server reported success.
            if (dataArray.TryGetValue(m_order, out st) && st == ActivitySituation.Situation.Completed)
            {
                PaymentActivityExcelEntity ac = PaymentActivityExcelManager.Instance.GetDataByID(player.paymentActivity.paymentActivityMainId);

                // Only TotalPaid activities are handled; any other type grants nothing locally
                // even on success.
                switch (ac.Type)
                {
                    case PaymentActivityType.TotalPaid:

                        // Null means no TotalPaid entry matches the sub id and order; in that case
                        // nothing is granted or marked.
                        PaymentActivityTotalPaidEntity actData = PaymentActivityTotalPaidManager.Instance.getActivityByExcuteIdAndOrder(player.paymentActivity.paymentActivitySubId, m_order);

                        if (actData != null)
                        {
                            {
                                foreach (ItemDBEntity gItem in response.gainItems)
                                {
                                    GainItemGOP gop = new GainItemGOP(gItem.itemId, gItem.quantity, 0);

                                    gop.execute(player);
                                }

                                dataArray[m_order] = ActivitySituation.Situation.Done;

                                player.paymentActivity.activitySituation = ActivitySituation.parseToString(dataArray);

                                UI_ConfirmOnlyPopUp.Instance.Show(string.Empty, response.gainItems
                                    , null
                                    , null
                                    , null
                                    , null);
                            }
                        }

                        break;
                }
            }
        }
    }

}
