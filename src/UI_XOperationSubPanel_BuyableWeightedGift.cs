/*
 * Shows a weighted gift whose id is parsed from the operation's leftPic and matched against the
 * player's weightedGiftList. afterSetData rebuilds the item grid with multiplied quantities and
 * fills the buy counter and button look. It also sets the diamond price, the purchases-to-bonus
 * text, the discount label and the timer. The buy button sends a BuyWeightedGift request; on
 * success the panel is rebuilt and the gained items are shown. Closing that popup opens a second
 * one with the new records kept in m_response. Pressing an item shows its tooltip and releasing
 * closes it.
 */
using System.Collections.Generic;
using Dorvimex.Game.XOperation;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.Entity;
using UnityEngine;
using UnityEngine.UI;

using Dorvimex.Core.DataStructures;
using Dorvimex.Game.Photon.Operations;

public class UI_XOperationSubPanel_BuyableWeightedGift : UI_XOperationSubPanelBase
{
    /// <summary>
    /// Scale applied to every created item icon; 1 keeps the prefab size.
    /// </summary>
    const float ITEM_SIZE_FACTOR = 1f;
    public Dorvimex.Game.XOperation.XOperation_Gift gift;
    public Dorvimex.Game.Entity.GiftExcelEntity giftExcel;
    public ItemObject itemPrice;
    public GameObject areaPersonal;
    public Text txtPersonalTime;
    public GameObject areaServer;
    public Text txtServerTime;
    public Button btnBuy;

    public GridLayoutGroup gridGainItems;
    public MilkGiftTimer giftTimer;

    /// <summary>
    /// The player's record for the shown gift, or null when none matches the id.
    /// </summary>
    private WeightedGiftDBEntity weightedGiftData;

    public Text giftDescText;
    public Text giftBonusText;
    public GameObject giftDiscountObj;
    public Text giftDiscountText;

    /// <summary>
    /// The last successful purchase reply, kept so showGetPuzzle can read it after the confirm
    /// popup closes.
    /// </summary>
    BuyWeightedGiftResponse m_response;

    protected override void afterSetData(XOperationBase data)
    {
        // Other operation types leave the panel untouched.
        if (data.opeationType != XOpeartionType.WeightedGift)
            return;

        this.areaServer.gameObject.SetActive(false);
        this.areaPersonal.gameObject.SetActive(false);

        MultiUIPanelBase.DestroyAllChildGameObject(this.gridGainItems.gameObject);
        timer.gameObject.SetActive(false);

        // int.Parse throws FormatException if leftPic is not an integer string.
        this.weightedGiftData = DataManager.Instance.GetPlayerData.weightedGiftList.Find(w => w.weightedGiftId == int.Parse(data.leftPic));

        // With no matching record both areas stay hidden and the grid stays empty.
        if (this.weightedGiftData == null) return;

        foreach (var itemListGroup in weightedGiftData.showItemList)
        {
            foreach (var itemRef in itemListGroup.Value)
            {
                GameObject itemObjectGO = UI_PrefabLoader.Load(typeof(ItemObject).ToString(), this.gridGainItems.gameObject, this.GetType());

                ItemObject itemObj = itemObjectGO.GetComponent<ItemObject>();

                itemObj.transform.localScale = Vector3.one * ITEM_SIZE_FACTOR;

                // The shown quantity is the base quantity times the group and gift multipliers,
                // e.g. 5 × 2 × 3 = 30.
                ItemDBEntity item = new ItemDBEntity(itemRef.itemId,
                    itemRef.quantity * itemListGroup.Key.quantityMultiply * weightedGiftData.excelData.quantityMultiply,
                    0);
                itemObj.setItem(item);
                itemObj.setDisplayParameter(true, true, true, true);
                itemObj.setCallback(null, this.onDown_Item, this.onUp_Item);
            }
        }

        WeightedGiftItemExcelEntity targetItemRef = weightedGiftData.targetItem;
        ItemDBEntity targetItem = new ItemDBEntity(targetItemRef.itemId, targetItemRef.quantity, 0);

        ItemExcelEntity itemExcel = targetItem.excelData;

        DorvimexTuple<Sprite, Sprite, Sprite, string> itemDescText = new DorvimexTuple<Sprite, Sprite, Sprite, string>();

        itemDescText.item4 = weightedGiftData.excelData.getName;

        // For a hero soul gem the attribute's baseValue is used as the hero id, giving rarity and
        // element icons plus the rank-1 portrait; any other item uses its own picture.
        if (itemExcel != null && itemExcel.itemAttributes != null
            && itemExcel.itemAttributes.ContainsKey(AttributeType.ItemHeroSoulGem))
        {
            int heroID = itemExcel.itemAttributes[AttributeType.ItemHeroSoulGem].baseValue;

            HeroExcelEntity heroExcel = HeroExcelManager.Instance.GetDataByID(heroID);

            if (heroExcel != null)
            {
                itemDescText.item2 = ImageLoader.LoadHeroRarityIcon(heroExcel.heroRarity, true);
                itemDescText.item3 = ImageLoader.LoadHeroAttributeIcon(heroExcel.elementType);
            }

            HeroRankExcelEntity heroRank = HeroRankExcelManager.Instance.getHeroRankEntity(heroID, 1);
            if (heroRank != null)
            {
                itemDescText.item1 = ImageLoader.LoadPlayerIcon(heroRank.heroPic);
            }
        }
        else
        {
            itemDescText.item1 = ImageLoader.LoadItemPic(itemExcel.itemPic);
        }

        int viewAmount = weightedGiftData.alreadyBuyAmount;
        this.txtPersonalTime.text = string.Format("{0}/{1}", viewAmount, weightedGiftData.excelData.buyLimit.ToString());

        this.areaPersonal.gameObject.SetActive(true);

        // Only the button's material changes: normal while below the buy limit, greyscale once it
        // is reached, e.g. 3 of 3 bought shows grey.
        if (weightedGiftData.alreadyBuyAmount < weightedGiftData.excelData.buyLimit)
        {
            UI_Utility.ChangeImageMaterial(this.btnBuy.image, MaterialName.GreyScaleMat_Normal);
        }
        else
        {
            UI_Utility.ChangeImageMaterial(this.btnBuy.image, MaterialName.GreyScaleMat_GreyScale);
        }


        this.itemPrice.gameObject.SetActive(true);
        this.itemPrice.setItem(new ItemDBEntity(GameDefinitions.Instance.ITEM_DIAMOND_ID, weightedGiftData.excelData.price, 0));

        this.imgMain.gameObject.SetActive(false);

        this.giftDescText.text = this.weightedGiftData.excelData.desc;
        if (weightedGiftData.excelData.bonusCount <= 0)
        {
            this.giftBonusText.gameObject.SetActive(false);
        }
        else
        {
            // Purchases remaining until the bonus, rounded up: bonusCount 10, bonusCounter 3 and
            // count 3 give ceil(7/3) = 3 and the formatted text; a result of exactly 1 uses the
            // current-bonus text instead.
            int bonusTime = Mathf.CeilToInt((float)(weightedGiftData.excelData.bonusCount - weightedGiftData.bonusCounter) / (float)weightedGiftData.excelData.count);
            if (bonusTime == 1)
            {
                this.giftBonusText.text = PanelContentExcelManager.GetContentText("WeightedGiftCurrentBonusText");
            }
            else
            {
                this.giftBonusText.text = string.Format(PanelContentExcelManager.GetContentText("WeightedGiftBonusText"), bonusTime);
            }
        }

        // Only a non-empty discount string shows the discount label.
        if (weightedGiftData.excelData.showDiscount != string.Empty)
        {
            this.giftDiscountText.text = weightedGiftData.excelData.showDiscount;
            this.giftDiscountObj.SetActive(true);
        }
        else
        {
            this.giftDiscountObj.SetActive(false);
        }

        this.giftTimer.SetData(this.weightedGiftData);

    }

    public void onClick_BuyGift()
    {
        if (data.opeationType == XOpeartionType.WeightedGift)
        {
            // Sends the same parsed id; afterCheckWeightedGift handles the reply.
            BuyWeightedGift_ClientRequest request = new BuyWeightedGift_ClientRequest(
                int.Parse(data.leftPic),
                afterCheckWeightedGift);
            request.doGopSendRequest();
        }
    }

    /// <summary>
    /// Shows the pressed item's tooltip, trying the listed sides in order.
    /// </summary>
    public void onDown_Item(ItemObject itemObj)
    {
        ItemDBEntity item = itemObj.item;

        RectTransform itemObjRectTransform = itemObj.GetComponent<RectTransform>();

        NewToolTipContent_Item contentItem = NewToolTip.instance.getContent<NewToolTipContent_Item>();

        contentItem.item = item;

        NewToolTip.instance.Show(
           itemObjRectTransform,
           contentItem,
            new List<ToolTipSide>()
                            {
                                ToolTipSide.Top,
                                ToolTipSide.CenterOfRect,
                                ToolTipSide.CenterOfScreen
                            });
    }

    public void onUp_Item(ItemObject itemObj)
    {
        NewToolTip.instance.closeAll();

    }

    void afterCheckWeightedGift(BuyWeightedGiftResponse response)
    {
        // Failures show nothing here. On success the reply is stored before the rebuild and popup,
        // so showGetPuzzle can use it when the popup closes.
        if (response.result.IsGeneralSuccsess())
        {
            this.m_response = response;

            UI_MainUIManager.Instance.RenewResourcesPanelAction();
            this.afterSetData(this.data);
            UI_ConfirmOnlyPopUp.Instance.Show(string.Empty, response.gainItemList, null, showGetPuzzle);
        }
    }
    void showGetPuzzle()
    {
        UI_ConfirmOnlyPopUp.Instance.Show(m_response.newWeightedGiftRecords);
    }
    public override bool isScrollVertical()
    {
        return false;
    }
}
