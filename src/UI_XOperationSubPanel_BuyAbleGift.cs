/*
 * Shows a gift operation in one of three modes, chosen by the operation type: a regular buyable
 * gift, a milk gift or a weighted gift. afterSetData builds the reward grid, price, purchase
 * counters, icon area and buy-button material for the chosen mode, reading player data from
 * DataManager. onClick_BuyGift sends the request that matches the mode. Each response handler then
 * starts a payment, shows the gained items, or shows an error and rebuilds the panel. Reward items
 * show a tooltip while pressed and close it on release.
 */
using System.Collections.Generic;

using Dorvimex.Core.Data;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using Dorvimex.SevenSouls.Utilities.Localization;

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.XOperation;
using Dorvimex.Core.DataStructures;
using System.Linq;
public class UI_XOperationSubPanel_BuyAbleGift : UI_XOperationSubPanelBase
{
    /// <summary>
    /// Scale applied to every reward item in the grid, so each one shows at 65% of its prefab size.
    /// </summary>
    private const float ITEM_SIZE_FACTOR = .65f;
	/// <summary>
	/// Set from the first entry of the operation's gift table in afterSetData; refreshData and the
	/// buy request read its key.
	/// </summary>
	public Dorvimex.Game.XOperation.XOperation_Gift gift;
    public Dorvimex.Game.Entity.GiftExcelEntity giftExcel;

    public ItemObject itemPrice;
    public GameObject areaPersonal;
    public Text txtPersonalTime;
    public GameObject areaServer;
    public Text txtServerTime;
    public Button btnBuy;
    public GridLayoutGroup gridGainItems;

    //===	Milk gift field	start ===
    PaymentExcelEntity milkGiftPayment;
    /// <summary>
    /// Player's weighted gift whose ID matches leftPic as an integer; it is null when none matches,
    /// and the rest of that mode is then skipped.
    /// </summary>
    WeightedGiftDBEntity weightedGiftData;

    public GameObject areaMilkGift;
    public Image imgItemIcon;
    public Image imgElement;
    public Image imgRarity;
    public MilkGiftTimer milkTimer;

    /// <summary>
    /// Package record and its items for the current milk gift. Both parts start as null, and a buy
    /// click needs both of them plus a payment entry.
    /// </summary>
    KeyValuePair<MilkGiftPackageRecord, List<MilkGiftItemRecord>> milkGiftData = new KeyValuePair<MilkGiftPackageRecord, List<MilkGiftItemRecord>>();
    protected override void afterSetData(Dorvimex.Game.XOperation.XOperationBase data)
    {
        // The regular gift path; the base setData has already filled the texts, the main image and
        // the timer.
        if (data.opeationType == XOpeartionType.BuyableGift)
        {
            PlayerData playData = DataManager.Instance.GetPlayerData;

            gift = null;
            // Only the first entry of giftExtendTable is used. An empty table, an unknown gift ID
            // or a gift with no gain items returns here, leaving the rest of the panel unchanged.
            if (data.giftExtendTable.Count > 0)
            {
                gift = data.giftExtendTable.First().Value;
            }
            if (gift != null)
            {
                giftExcel = GiftExcelManager.Instance.GetDataByID(gift.giftId);
                if (giftExcel == null || giftExcel.gainItemList.Count == 0)
                {
                    return;
                }
            }
            else
            {
                return;
            }
            // Item-paid gifts show their item price. Other gifts show the cash amount from their
            // payment entry under the cash display item, and keep the previous price if no entry
            // is found.
            if (giftExcel.priceType == GiftPaymentType.ItemPaid)
            {
                itemPrice.setItem(giftExcel.itemPrice);
            }
            else
            {
                PaymentExcelEntity paymentEntity = DataWithIDManager<PaymentExcelEntity, string>.Instance.GetDataByID(giftExcel.cashPaymentId);
                if (paymentEntity != null)
                {
                    itemPrice.setItem(new ItemDBEntity(GameDefinitions.Instance.ITEM_CASH_DISPLAY_ID, paymentEntity.cashPaid));
                }
            }

            // Old reward objects are destroyed first, so calling this again after a purchase does
            // not stack items.
            MultiUIPanelBase.DestroyAllChildGameObject(gridGainItems.gameObject);
            foreach (ItemDBEntity item in giftExcel.gainItemList)
            {
                GameObject itemObj = UI_PrefabLoader.Load(typeof(ItemObject).ToString(), gridGainItems.gameObject, this.GetType());
                ItemObject itemobject = itemObj.GetComponent<ItemObject>();

                itemobject.transform.localScale = Vector3.one * ITEM_SIZE_FACTOR;
                itemobject.setItem(item);
                itemobject.setDisplayParameter();
                // Press and release open and close the item tooltip; the first callback slot is
                // left empty.
                itemobject.setCallback(null, onDown_Item, onUp_Item);
            }

            // Regular gifts use the main image and the standard timer, and hide the milk area and
            // its timer.
            imgMain.gameObject.SetActive(true);
            areaMilkGift.SetActive(false);

            // Fills the server and personal counters and picks the buy-button material.
            this.refreshData();

            timer.gameObject.SetActive(true);
            milkTimer.gameObject.SetActive(false);
        }
        else if (data.opeationType == XOpeartionType.MilkGift)
        {
            // Milk gifts hide both counters and swap to the milk timer; the personal counter comes
            // back below only when package data is found.
            areaServer.gameObject.SetActive(false);
            areaPersonal.gameObject.SetActive(false);

            MultiUIPanelBase.DestroyAllChildGameObject(gridGainItems.gameObject);
            timer.gameObject.SetActive(false);
            milkTimer.gameObject.SetActive(true);
            // The milk timer is driven by the player's personal milk record, not by the operation
            // entry.
            milkTimer.SetData(DataManager.Instance.GetPlayerData.milkGiftPersonalRecord);

            // leftPicPath is used as the payment ID, both for the package lookup here and for the
            // payment entry below.
            milkGiftData = DataManager.Instance.GetPlayerData.getMilkGiftDataByPaymentId(data.leftPicPath);
            if (milkGiftData.Key != null && milkGiftData.Value != null)
            {
                MilkGiftItemRecord mainItem = null;
                foreach (MilkGiftItemRecord item in milkGiftData.Value)
                {
                    GameObject itemObj = UI_PrefabLoader.Load(typeof(ItemObject).ToString(), gridGainItems.gameObject, this.GetType());
                    ItemObject itemobject = itemObj.GetComponent<ItemObject>();

                    itemobject.transform.localScale = Vector3.one * ITEM_SIZE_FACTOR;

                    ItemDBEntity itemD = new ItemDBEntity(item.itemId, item.quantity);
                    itemobject.setItem(itemD);
                    itemobject.setDisplayParameter();
                    itemobject.setCallback(null, onDown_Item, onUp_Item);

                    // If several items are marked as main, the last one in the list is used for
                    // the icon area.
                    if (item.isMain)
                    {
                        mainItem = item;
                    }
                }

                // Milk packages have a fixed limit of one, and the count is capped, so 3 earlier
                // buys show "1/1".
                int alreadyBuyCount = Mathf.Min(milkGiftData.Key.alreadyBuyCount, 1);
                txtPersonalTime.text = alreadyBuyCount + "/" + 1;
                areaPersonal.gameObject.SetActive(true);

                // The button stays in the normal material until the package has been bought once,
                // then turns greyscale.
                if (milkGiftData.Key.alreadyBuyCount < 1)
                {
                    UI_Utility.ChangeImageMaterial(this.btnBuy.image, MaterialName.GreyScaleMat_Normal);
                }
                else
                {
                    UI_Utility.ChangeImageMaterial(this.btnBuy.image, MaterialName.GreyScaleMat_GreyScale);
                }

                // Without a payment entry the price is hidden, and onClick_BuyGift sends nothing
                // for this package.
                milkGiftPayment = DataWithIDManager<PaymentExcelEntity, string>.Instance.GetDataByID(data.leftPicPath);
                if (milkGiftPayment != null)
                {
                    this.itemPrice.gameObject.SetActive(true);
                    itemPrice.setItem(new ItemDBEntity(GameDefinitions.Instance.ITEM_CASH_DISPLAY_ID, milkGiftPayment.cashPaid));
                }
                else
                {
                    this.itemPrice.gameObject.SetActive(false);
                }

                // The milk and weighted modes replace the main image with the icon, rarity and
                // element area.
                imgMain.gameObject.SetActive(false);
                areaMilkGift.SetActive(true);

                if (mainItem != null)
                {
                    // The tuple's first three slots are the icon, rarity and element sprites;
                    // rarity and element are hidden when their slot is null.
                    DorvimexTuple<Sprite, Sprite, Sprite, string> res = XDataHelper.getMilkItemSprite(mainItem);
                    imgItemIcon.sprite = res.item1;
                    if (res.item2 != null)
                    {
                        imgRarity.gameObject.SetActive(true);
                        imgRarity.sprite = res.item2;
                    }
                    else
                    {
                        imgRarity.gameObject.SetActive(false);
                    }

                    if (res.item3 != null)
                    {
                        imgElement.gameObject.SetActive(true);
                        imgElement.sprite = res.item3;
                    }
                    else
                    {
                        imgElement.gameObject.SetActive(false);
                    }
                    // Only the second slot of the returned pair is shown as the description,
                    // replacing the localized one set by setData.
                    var desc = XDataHelper.getMilkItemContinue(mainItem);
                    this.txtDesc.text = desc.item2;
                }
            }
        }
        else if (data.opeationType == XOpeartionType.WeightedGift)
        {
            // Weighted gifts hide both counters and both timers; the personal counter comes back
            // below when the gift is found.
            areaServer.gameObject.SetActive(false);
            areaPersonal.gameObject.SetActive(false);
            MultiUIPanelBase.DestroyAllChildGameObject(gridGainItems.gameObject);

            timer.gameObject.SetActive(false);
            milkTimer.gameObject.SetActive(false);

            weightedGiftData = DataManager.Instance.GetPlayerData.weightedGiftList.Find((WeightedGiftDBEntity w) =>
            {
                return w.weightedGiftId == int.Parse(data.leftPic);
            });
            if (weightedGiftData != null)
            {
                foreach (var items in weightedGiftData.showItemList)
                {
                    foreach (var item in items.Value)
                    {
                        GameObject itemObj = UI_PrefabLoader.Load(typeof(ItemObject).ToString(), gridGainItems.gameObject, this.GetType());
                        ItemObject itemobject = itemObj.GetComponent<ItemObject>();

                        itemobject.transform.localScale = Vector3.one * ITEM_SIZE_FACTOR;

                        // Shown quantity is the base amount times its group's multiplier times the
                        // gift's multiplier. For example, 2 × 3 × 2 gives 12.
                        ItemDBEntity itemD = new ItemDBEntity(item.itemId, item.quantity * items.Key.quantityMultiply * weightedGiftData.excelData.quantityMultiply);
                        itemobject.setItem(itemD);
                        itemobject.setDisplayParameter();
                        itemobject.setCallback(null, onDown_Item, onUp_Item);
                    }
                }

                var targetItem = weightedGiftData.targetItem;
                var targetItemD = new ItemDBEntity(targetItem.itemId, targetItem.quantity);
                var targetItemE = targetItemD.excelData;
                var spReturn = new DorvimexTuple<Sprite, Sprite, Sprite, string>();
                spReturn.item4 = weightedGiftData.excelData.getName;
                // When the target item carries the hero soul gem attribute, the icon comes from
                // the hero's rank-1 picture, with rarity and element taken from the hero entry.
                // Other items show their own picture and no rarity or element.
                if (targetItemE != null && targetItemE.itemAttributes != null && targetItemE.itemAttributes.ContainsKey(AttributeType.ItemHeroSoulGem))
                {
                    // The attribute's base value is read as the hero ID.
                    int heroid = targetItemE.itemAttributes[AttributeType.ItemHeroSoulGem].baseValue;
                    HeroExcelEntity heroExcel = HeroExcelManager.Instance.GetDataByID(heroid);

                    if (heroExcel != null)
                    {
                        spReturn.item2 = ImageLoader.LoadHeroRarityIcon(heroExcel.heroRarity);
                        spReturn.item3 = ImageLoader.LoadHeroAttributeIcon(heroExcel.elementType);
                    }

                    HeroRankExcelEntity rankExcel = HeroRankExcelManager.Instance.getHeroRankEntity(heroid, 1);
                    if (rankExcel != null)
                    {
                        spReturn.item1 = ImageLoader.LoadPlayerIcon(rankExcel.heroPic);
                    }
                }
                else
                {
                    spReturn.item1 = ImageLoader.LoadItemPic(targetItemE.itemPic);
                }
                

                this.imgItemIcon.sprite = spReturn.item1;
                if (spReturn.item2 != null)
                {
                    imgRarity.gameObject.SetActive(true);
                    imgRarity.sprite = spReturn.item2;
                }
                else
                {
                    imgRarity.gameObject.SetActive(false);
                }

                if (spReturn.item3 != null)
                {
                    imgElement.gameObject.SetActive(true);
                    imgElement.sprite = spReturn.item3;
                }
                else
                {
                    imgElement.gameObject.SetActive(false);
                }


                // This count is not capped: 2 buys with a limit of 3 show "2/3" and keep the
                // button normal, and it turns greyscale once the count reaches the limit.
                var alreadyBuyCount = weightedGiftData.alreadyBuyAmount;
                txtPersonalTime.text = alreadyBuyCount + "/" + weightedGiftData.excelData.buyLimit;
                areaPersonal.gameObject.SetActive(true);
                if (weightedGiftData.alreadyBuyAmount < weightedGiftData.excelData.buyLimit)
                {
                    UI_Utility.ChangeImageMaterial(this.btnBuy.image, MaterialName.GreyScaleMat_Normal);
                }
                else
                {
                    UI_Utility.ChangeImageMaterial(this.btnBuy.image, MaterialName.GreyScaleMat_GreyScale);
                }

                this.itemPrice.gameObject.SetActive(true);
                // Weighted gifts are priced in diamonds, using the gift's own price field.
                itemPrice.setItem(new ItemDBEntity(GameDefinitions.Instance.ITEM_DIAMOND_ID, weightedGiftData.excelData.price));


                imgMain.gameObject.SetActive(false);
                areaMilkGift.SetActive(true);
                // The gift's own description replaces the localized one set by setData.
                this.txtDesc.text = weightedGiftData.excelData.desc;
            }
        }
    }

    public void refreshData()
    {
        // Runs the buy operation's check against the server gift record table and the player data.
        // Its records feed the two counters, and its result code only picks the button material.
        XOpBuyGiftGOP opGOP = new XOpBuyGiftGOP(this.data.key, this.gift.key, DataManager.Instance.serverGiftRecordTable, true);
        GameOPResultCode code = opGOP.check(DataManager.Instance.GetPlayerData);

        // Each counter is shown only when its limit is positive and a record exists. The count is
        // capped at the limit, so 12 buys with a limit of 10 show "10/10".
        if (giftExcel.serverBuyableTime > 0 && opGOP.serverRecord != null)
        {
            areaServer.gameObject.SetActive(true);
            int alreadyBuyCount = Mathf.Min(opGOP.serverRecord.count, giftExcel.serverBuyableTime);
            txtServerTime.text = alreadyBuyCount + "/" + giftExcel.serverBuyableTime;
        }
        else
        {
            areaServer.gameObject.SetActive(false);
        }

        if (giftExcel.personalBuyableTime > 0 && opGOP.personRecord != null)
        {
            areaPersonal.gameObject.SetActive(true);
            int alreadyBuyCount = Mathf.Min(opGOP.personRecord.count, giftExcel.personalBuyableTime);
            txtPersonalTime.text = alreadyBuyCount + "/" + giftExcel.personalBuyableTime;
        }
        else
        {
            areaPersonal.gameObject.SetActive(false);
        }

        // A failed check greys the button out but does not disable it; clicks still reach
        // onClick_BuyGift.
        if (code.IsGeneralSuccsess())
        {
            UI_Utility.ChangeImageMaterial(this.btnBuy.image, MaterialName.GreyScaleMat_Normal);
        }
        else
        {
            UI_Utility.ChangeImageMaterial(this.btnBuy.image, MaterialName.GreyScaleMat_GreyScale);
        }
    }

    public void onClick_BuyGift()
    {
        if (data.opeationType == XOpeartionType.BuyableGift)
        {
            // The check request comes first, and afterCheckGift does the actual buy or payment.
            // refreshData is called right after the request is sent.
            XOpCheckGift_ClientRequest req = new XOpCheckGift_ClientRequest(this.data.key, this.gift.key, afterCheckGift);
            req.doGopSendRequest();
            refreshData();
        }
        else if (data.opeationType == XOpeartionType.MilkGift)
        {
            bool shouldSend = false;
            // Nothing is sent unless the package data and its payment entry were both found in
            // afterSetData.
            if (milkGiftData.Key != null && milkGiftData.Value != null && milkGiftPayment != null)
            {
                shouldSend = true;
            }

            if (shouldSend)
            {
                CheckMilkGiftBuyable_ClientRequest request = new CheckMilkGiftBuyable_ClientRequest(milkGiftData.Key.paymentid, milkGiftData.Key.sequenceCounter, afterCheckMilkGift);
                request.doGopSendRequest();
            }
        }
        else if (data.opeationType == XOpeartionType.WeightedGift)
        {
            // Weighted gifts are bought in one request, with no separate check step.
            BuyWeightedGift_ClientRequest request = new BuyWeightedGift_ClientRequest(int.Parse(data.leftPic), this.afterCheckWeightedGift);
            request.doGopSendRequest();
        }
    }

    void afterCheckGift(XOpCheckGiftResponse response)
    {
        if (response.resultCode.IsGeneralSuccsess())
        {
            // The gift is looked up again from the key in the response, not from the stored gift
            // field.
            XOperation_Gift gift = XOperation_GiftManager.Instance.GetDataByID(response.giftKey);
            GiftExcelEntity giftExcel = GiftExcelManager.Instance.GetDataByID(gift.giftId);
            if (giftExcel.priceType == GiftPaymentType.ItemPaid)
            {
                // Item-paid gifts are bought here with a second request. Cash gifts hand their
                // payment entry to the main UI manager instead.
                XOpBuyGift_ClientRequest buyReq = new XOpBuyGift_ClientRequest(giftExcel.id, delegate(XOpBuyGiftResponse res)
                {
                    if (res.resultCode.IsGeneralSuccsess())
                    {
                        UI_ConfirmOnlyPopUp.Instance.Show("", res.gainItems);
                    }
                    else
                    {
                        TextAlertSystem.Instance.Show(res.resultCode);
                    }
                    // Resources and the whole gift area are rebuilt whether the buy succeeded or
                    // failed.
                    UI_MainUIManager.Instance.RenewResourcesPanelAction();
                    this.afterSetData(this.data);
                });
                buyReq.doGopSendRequest();
            }
            else
            {
                PaymentExcelEntity paymentEntity = DataWithIDManager<PaymentExcelEntity, string>.Instance.GetDataByID(giftExcel.cashPaymentId);
                if (paymentEntity != null)
                {
                    UI_MainUIManager.Instance.handlePayment(paymentEntity);
                }
            }
        }
        else
        {
            TextAlertSystem.Instance.Show(response.resultCode);
        }
    }

    void afterCheckMilkGift(CheckMilkGiftBuyableResponse response)
    {
        if (response.resultCode.IsGeneralSuccsess())
        {
            // A passing check starts the payment for the payment ID returned by the server.
            PaymentExcelEntity paymentEntity = DataWithIDManager<PaymentExcelEntity, string>.Instance.GetDataByID(response.paymentId);
            if (paymentEntity != null)
            {
                UI_MainUIManager.Instance.handlePayment(paymentEntity);
            }
        }
        else
        {
            TextAlertSystem.Instance.Show(response.resultCode);
            // On failure, the returned payment ID is written to the generator's strName and
            // setData runs again, rebuilding the whole panel, localized texts included.
            this.data.xOperationGenerator.strName = response.paymentId;
            this.setData(this.data, this.navigationCallback);
        }
    }

    void afterCheckWeightedGift(BuyWeightedGiftResponse response)
    {
        // Only a successful purchase refreshes resources, rebuilds the gift area and shows the
        // gained items; other results change nothing here.
        if (response.result.IsGeneralSuccsess())
        {
            UI_MainUIManager.Instance.RenewResourcesPanelAction();
            this.afterSetData(this.data);
            UI_ConfirmOnlyPopUp.Instance.Show("", response.gainItemList);
        }
    }

    public void onDown_Item(ItemObject itemObj)
    {
        ItemDBEntity item = itemObj.item;
        RectTransform itemObjRect = itemObj.GetComponent<RectTransform>();

        // Reuses the tooltip's item content object and points it at the pressed item before
        // showing it.
        NewToolTipContent_Item newToolTipContentItem = NewToolTip.instance.getContent<NewToolTipContent_Item>();
        newToolTipContentItem.item = item;

        // The tooltip is anchored to the item's rect, with the side preferences given in order:
        // top, centre of the rect, centre of the screen.
        NewToolTip.instance.Show(itemObjRect, newToolTipContentItem, new List<ToolTipSide>() { ToolTipSide.Top, ToolTipSide.CenterOfRect , ToolTipSide.CenterOfScreen });
    }

    public void onUp_Item(ItemObject itemObj)
    {
        // Closes every open tooltip, not only the one opened by this item.
        NewToolTip.instance.closeAll();
    }
}
