/*
 * Runs a time-limited special gacha tied to an XOperation. It shows the draw count, bonus chance
 * and countdown, sends the buy request, applies the result to the local player data and plays a
 * win or lose animation. Show stores the operation in mData and calls RefreshData.
 * OnGachaButtonClick sends the request, and onRecieveResponse keeps the response in a field for
 * the animation end handlers, which destroy the animation, refresh the counts and open the win or
 * lose pop-up. Update counts down to the operation's next close and disables the button once time
 * runs out.
 */
using UnityEngine;
using Dorvimex.Game.XOperation;
using UnityEngine.UI;
using Dorvimex.Game.Entity;
using Dorvimex.Core.Data;
using Dorvimex.Game.Photon.Operations;
using System;
using Dorvimex.Game.Utilities;

public class UI_SpecialGachaPanelPopUp : MultiUIPopUpPanel, IBlackGroundOnClick {

    public Text titleText;
    public Text countText;
    public Text rateText;
    public Text buttonText;
    public Button gachaButton;
    public UI_XOperationSubPanel_Gacha gachaPanel;
    public Text timerText;
    public ItemObject costItem;

    private static UI_SpecialGachaPanelPopUp m_instance;
    /// <summary>
    /// Operation being shown; only its first gacha extension is used, and null means there is
    /// nothing to show or draw.
    /// </summary>
    private XOperationBase mData;
    /// <summary>
    /// Animation object created for each successful draw and destroyed by the end handlers.
    /// </summary>
    private GameObject aniObj;
    public static UI_SpecialGachaPanelPopUp Instance {
        get {
            if (m_instance == null) {
                m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_SpecialGachaPanelPopUp>();
            }
            return m_instance;
        }
    }

    void OnDestroy() {
        m_instance = null;
    }

    /// <summary>
    /// UI Show with Data
    /// </summary>
    /// <param name="data">XOperation instance.</param>
    public void Show(XOperationBase data) {
        // Stored before Show(true) and RefreshData so that both read the new operation.
        mData=data;
        Show(true);
        RefreshData();
    }

    private void RefreshData() {
        if (mData != null) {
            // Uses the first gacha extension only; the price, name and limits come from its table
            // entry.
            GachaExcelEntity gach = DataWithIDManager<GachaExcelEntity, string>.Instance.GetDataByID(mData.gachaExtendList[0].gachaName);
            costItem.setItem(gach.gachaPrice);
            titleText.text = gach.getName;
            GachaTimeDBEntity gachaData = null;
            // Player progress is stored per gacha id and then per operation ID. When either key is
            // missing, the count starts at 0 and the bonus is treated as not yet won.
            if (DataManager.Instance.GetPlayerData.gachaDictionary.ContainsKey(gach.id) && DataManager.Instance.GetPlayerData.gachaDictionary[gach.id].ContainsKey(mData.ID))
                gachaData = DataManager.Instance.GetPlayerData.gachaDictionary[gach.id][mData.ID];

            int currentCount = 0;
            int MaxCount = gach.maxGachaCount;
            if(gachaData!=null)
                currentCount = gachaData.bonusPoolTime;
            
            countText.text = string.Format("{0}/{1}",currentCount,MaxCount);
            // Example: currentCount 2 reads the rule entry at 3, unless the table's Count is
            // smaller, in which case Count is used.
            rateText.text = gach.ruleTable[Mathf.Min(gach.ruleTable.Count, currentCount + 1)].bonusPoolChance.ToString("F2") + "%";

            //計算次數用完了
            if (currentCount >= MaxCount) {
                countText.color = Color.red;
                buttonText.text = PanelContentExcelManager.GetContentText("ExGachaButton_NoQuota");
                gachaButton.interactable = false;
            }
            else {
                countText.color = Color.white;
                // With draws left, a bonus already won still disables the button and shows the
                // finished label.
                if (gachaData != null && gachaData.alreadyGetOneBonus) {
                    buttonText.text = PanelContentExcelManager.GetContentText("ExGachaButton_Finish");
                    gachaButton.interactable = false;
                }
                else {
                    buttonText.text = PanelContentExcelManager.GetContentText("ExGachaButton_Normal");
                    gachaButton.interactable = true;
                }

            }

            // Passes the operation on to the embedded gacha sub-panel.
            gachaPanel.setData(mData,null);
        }
        else {
            TextAlertSystem.Instance.Show(GameOPResultCode.XOperationIsNotWorking);
        }
    }

    public void BlackBackground_OnClick() {
        Hide(true);
    }

    public void OnGachaButtonClick() {
        if (mData != null) {
            // Sends the first extension's gacha name with the operation key; the response goes to
            // onRecieveResponse.
            BuyGachaClientRequest request = new BuyGachaClientRequest(mData.gachaExtendList[0].gachaName, mData.key, BuyGachaAllowType.NoMatter, null, false, onRecieveResponse);
            request.doGopSendRequest();
        }
    }

    /// <summary>
    /// Last response, kept so the animation end handlers can pass its items, or the whole response,
    /// to the result pop-ups.
    /// </summary>
    BuyGachaResponse response;
    private void onRecieveResponse(BuyGachaResponse response) {
        this.response = response;
        // On success the local player data is updated first, so RefreshData in the end handlers
        // sees the new cost balance and items. On failure only the result alert is shown.
        if (response.result.IsGeneralSuccsess()) {
            //請求扣除消耗品
            DeleteItemGOP itemDeleteAction = new DeleteItemGOP(response.costItem.itemId, response.costItem.quantity, true);
            itemDeleteAction.execute(DataManager.Instance.GetPlayerData);

            foreach (ItemDBEntity  iObject in response.getItems) {
                GainItemGOP itemAction = new GainItemGOP(iObject);
                itemAction.execute(DataManager.Instance.GetPlayerData);
            }

            // Created under this panel. alreadyGetOneBonus in the updated record picks the win or
            // lose animation, and every end-state behaviour on its animator gets the matching end
            // handler.
            aniObj = UI_PrefabLoader.Load(PrefabName.SpecialGacha,gameObject,GetType());
            if (response.updateGachaData.alreadyGetOneBonus) {
                aniObj.SetActive(true);
                aniObj.GetComponent<Animator>().Play("win");
                EndStateBehavior[] ios = aniObj.GetComponent<Animator>().GetBehaviours<EndStateBehavior>();
                foreach (EndStateBehavior es in ios) {
                    es.m_onEnd=new EndStateBehavior.OnEnd(OnGachaAniWinEnd);
                }
            } else {
                aniObj.SetActive(true);
                aniObj.GetComponent<Animator>().Play("lose");
                EndStateBehavior[] ios = aniObj.GetComponent<Animator>().GetBehaviours<EndStateBehavior>();
                foreach (EndStateBehavior es in ios) {
                    es.m_onEnd = new EndStateBehavior.OnEnd(OnGachaAniLoseEnd);
                }
            }
        } else {
            TextAlertSystem.Instance.Show(response.result);
        }
    }

    /// <summary>
    /// Refreshes before opening the win pop-up, so the panel behind it already shows the new count
    /// and finished state.
    /// </summary>
    private void OnGachaAniWinEnd() {
        if (aniObj != null)
            Destroy(aniObj);
        RefreshData();
        UI_SpecialGachaWin_PopUp.Instance.Show(response.getItems);
    }

    private void OnGachaAniLoseEnd() {
        if (aniObj != null)
            Destroy(aniObj);
        RefreshData();
        // The lose pop-up reads the updated record in the response for its chance and retry state.
        UI_SpecialGachaLose_PopUp.Instance.Show(response);
    }

    /// <summary>
    /// Runs every frame, so after the close time it overrides any button state that RefreshData
    /// sets.
    /// </summary>
    void Update() {
        if (mData != null) {
            DateTime nowTime = DataManager.Instance.GetPlayerData.synchronizedNowTime;
            // Time left until the next close event from the operation's working-time judger,
            // measured from the synchronized server time.
            TimeSpan countTime = mData.workingTimeJudger.getNextCloseEvent(nowTime).item1.Subtract(nowTime);

            if (countTime.TotalSeconds > 0) {
                timerText.text = countTime.Hours.ToString("00") + ":" + countTime.Minutes.ToString("00") + ":" + countTime.Seconds.ToString("00");
            } else {
                timerText.text = PanelContentExcelManager.GetContentText("ExGachaTime_Over");
                buttonText.text = PanelContentExcelManager.GetContentText("ExGachaTime_Over");
                gachaButton.interactable = false;
            }
        }
    }
}
