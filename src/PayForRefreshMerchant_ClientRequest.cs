/*
 * Pays to refresh a merchant's stock. The cost is taken locally first by PayForRefreshMerchantGOP,
 * and the request is sent only if that succeeds. The server's refreshed merchant then replaces the
 * local one. A local failure goes straight to the callback without contacting the server.
 */
using System;
using System.Collections.Generic;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;


public class PayForRefreshMerchant_ClientRequest : ClientRequestBaseClass<PayForRefreshMerchantResponse>
{
    private string m_merchantId = string.Empty;

    private Action<PayForRefreshMerchantResponse> callback;

    public PayForRefreshMerchant_ClientRequest(string _merchantId, Action<PayForRefreshMerchantResponse> callback)
    {
        m_merchantId = _merchantId;
        this.callback = callback;
    }

    public void DoGop_AndSendRequest()
    {
        // The refresh being paid for is the next one: a merchant refreshed twice so far gives a
        // refreshCount of 3, and that same number goes to both the local rule and the request.
        int refreshCount = 1 + DataManager.Instance.GetPlayerData.merchantDictionary[m_merchantId].refreshCount;
        PayForRefreshMerchantGOP localGOP = new PayForRefreshMerchantGOP(m_merchantId, refreshCount);
        localGOP.execute(DataManager.Instance.GetPlayerData);

        if (!localGOP.result.IsGeneralSuccsess())
        {
            // The callback gets a response built from the local result code, so callers handle
            // local and server failures through the same path.
            callback(new PayForRefreshMerchantResponse(localGOP.result, new ItemDBEntity(0, 0, 0f), null));
        }
        else
        {
            PayForRefreshMerchantRequest request = new PayForRefreshMerchantRequest(m_merchantId, refreshCount);
            this.sendRequest(request, new List<Action>(), true, callback);
        }
    }

    protected override void receiveServerResponseCallBack(PayForRefreshMerchantResponse response)
    {
        if (response.result.IsGeneralSuccsess())
        {

            // The merchant from the response replaces the local entry before base handling and
            // before the analytics, which read response.merchant.refreshCount.
            DataManager.Instance.GetPlayerData.setMerchantData(response.merchant);
            base.receiveServerResponseCallBack(response);

            // Analytic

            Dictionary<DimensionName, string> dimensionPayItemDic = DataManager.Instance.GetDimensionDic();
            // Only these four merchant ids get a PathName dimension; other ids log without one.
            switch (m_merchantId)
            {
                case "BasicMerchant":
                    dimensionPayItemDic.Add(DimensionName.PathName, PathName.RefreshBasicStore.ToString());
                    break;
                case "RaidMerchant":
                    dimensionPayItemDic.Add(DimensionName.PathName, PathName.RefreshRaidStore.ToString());
                    break;
                case "ArenaMerchant":
                    dimensionPayItemDic.Add(DimensionName.PathName, PathName.RefreshArenaStore.ToString());
                    break;
                case "BlackMerchant":
                    dimensionPayItemDic.Add(DimensionName.PathName, PathName.RefreshMysticalShop.ToString());
                    break;
            }
            dimensionPayItemDic.Add(DimensionName.PayType, "Delete");

            List<ItemDBEntity> payItemToMetricList = new List<ItemDBEntity>();
            payItemToMetricList.Add(response.payItem);
            Dictionary<MetricName, string> metricPayItemDic = Utility.GetMetricDicByItemList(payItemToMetricList, false);

            // The event value is the merchant's refresh count after this refresh.
            GoogleAnalyticsV4.instance.LogEvent("RefreshShop", m_merchantId, m_merchantId,
                  response.merchant.refreshCount, dimensionPayItemDic, metricPayItemDic);

        }
        else
        {
            // A failed server result changes nothing locally, shows no alert and skips base
            // handling.
            return;
        }
    }
}
