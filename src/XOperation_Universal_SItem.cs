/*
 * Shows one tier of a cumulative-deposit activity. setData writes a condition line holding the
 * entity's Condition and the given progress text. It rebuilds the reward icons at reduced scale,
 * then shows only the state object matching the situation. setCallback stores the three state
 * handlers, and only the completed handler receives the entity. Tapping a reward opens the item
 * description popup.
 */
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.XOperation;
using System;
using UnityEngine;
using UnityEngine.UI;

public class XOperation_Universal_SItem : MonoBehaviour
{
    public MissionExcelEntity missionExcel;
    public XOperationBase xOperationBase;
    public GameOPResultCode resultCode;

    public Action<XOperation_Universal_SItem> goToButtonCallback;
    public Action<XOperation_Universal_SItem> getRewardButtonCallback;
    public Action<XOperation_Universal_SItem> getHighMonthlyCardRewardButtonCallback;

    public Button btnGOTO;

    private Action m_OnUncompletedClick;
    private Action<PaymentActivityTotalPaidEntity> m_OnCompletedClick;
    private Action m_OnDoneClick;

    public Text ConditionText;
    public Text ProgressText;
    public GameObject GainItems;

    public GameObject Uncompleted;
    public GameObject Completed;
    public GameObject Done;

    private PaymentActivityTotalPaidEntity m_paymentActivityEntity;

    /// <summary>
    /// Reward icons here are drawn at 0.6 of their size.
    /// </summary>
    private float itemScaleSize = 0.6f;

    public void setData(PaymentActivityTotalPaidEntity paymentActivityEntity, ActivitySituation.Situation activitySituation, string progressContent)
    {
        m_paymentActivityEntity = paymentActivityEntity;

        ConditionText.text = "累積儲值 " + paymentActivityEntity.Condition + " 鑽石";
        ProgressText.text = progressContent;
        if (GainItems != null)
        {
            // Old icons are removed first, so repeated setData calls do not stack.
            MultiUIPanelBase.DestroyAllChildGameObject(GainItems);
            foreach (ItemDBEntity itemEntity in paymentActivityEntity.GainItems)
            {
                GameObject itemObj = UI_PrefabLoader.Load(typeof(ItemObject).ToString(), GainItems, this.GetType());
                ItemObject script_ItemObj = itemObj.GetComponent<ItemObject>();
                script_ItemObj.transform.localScale = Vector3.one * itemScaleSize;
                script_ItemObj.setItem(itemEntity);
                script_ItemObj.setDisplayParameter(true, true, true, true);
                script_ItemObj.setCallback(OnClickItem, null, null);
            }
        }

        // All three states are hidden first; a situation outside these cases leaves them all
        // hidden.
        hideAllSituationGameObejct();
        switch (activitySituation)
        {
            case ActivitySituation.Situation.Uncompleted:
                Uncompleted.SetActive(true);
                break;
            case ActivitySituation.Situation.Completed:
                Completed.SetActive(true);
                break;
            case ActivitySituation.Situation.Done:
                Done.SetActive(true);
                break;
        }
    }

    public void setCallback(Action uncompletedClick, Action<PaymentActivityTotalPaidEntity> completedClick, Action doneClick)
    {
        m_OnUncompletedClick = uncompletedClick;
        m_OnCompletedClick = completedClick;
        m_OnDoneClick = doneClick;
    }

    private void hideAllSituationGameObejct()
    {
        Uncompleted.SetActive(false);
        Completed.SetActive(false);
        Done.SetActive(false);
    }

    public void OnClickItem(ItemObject itemObj)
    {
        // This shows the item description popup for the tapped reward.
        UI_ItemDescriptionPopUp.Instance.Show(itemObj.item);
    }
    public void OnUncompletedClick()
    {
        if (m_OnUncompletedClick != null)
        {
            m_OnUncompletedClick();
        }
    }

    public void OnCompletedClick()
    {
        if (m_OnCompletedClick != null)
        {
            // This passes the entity stored by the most recent setData.
            m_OnCompletedClick(this.m_paymentActivityEntity);
        }
    }

    public void OnDoneClick()
    {
        if (m_OnDoneClick != null)
        {
            m_OnDoneClick();
        }
    }
}
