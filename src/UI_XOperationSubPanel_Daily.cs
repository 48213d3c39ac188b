/*
 * Builds the daily sign-in grid for one operation and handles claiming from it. beforeSetData
 * makes one SignInItem per entry in the operation's dailyExtendTable and keys it in sItemTable. It
 * passes each item the player's daily record, taken from dailyRecordTable or from the factory when
 * absent. A click goes through checkingSignInItem, and only today's unclaimed item sends a claim
 * request. A successful response shows the reward popup, renews resources and re-inits every item,
 * while pressing an item that is not claimable shows its tooltip until release.
 */
using Dorvimex.Game.Factory;
using Dorvimex.Game.XOperation;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.Entity;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;

public class UI_XOperationSubPanel_Daily : UI_XOperationSubPanelBase
{
	#region Property
	public GridLayoutGroup dailyGrid;
	/// <summary>
	/// Same keys as dailyExtendTable; refreshAllSItem only re-inits items found here, so it depends
	/// on beforeSetData having run first.
	/// </summary>
	Dictionary<int , SignInItem> sItemTable = new Dictionary<int, SignInItem>();
	#endregion

	#region Override
	protected override void beforeSetData(XOperationBase data)
	{
		// Old items are destroyed before new ones are loaded, so setting data again replaces the
		// grid instead of adding to it.
		MultiUIPanelBase.DestroyAllChildGameObject(dailyGrid.gameObject);

		// This record lookup is repeated in refreshAllSItem and checkingSignInItem: an existing
		// entry under data.key is used, otherwise the factory supplies one.
		XOperation_Daily_Record record = null;
		if (DataManager.Instance.GetPlayerData.dailyRecordTable.ContainsKey(data.key))
		{
			record = DataManager.Instance.GetPlayerData.dailyRecordTable[data.key];
		}
		else
		{
			record = DataFactoryBase.Instance.createXOperationDailyRecord(DataManager.Instance.GetPlayerData , data.key);
		}
		sItemTable = new Dictionary<int, SignInItem>();

		// True only while the operation status is Working at the synchronized server time; it is
		// passed to every item's init.
		bool isLogging = data.getOperationStatus(DataManager.Instance.GetPlayerData.synchronizedNowTime, DataManager.Instance.GetPlayerData) == XOperationStatus.Working;

        foreach (KeyValuePair<int, XOperation_Daily> pair in data.dailyExtendTable)
        {
            GameObject go = UI_PrefabLoader.Load(PrefabName.DailyBonusItem, dailyGrid.gameObject, this.GetType());
            SignInItem siItem = go.GetComponent<SignInItem>();
            siItem.init(data, pair.Value, record , isLogging);
            siItem.setCallback(onClick_SignIn, onDown_Sign, onUp_Sign);
            sItemTable.Add(pair.Key, siItem);
        }
	}
	void refreshAllSItem()
	{
		XOperation_Daily_Record record = null;
		if (DataManager.Instance.GetPlayerData.dailyRecordTable.ContainsKey(data.key))
		{
			record = DataManager.Instance.GetPlayerData.dailyRecordTable[data.key];
		}
		else
		{
			record = DataFactoryBase.Instance.createXOperationDailyRecord(DataManager.Instance.GetPlayerData, data.key);
		}

		foreach (KeyValuePair<int, XOperation_Daily> pair in data.dailyExtendTable)
		{
			if (sItemTable.ContainsKey(pair.Key))
			{
                // Refresh passes true for the logging flag without rechecking status; it is
                // reached only after a successful claim response.
                sItemTable[pair.Key].init(data, pair.Value, record, true);
			}
		}
	}
	protected override void afterSetData(XOperationBase data)
	{
		CoroutineRunner.Instance.StartCoroutine(afterSetData_WaitOneFrame(data));
	}

	System.Collections.IEnumerator afterSetData_WaitOneFrame(XOperationBase data)
	{
		// The sizes below are read one frame after data is set, once the UI layout has had a frame
		// to update them.
		yield return null;

		float descHeight = txtDesc.GetComponent<RectTransform>().sizeDelta.y;
		// Worked example: panel height 200 and description height 80 put the grid top at y = -280;
		// a grid height of 300 then gives a panel height of 280 + 300 + 15 = 595.
		float newHeight = rectTransform.sizeDelta.y + descHeight;

		dailyGrid.GetComponent<RectTransform>().localPosition = new Vector3(dailyGrid.GetComponent<RectTransform>().localPosition.x,
												-1.0f * newHeight,
												dailyGrid.GetComponent<RectTransform>().localPosition.z
												);

		newHeight += dailyGrid.GetComponent<RectTransform>().sizeDelta.y + 15f;

		rectTransform.sizeDelta = new Vector2(rectTransform.sizeDelta.x, newHeight);
	}
	#endregion



	public void checkingSignInItem(SignInItem siItem, out bool shouldCheck, out bool isToday)
	{
		shouldCheck = false;
		isToday = false;

		XOperation_Daily_Record record = null;
		if (DataManager.Instance.GetPlayerData.dailyRecordTable.ContainsKey(data.key))
		{
			record = DataManager.Instance.GetPlayerData.dailyRecordTable[data.key];
		}
		else
		{
			record = DataFactoryBase.Instance.createXOperationDailyRecord(DataManager.Instance.GetPlayerData, data.key);
		}

		XOperation_Daily daily = XOperation_DailyManager.Instance.byOperationTable[data.generator_key][siItem.id];

		// Marks a day as already claimed. With currentDays 3 and today signed, days up to 4
		// qualify (3 + 1 >= dayCount). With today unsigned, only days up to 3 qualify (3 + 1 >
		// dayCount).
		shouldCheck = (record.isTodaySignIn && record.currentDays + 1 >= daily.dayCount) ||
						(!record.isTodaySignIn && record.currentDays + 1 > daily.dayCount);
		// Only the next day (currentDays + 1) counts as today, and only while today is not yet
		// signed; with currentDays 3 that is day 4.
		isToday = daily.dayCount == record.currentDays + 1 && !record.isTodaySignIn;
	}
	public void onClick_SignIn(SignInItem siItem)
	{
		XOperationStatus operationStatus = data.getOperationStatus(DataManager.Instance.GetPlayerData.synchronizedNowTime, DataManager.Instance.GetPlayerData);

		bool shouldCheck = false;
		bool isToday = false;
		checkingSignInItem(siItem, out shouldCheck, out isToday);


		// A non-working operation shows an alert regardless of which item was clicked.
		if (operationStatus != XOperationStatus.Working)
		{
			TextAlertSystem.Instance.Show(GameOPResultCode.XOperationIsNotWorking, 1.5f);
			return;
		}

		// Claimed items ignore the click, and future days fall through without sending anything.
		if (shouldCheck) return;
		if (isToday)
		{
            XOpAquireDailyClientRequest request = new XOpAquireDailyClientRequest(data.key, siItem.id, onAquireDailyResponse);
            request.doGopSendRequest();
        }
	}
	public void onAquireDailyResponse(XOpAquireDailyResponse response)
	{
		if (response.resultCode.IsGeneralSuccsess())
		{
			XOperation_Daily daily = XOperation_DailyManager.Instance.byOperationTable[data.generator_key][response.aqurieDays];
            // The VIP item stays an empty (0, 0, 0) entity unless doubleVIPLevel is positive and
            // the player's VIP level reaches it. In that case it repeats normalItem for the popup.
            ItemDBEntity vipItem = new ItemDBEntity(0, 0, 0);
            if (daily.doubleVIPLevel > 0 && DataManager.Instance.GetPlayerData.playerDBEntity.VIPLevelData.level >= daily.doubleVIPLevel)
            {
                vipItem = daily.normalItem;
            }
            DailyBonusExcelEntity excelData = new DailyBonusExcelEntity { dayCount = response.aqurieDays, normalItem = daily.normalItem , requestVIPLevel = daily.doubleVIPLevel , vipItem = vipItem };

            UI_DailyConfirmOnlyPopUpPanel.Instance.Show(excelData);

            UI_MainUIManager.Instance.RenewResourcesPanelAction();

			refreshAllSItem();

		}
		else
		{
			TextAlertSystem.Instance.Show(response.resultCode , 1.5f);
		}
	}



	public void onDown_Sign(SignInItem siItem)
	{
        XOperationStatus operationStatus = data.getOperationStatus(DataManager.Instance.GetPlayerData.synchronizedNowTime, DataManager.Instance.GetPlayerData);
        bool shouldCheck = false;
        bool isToday = false;
        checkingSignInItem(siItem, out shouldCheck, out isToday);

        // The tooltip appears when the operation is not working, or when the item is neither
        // claimed nor today, i.e. a future day. Claimed and today's items show no tooltip while
        // the operation runs.
        if (operationStatus != XOperationStatus.Working || (!shouldCheck && !isToday))
        {
            ItemDBEntity item = siItem.itemObj.item;
            RectTransform parentTransform = siItem.GetComponent<RectTransform>();

            NewToolTipContent_Item content = NewToolTip.instance.getContent<NewToolTipContent_Item>();
            content.item = item;
            NewToolTip.instance.Show(parentTransform, content, new List<ToolTipSide>() { ToolTipSide.Right, ToolTipSide.Top, ToolTipSide.CenterOfRect, ToolTipSide.CenterOfScreen });
        }
	}

	public void onUp_Sign(SignInItem siItem)
	{
		NewToolTip.instance.closeAll();
	}

}
