/*
 * Popup that lists the items of the VIP table entry with ID 1 and leads to the payment popup. Show
 * displays the panel and then rebuilds the item grid. Clicking an item opens the item description
 * popup for it. The payment button closes this popup before it opens the payment popup.
 */
using Dorvimex.Game.Entity;

public class UI_PushInfoPopUp : MultiUIPopUpPanel, IBlackGroundOnClick {

    private static UI_PushInfoPopUp m_instance;
    public static UI_PushInfoPopUp Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_PushInfoPopUp>();
            }
            return m_instance;
        }
    }

    public UnityEngine.GameObject itemGrid;
    public override void Initialize()
    {
        base.Initialize();
    }

    public void Show()
    {
        base.Show(true);
        setData();
    }

    public override void RenewData()
    {
        base.RenewData();
    }

    void setData(){
        VIPExcelEntity chargeProductExcel = VIPExcelManager.Instance.GetDataByID(1);
        // The grid is emptied first so that repeated Show calls do not stack duplicate item
        // objects.
        DestroyAllChildGameObject (itemGrid);
        foreach (ItemDBEntity item in chargeProductExcel.itemList) {
            ItemObject itemObj = UI_PrefabLoader.Load (PrefabName.ItemObject, itemGrid, GetType()).GetComponent<ItemObject>();
            itemObj.setItem (item);
            itemObj.setDisplayParameter (true, true, true, true);
            itemObj.setCallback (clickItemObject, null, null);
        }
    }

    public void OnPaymentButtonClick()
    {
        Hide (true);
        UI_PaymentPopUp.Instance.Show (true);
    }

    void clickItemObject(ItemObject itemObj){
        UI_ItemDescriptionPopUp.Instance.Show (itemObj.item);
    }

    public void BlackBackground_OnClick()
    {
        Hide(true);
    }
}
