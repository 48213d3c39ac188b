/*
 * Lists an operation's missions with their progress and handles going to, claiming and the
 * monthly-card reward. beforeSetData pairs each mission in missionExtendList with the player's
 * record under this operation, or a blank record holding only the mission id. It sorts the records
 * with the player's mission comparer and loads one item per record. Reward claims send
 * FinishMissionClientRequest with (mission id, operation key) while the operation is working. The
 * finish callback shows rewards and re-inits every item with the same callbacks.
 */
using System;
using Dorvimex.Game.XOperation;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;

using Dorvimex.Game.Photon.Operations;
using Dorvimex.Core.DataStructures;

public class UI_XOperationSubPanel_Mission : UI_XOperationSubPanelBase
{
    #region Property
    public GridLayoutGroup missionGrid;
    /// <summary>
    /// Passed to every item's init, both when built and when refreshed after a finish.
    /// </summary>
    private const float ITEM_SIZE_FACTOR = 0.5f;
    #endregion
    #region Variable
    List<XOperation_Mission_SItem> sItemList = new List<XOperation_Mission_SItem>();
    #endregion

    #region Override
    protected override void beforeSetData(XOperationBase data)
    {
        PlayerData pd = DataManager.Instance.GetPlayerData;
        MultiUIPanelBase.DestroyAllChildGameObject(missionGrid.gameObject);

        sItemList = new List<XOperation_Mission_SItem>();

        List<MissionRecordDBEntity> recolds = new List<MissionRecordDBEntity>();

        foreach (XOperation_Mission extendData in data.missionExtendList)
        {
            // Both levels must exist, the operation key and then the mission id, before a stored
            // record is used.
            if (DataManager.Instance.GetPlayerData.missionController.recordTable.ContainsKey(data.key) &&
            DataManager.Instance.GetPlayerData.missionController.recordTable[data.key].ContainsKey(extendData.missionId))
            {
                recolds.Add(DataManager.Instance.GetPlayerData.missionController.recordTable[data.key][extendData.missionId]);
            }
            else
            {
                // A blank record keeps missions without progress in the list; only missionId is
                // set.
                MissionRecordDBEntity record = new MissionRecordDBEntity();
                record.missionId = extendData.missionId;
                recolds.Add(record);
            }

        }

        // Sorting happens before items are loaded, so grid order follows MissionCompareFunction.
        recolds.Sort(DataManager.Instance.GetPlayerData.MissionCompareFunction);

        foreach (MissionRecordDBEntity record in recolds)
        {
            GameObject go = UI_PrefabLoader.Load(typeof(XOperation_Mission_SItem).ToString(), missionGrid.gameObject, this.GetType());
            XOperation_Mission_SItem sItem = go.GetComponent<XOperation_Mission_SItem>();
            sItem.initXOpMission(record.excelData, data, ITEM_SIZE_FACTOR, onClick_SItemGoTo, onClick_SItemGetReward, highMonthlyCardRewardButtonCallback);
            sItemList.Add(sItem);
        }
    }
    protected override void afterSetData(XOperationBase data)
    {
        CoroutineRunner.Instance.StartCoroutine(afterSetData_WaitOneFrame(data));
    }

    System.Collections.IEnumerator afterSetData_WaitOneFrame(XOperationBase data)
    {
        yield return null;

        float descHeight = txtDesc.GetComponent<RectTransform>().sizeDelta.y;
        float newHeight = rectTransform.sizeDelta.y + descHeight;

        missionGrid.GetComponent<RectTransform>().localPosition = new Vector3(missionGrid.GetComponent<RectTransform>().localPosition.x,
                                                -1.0f * newHeight,
                                                missionGrid.GetComponent<RectTransform>().localPosition.z
                                                );

        newHeight += missionGrid.GetComponent<RectTransform>().sizeDelta.y;

        rectTransform.sizeDelta = new Vector2(rectTransform.sizeDelta.x, newHeight);
    }
    #endregion

    public void onClick_SItemGoTo(XOperation_Mission_SItem sItem)
    {
        // With no mission record, the item's own result code is shown instead of navigating.
        if (sItem.missionRecord != null)
            NavigationHelper.navigateByMission(sItem.missionRecord);
        else
            TextAlertSystem.Instance.Show(sItem.resultCode, 1.5f);
    }
    public void onClick_SItemGetReward(XOperation_Mission_SItem sItem)
    {
        XOperationStatus operationStatus = data.getOperationStatus(DataManager.Instance.GetPlayerData.synchronizedNowTime, DataManager.Instance.GetPlayerData);
        if (operationStatus == XOperationStatus.Working)
        {
            List<DorvimexTuple<int, int>> missonArray = new List<DorvimexTuple<int,int>>();
            // Each entry is (mission excel id, operation key), so the server knows which operation
            // the mission belongs to.
            missonArray.Add(new DorvimexTuple<int,int>(sItem.missionExcel.id , data.key));
                
            FinishMissionClientRequest request = new FinishMissionClientRequest(missonArray, onFinishMission_Callback);
            request.doGopSendRequest();
        }
        else
        {
            TextAlertSystem.Instance.Show(GameOPResultCode.XOperationIsNotWorking, 1.5f);
        }


    }
        
    public void highMonthlyCardRewardButtonCallback(XOperation_Mission_SItem sItem)
	{
		XOperationStatus operationStatus = data.getOperationStatus(DataManager.Instance.GetPlayerData.synchronizedNowTime, DataManager.Instance.GetPlayerData);
		if (operationStatus == XOperationStatus.Working)
		{
			XOPBuyPeriodGOP request = new XOPBuyPeriodGOP(GameDefinitions.Instance.HIGH_MONTH_CARD_ID, 0);
			// The mission is finished only when the check returns CannotBuyPeriod; any other
			// result, success included, opens the payment popup instead.
			if (request.check(DataManager.Instance.GetPlayerData) == GameOPResultCode.CannotBuyPeriod)
			{

				List<DorvimexTuple<int, int>> missonArray = new List<DorvimexTuple<int, int>>();
				missonArray.Add(new DorvimexTuple<int, int>(sItem.missionExcel.id, data.key));

				FinishMissionClientRequest mrequest = new FinishMissionClientRequest(missonArray, onFinishMission_Callback);
				mrequest.doGopSendRequest();
			}
			else
			{
				UI_PaymentPopUp.Instance.Show(true);
			}
		}
		else
		{
			TextAlertSystem.Instance.Show(GameOPResultCode.XOperationIsNotWorking, 1.5f);
		}
	}

    public void onFinishMission_Callback(FinishMissionResponse response)
    {
        // The reward popup and the refresh of all items run for every response, since no result
        // code is read here.
        UI_ConfirmOnlyPopUp.Instance.Show(string.Empty, response.rewardList, null);

        foreach (XOperation_Mission_SItem sItem in sItemList)
        {
            sItem.initXOpMission(sItem.missionExcel, data, ITEM_SIZE_FACTOR, onClick_SItemGoTo, onClick_SItemGetReward, highMonthlyCardRewardButtonCallback);
        }
    }

}
