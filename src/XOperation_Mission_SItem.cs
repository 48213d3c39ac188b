/*
 * Sets up one mission row of an operation on top of MissionSItemBase. initXOpMission localizes the
 * texts, stores the entries and callbacks, and finds the player's record for this operation and
 * mission, or builds a fresh one. It then shows the go button by progress type, passes the record
 * to the base init, and calls showItems. showItems reads the base's missionRecord and itemGrid, so
 * it must run after init. It sizes and places the normal and high-monthly-card reward frames and
 * loads one icon per reward, with tooltips.
 */
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.XOperation;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class XOperation_Mission_SItem : MissionSItemBase
{
    public MissionExcelEntity missionExcel;
    public XOperationBase xOperationBase;
    public GameOPResultCode resultCode;

    public Action<XOperation_Mission_SItem> goToButtonCallback;
    public Action<XOperation_Mission_SItem> getRewardButtonCallback;
    public Action<XOperation_Mission_SItem> getHighMonthlyCardRewardButtonCallback;

    public Button btnGOTO;

    //achie的成就獎勵
    public GameObject completeBonusArea;
    public GameObject completeBonusDoneArea;

    //achie的高累月卡獎勵
    public GameObject highMonthBonusArea;
    public GameObject highMonthBonusDoneArea;

    /// <summary>
    /// initXOpMission overwrites this, and it scales every reward icon.
    /// </summary>
    float itemScaleSize = 1.0f;
    public void initXOpMission(MissionExcelEntity missionExcel, XOperationBase xOperationBase, float itemScaleSize, Action<XOperation_Mission_SItem> goToButtonCallback, Action<XOperation_Mission_SItem> getRewardButtonCallback, Action<XOperation_Mission_SItem> getHighMonthlyCardRewardButtonCallback = null)
    {
        LocalizationText.replaceAllTextUnderGameObject(gameObject);
        this.itemScaleSize = itemScaleSize;
        this.missionExcel = missionExcel;
        this.xOperationBase = xOperationBase;
        this.goToButtonCallback = goToButtonCallback;
        this.getRewardButtonCallback = getRewardButtonCallback;
        this.getHighMonthlyCardRewardButtonCallback = getHighMonthlyCardRewardButtonCallback;

        MissionRecordDBEntity record = null;
        // The record table is keyed first by operation key and then by mission id, so both keys
        // are checked before indexing.
        if (DataManager.Instance.GetPlayerData.missionController.recordTable.ContainsKey(xOperationBase.key)
            && DataManager.Instance.GetPlayerData.missionController.recordTable[xOperationBase.key].ContainsKey(missionExcel.id))
        {
            record = DataManager.Instance.GetPlayerData.missionController.recordTable[xOperationBase.key][missionExcel.id];
        }
        else
        {
            // A mission with no stored record gets a blank record that carries only its ids.
            record = new MissionRecordDBEntity();
            record.missionId = missionExcel.id;
            record.xopId = xOperationBase.key;
        }


        if(btnGOTO != null && record != null)
        {
            // The go button appears only when the record's progress type is ProgressWithGoButton.
            DailyAndAchievement_SItem.ProgressPanelType type = NavigationHelper.getMissionProgressType(record);
            if (type == DailyAndAchievement_SItem.ProgressPanelType.ProgressWithGoButton)
            {
                btnGOTO.gameObject.SetActive(true);
            }
            else
            {
                btnGOTO.gameObject.SetActive(false);
            }
        }
        else if (btnGOTO != null)
        {
            btnGOTO.gameObject.SetActive(false);
        }

        // init must come first, because showItems reads the state it sets up.
        init(record);
        showItems();

    }



    void showItems()
    {
        if (itemGrid != null)
        {
            /* 產生道具icon */
            MultiUIPanelBase.DestroyAllChildGameObject(itemGrid.gameObject);
            // Normal rewards come first, then high-monthly-card rewards, all in the same grid.
            List<ItemDBEntity> normalItems = new List<ItemDBEntity>();
            normalItems.AddRange(missionRecord.excelData.bonusItemList);
            normalItems.AddRange(missionRecord.excelData.getHighMonthlyCardBonusItemList);
            int normalItemCount = missionRecord.excelData.bonusItemList.Count;
            int highMonthlyItemCount = missionRecord.excelData.getHighMonthlyCardBonusItemList.Count;

            // 刷新領取區域的背景大小
            if (completeBonusArea != null)
            {
                // 刷新背景區域大小
                Vector3 rewardAreaPosition = this.completeBonusArea.transform.localPosition;
                Vector2 rewardAreaSize = completeBonusArea.GetComponent<RectTransform>().sizeDelta;

                RectTransform rt = this.completeBonusArea.GetComponent<RectTransform>();
                // (item icon的大小+邊界) * item數量
                Vector2 iconTotalPixelSize = new Vector2((65) * normalItemCount, rewardAreaSize.y);
                completeBonusDoneArea.GetComponent<RectTransform>().sizeDelta = iconTotalPixelSize;
                rt.sizeDelta = iconTotalPixelSize;

                // Both high-monthly areas start where the normal area ends. For example, an area
                // at x 10 with 3 items puts them at x 205.
                highMonthBonusArea.transform.localPosition = highMonthBonusDoneArea.transform.localPosition = new Vector3(rewardAreaPosition.x + (65) * normalItemCount, rewardAreaPosition.y, rewardAreaPosition.z);
                RectTransform rt2 = highMonthBonusArea.GetComponent<RectTransform>();
                iconTotalPixelSize = new Vector2((65) * highMonthlyItemCount, rewardAreaSize.y);
                highMonthBonusDoneArea.GetComponent<RectTransform>().sizeDelta = iconTotalPixelSize;
                rt2.sizeDelta = iconTotalPixelSize;

                // 是否顯示領取後的框框
                completeBonusDoneArea.SetActive(missionRecord.isFinished);
                highMonthBonusDoneArea.SetActive(missionRecord.isHighMonthlyCardFinished);
            }

            foreach (ItemDBEntity itemEntity in normalItems)
            {
                GameObject itemObj = UI_PrefabLoader.Load(typeof(ItemObject).ToString(), itemGrid.gameObject, this.GetType());
                ItemObject script_ItemObj = itemObj.GetComponent<ItemObject>();
                // All icons use the same scale passed to initXOpMission.
                script_ItemObj.transform.localScale = Vector3.one * itemScaleSize;
                script_ItemObj.setItem(itemEntity);
                script_ItemObj.setDisplayParameter(true, true, true, true);
                // Pressing an icon opens its tooltip, and releasing closes it.
                script_ItemObj.setCallback(null, DropItem_OnPointerDown, DropItem_OnPointerUp);
            }
        }
    }


    public void onClick_X_GoToButton()
    {
        if (goToButtonCallback != null)
            goToButtonCallback(this);
    }

    public void onClick_X_GetRewardButton()
    {
        if (getRewardButtonCallback != null)
        {
            getRewardButtonCallback(this);
        }
    }

    public void onClickGetHighMonthlyCardReward()
    {
        if (getHighMonthlyCardRewardButtonCallback != null)
        {
            getHighMonthlyCardRewardButtonCallback(this);
        }
    }

    public void DropItem_OnPointerDown(ItemObject itemObj)
    {
        RectTransform rt = itemObj.GetComponent<RectTransform>();

        NewToolTipContent_Item content = NewToolTip.instance.getContent<NewToolTipContent_Item>();
        content.item = itemObj.item;

        // Unlike the exchange row, this list of placement options has no Left side.
        NewToolTip.instance.Show(rt, content, new List<ToolTipSide>{
                        ToolTipSide.Top , ToolTipSide.Right,   
                        ToolTipSide.CenterOfRect , 
                        ToolTipSide.CenterOfScreen 
                    });
    }

    public void DropItem_OnPointerUp(ItemObject itemObj)
    {
        NewToolTip.instance.closeAll();
    }

}
