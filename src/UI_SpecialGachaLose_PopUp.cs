/*
 * Shows the outcome of a special gacha draw that did not hit the bonus: the next bonus chance, the
 * draw price, the items received and a retry button. Show fills the texts from the response,
 * rebuilds the item grid and opens the panel. Retrying is handed to the gacha panel's own draw
 * handler.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Entity;

public class UI_SpecialGachaLose_PopUp : MultiUIPopUpPanel, IBlackGroundOnClick {

    public Text rateText;
    public Text costCount;
    public Image costItemImage;
    public Button retryButton;
    public Text retryButtonText;

    private static UI_SpecialGachaLose_PopUp m_instance;

    public static UI_SpecialGachaLose_PopUp Instance {
        get {
            if (m_instance == null) {
                m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_SpecialGachaLose_PopUp>();
            }
            return m_instance;
        }
    }
    public GridLayoutGroup itemGrid;
    List<ItemDBEntity> itemList;
    public void Show(BuyGachaResponse response) {
        // The chance comes from the rule entry at bonusPoolTime + 1, capped at the rule table's
        // Count, and is formatted to two decimals; for example, a chance of 12.5 reads 12.50%.
        rateText.text = response.updateGachaData.excelEntity.ruleTable[Mathf.Min(response.updateGachaData.excelEntity.ruleTable.Count, response.updateGachaData.bonusPoolTime + 1)].bonusPoolChance.ToString("F2") + "%";
        costCount.text = response.updateGachaData.excelEntity.gachaPrice.quantity.ToString();
        costItemImage.sprite = ImageLoader.LoadItemPic(response.updateGachaData.excelEntity.gachaPrice.excelData.itemPic);

        int currentCount = response.updateGachaData.bonusPoolTime;
        int MaxCount = response.updateGachaData.excelEntity.maxGachaCount;

        //不是100%抽到的，次數用完了
        if (currentCount >= MaxCount) {
            retryButtonText.text = PanelContentExcelManager.GetContentText("ExGachaButton_NoQuota");
            retryButton.interactable = false;
        }
        else {
            retryButtonText.text = PanelContentExcelManager.GetContentText("ExGachaButton_Retry");
            retryButton.interactable = true;
        }
        itemList = response.getItems;
        UpdateData();
        Show(true);
    }

    /// <summary>
    /// Sends a new draw through the gacha panel, whose animation callbacks open this pop-up or the
    /// win pop-up again, then hides this pop-up.
    /// </summary>
    public void OnRetryClick() {
        UI_SpecialGachaPanelPopUp.Instance.OnGachaButtonClick();
        Hide(false);
    }

    private void Awake() {
        m_instance = this;
    }

    void OnDestroy() {
        m_instance = null;
    }

    protected override void OnShow() {
        base.OnShow();
    }

    public void BlackBackground_OnClick() {
        Hide(true);
    }
    /// <summary>
    /// Destroys the grid's existing children before adding one display object per received item, so
    /// repeated shows do not pile up entries.
    /// </summary>
    void UpdateData() {
        DestroyAllChildGameObject(itemGrid.gameObject);
        if(itemList!=null)
        foreach (ItemDBEntity item in itemList) {
            GameObject g = UI_PrefabLoader.Load(PrefabName.ItemObject, itemGrid.gameObject, GetType());
            ItemObject itemObj = g.GetComponent<ItemObject>();
            itemObj.setDisplayParameter(true, true, true, true);
            itemObj.setItem(item);
        }
    }
}
