/*
 * Refreshes a campaign stage's quota. CheckCampaignStageGOP finds the stage's current quota data,
 * RefreshCampaignStageQuotaGOP applies the refresh locally, and only then is the request sent and
 * the stage information panel redrawn. A successful response is reported to analytics; a failed
 * one triggers a full data reload.
 */
using Dorvimex.Game.Entity;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;
using System.Collections.Generic;
public class RefreshCampaignStageQuota_ClientRequest: ClientRequestBaseClass<RefreshCampaignStageQuotaResponse>
{
    private string id;
    public RefreshCampaignStageQuota_ClientRequest(string id)
    {
        this.id = id;
    }

    public void DoGOP_SendRequest()
    {
        int refreshCount = 0;
        // GameOP
        var gopCheck = new CheckCampaignStageGOP(id);
        gopCheck.execute(DataManager.Instance.GetPlayerData);
        if (gopCheck.quotaData != null)
        {
            // The count sent is one past the stored count, e.g. a stage refreshed 2 times sends 3.
            refreshCount = gopCheck.quotaData.refreshCount + 1;
        }
        else
        {
            showGOP_result(gopCheck);
            return;
        }

        var gop = new RefreshCampaignStageQuotaGOP(id, refreshCount);
        gop.execute(DataManager.Instance.GetPlayerData);

        if (!gop.result.IsGeneralSuccsess())
        {
            showGOP_result(gop);
            return;
        }

        // Request
        var request = new RefreshCampaignStageQuotaRequest(id, refreshCount);
        sendRequest(request);
        // The panel is renewed right after sending, before any response, so it shows the locally
        // applied refresh.
        UI_StageInformationPanel.Instance.RenewData();
    }

    protected override void receiveServerResponseCallBack(RefreshCampaignStageQuotaResponse response)
    {
        if (response.resultCode.IsGeneralSuccsess())
        {
            Dictionary<DimensionName, string> dataForDimensionName = DataManager.Instance.GetDimensionDic();
            dataForDimensionName.Add(DimensionName.PathName, PathName.RefreshStage.ToString());
                    dataForDimensionName.Add(DimensionName.EntryPostion, response.afterQuotaData.stageExcel.ID);
                    dataForDimensionName.Add(DimensionName.Chapter, response.afterQuotaData.stageExcel.chapterId.ToString());
                    dataForDimensionName.Add(DimensionName.Result, "Delete");

                    Dictionary<MetricName, string> dataForMetricName = new Dictionary<MetricName, string>();
                    // Diamond spend is logged as a negative amount: paidDiamond 50 becomes "-50".
                    dataForMetricName.Add(MetricName.Diamond, ((-1) * response.paidDiamond).ToString());

                    // The event carries the stage ID and the quota after the refresh.
                    GoogleAnalyticsV4.instance.LogEvent("RefreshStageQuota", "RefreshQuota", response.afterQuotaData.stageExcel.ID, response.afterQuotaData.quota,
                        dataForDimensionName, dataForMetricName);
        }
        else //if should disconnect dont update player data
        {
            handleResponseError();
            return;
        }
    }
}
