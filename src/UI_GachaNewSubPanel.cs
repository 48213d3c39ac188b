/*
 * Drives one gacha (summon) offer panel in Unity, which runs in one of two modes: a regular offer
 * set by setData with a single-pull entry, an optional multi-pull entry and an event id, or an
 * exception-exchange offer set by setData with a server response. Each setData runs
 * updatePriceData, updateBaseData and updateDynamicData in that order, and Update keeps calling
 * updateDynamicData every frame once init has run, so free quotas, counters and countdowns stay
 * current. Purchases go from the click handlers through a confirm or multi-buy popup to a client
 * request, whose callback logs analytics, deducts the cost locally and opens a result popup. The
 * result popup's buy-again action reuses the rebuyData or exRebuyDbData field stored by the last
 * purchase. The isButtonsEnable flag gates page changes and buy clicks.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Dorvimex.Core.Data;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;

[RequireComponent(typeof(Animator))]
public class UI_GachaNewSubPanel : MonoBehaviour
{
    /// <summary>
    /// Cached by init; show and the page-transition methods use it, so they need init to have run
    /// first.
    /// </summary>
    Animator selfAnimator;

    /// <summary>
    /// Tracks which page the animator was last sent to. It is set when the trigger fires, not when
    /// the animation finishes.
    /// </summary>
    GachaSubPanelPage m_currentPage;
    public GachaSubPanelPage currentPage
    {
        get
        {
            return m_currentPage;
        }
    }


    public RectTransform page1;

    public Text txtP1Tilte;

    public GameObject countDownArea;
    public Text freeAreaText;


    public Text bonusCount;
    public GameObject[] bonusCountBar;

    public Text txtTimeUpperText;
    public Text txtTimeLowerText;

    public ItemObject itemP1OneTimeCost;
    public Text txtP1OneFree;
    public Text txtP1OneValue;
    public GameObject reminderP1One;

    public Image imageBG;
    public Transform chestArea;
    /// <summary>
    /// The chest prefab instance currently parented under chestArea. updateBaseData destroys it
    /// before a new one is loaded.
    /// </summary>
    GameObject chestObject;

    public GameObject gachaCountArea;
    public Text gachaCountText;

    public GameObject newHeroObj;

    public List<Image> heroImageList = new List<Image>();
    public Material blingMat;
    public Material raibowMat;

    /// <summary>
    /// Guards the one-time setup in init and gates updateDynamicData. updateDynamicData sets it
    /// back to false when an exchange offer expires, so the next init call repeats the full setup.
    /// </summary>
    bool isInit = false;

    Button[] buttonList;
    /// <summary>
    /// Once false, Page1ToPage2, Page2ToPage1, OnClick_BuyOne and OnClick_BuyEx do nothing until
    /// enableAllButtons runs again.
    /// </summary>
    bool isButtonsEnable = false;

    /// <summary>
    /// Regular-mode entries: one is the single pull, many is the optional multi pull, and rebuyData
    /// is the entry the buy-again action repeats.
    /// </summary>
    GachaExcelEntity one;
    GachaExcelEntity many;
    GachaExcelEntity rebuyData;
    /// <summary>
    /// Set by updatePriceData. It is true only when the player can currently afford the alternative
    /// price of one. The price getters and buyGacha read it, so updatePriceData has to run before
    /// either is used.
    /// </summary>
    public bool isPayAlternative = false;

    /// <summary>
    /// Exchange-mode data. exDbData drives the display. exRebuyDbData is set only after a
    /// successful exchange purchase, and buyAgainCallback uses it to repeat that purchase.
    /// </summary>
    ExceptionExchangeDBEntity exDbData = null;
    ExceptionExchangeDBEntity exRebuyDbData = null;


    public ReturnBonusItemFactory returnBonusItemFactory;
    public GameObject nextBonusObj;
    public Text nextBonusCountText;
    public Text nextBonusText;
    /// <summary>
    /// Resolves the single-pull price shown to the player. It uses one's alternative or gacha price
    /// depending on isPayAlternative. Without one it falls back to the exchange price, and with
    /// neither it returns a zero entity (item 0, quantity 0) rather than null.
    /// </summary>
    public Dorvimex.Game.Entity.ItemDBEntity getOneShowPrice {
        get {
            if (one!=null) {
                if (isPayAlternative) {
                    return one.alternativePrice;
                } else {
                    return one.gachaPrice;
                }
            }
            if (exDbData!=null) {
                return exDbData.subData.price;
            }
            return new Dorvimex.Game.Entity.ItemDBEntity(0,0, 0);
        }
    }

    /// <summary>
    /// Same resolution as getOneShowPrice, but for many. When many is null it falls back to the
    /// exchange price, and then to a zero entity. It does not fall back to one's price.
    /// </summary>
    public Dorvimex.Game.Entity.ItemDBEntity getManyShowPrice
    {
        get
        {
            if (many != null)
            {
                if (isPayAlternative)
                {
                    return many.alternativePrice;
                }
                else
                {
                    return many.gachaPrice;
                }
            }
            if (exDbData != null)
            {
                return exDbData.subData.price;
            }
            return new Dorvimex.Game.Entity.ItemDBEntity(0, 0, 0);
        }
    }

    /// <summary>
    /// Event id passed with every gacha-mode check and purchase request, so that counts and times
    /// are read for the right event.
    /// </summary>
    int xopId = 0;

    /// <summary>
    /// Idempotent setup. It localizes every LocalizationText child, including inactive ones, caches
    /// the buttons and the animator, enables input, and passes the player's hero count to the hero
    /// popup.
    /// </summary>
    public void init()
    {
        if (!isInit)
        {
            isInit = true;
            LocalizationText[] childLOText = gameObject.GetComponentsInChildren<LocalizationText>(true);
            foreach (LocalizationText lotext in childLOText)
            {
                if (lotext != null)
                {
                    lotext.replaceText();
                }
            }
            buttonList = gameObject.GetComponentsInChildren<Button>(true);
            selfAnimator = GetComponent<Animator>();
            enableAllButtons();
            UI_GachaHeroPopUpPanel.Instance.setHeroNum(DataManager.Instance.GetPlayerData.heroDictionary.Count);
        }
    }

    /// <summary>
    /// Calls init before the trigger, because selfAnimator is null until init has run. After this
    /// the panel is on Page1 again.
    /// </summary>
    public void show()
    {
        init();
        selfAnimator.SetTrigger("Show");
        m_currentPage = GachaSubPanelPage.Page1;
    }

    /// <summary>
    /// Regular-mode entry point. The update order matters: updatePriceData sets isPayAlternative,
    /// and the later two methods read prices through getOneShowPrice. exDbData is left as it is.
    /// </summary>
    public void setData(GachaExcelEntity one, GachaExcelEntity many = null, int xopId = 0)
    {
        this.one = one;
        this.many = many;
        this.xopId = xopId;
        updatePriceData();
        updateBaseData();
        updateDynamicData();
    }

    /// <summary>
    /// Exchange-mode entry point. A result of SuccessButExExchangeIsNewData also opens the
    /// time-chest popup and shows the new-content marker. Any other result hides the marker. one is
    /// not cleared here.
    /// </summary>
    public void setData(AquireExceptionExchangeDataResponse response)
    {
        if (response.resultCode == GameOPResultCode.SuccessButExExchangeIsNewData)
        {
            UI_TimeChestPopUp.Instance.Show(response.dbData);
            newHeroObj.SetActive(true);
        }
        else
        {
            newHeroObj.SetActive(false);
        }
        exDbData = response.dbData;
        updatePriceData();
        updateBaseData();
        updateDynamicData();
    }

    /// <summary>
    /// Chooses the payment currency and refreshes the single-pull cost widgets. Both purchase
    /// callbacks and the confirm callback call it again, so a failed or completed buy re-evaluates
    /// affordability.
    /// </summary>
    public void updatePriceData()
    {
        if (one != null)
        {
            //替代物是否足夠
            var deleteItemOperation = new DeleteItemGOP(one.alternativePrice.itemId, one.alternativePrice.quantity, true);
            var deleteItemResponse = deleteItemOperation.checkDeletable(DataManager.Instance.GetPlayerData);
            if (deleteItemResponse.IsGeneralSuccsess())
            {
                isPayAlternative = true;
            }
            else
            {
                isPayAlternative = false;
            }
            // Must come after isPayAlternative is set, because getOneShowPrice reads that flag.
            itemP1OneTimeCost.setItem(getOneShowPrice);
            int playerHave = 0;
            int targetItemID = 0;
            if (isPayAlternative)
            {
                targetItemID = one.alternativePrice.itemId;
            }
            else
            {
                targetItemID = one.gachaPrice.itemId;
            }

            playerHave = DataManager.Instance.GetPlayerData.getItemQuantity(targetItemID);

            // The reminder appears only when paying with the alternative item and the player holds
            // at least one of it.
            reminderP1One.SetActive((isPayAlternative && playerHave >= 1));
        }
        else if (exDbData != null)
        {
            // Exchange offers have no alternative price, so the flag is cleared and the reminder
            // is always shown.
            isPayAlternative = false;
            itemP1OneTimeCost.setItem(exDbData.subData.price);
            txtP1OneValue.text = (exDbData.subData.price.quantity).ToString();
            returnBonusItemFactory.setReturnBonusData(exDbData.subData.price.itemId, exDbData.subData.price.quantity);
            reminderP1One.SetActive(true);
        }
    }

    /// <summary>
    /// Sets the parts of the panel that change only when the offer changes: title, bonus
    /// multiplier, new-content marker, background, chest prefab and, for exchange offers, the
    /// featured item images.
    /// </summary>
    public void updateBaseData()
    {
        if (one != null)
        {

            txtP1Tilte.text = one.getName;

            // Only the ids Gold1 and Diamond1 set a bonus multiplier. For any other id bonusCount
            // keeps its previous text.
            if (one.id == "Gold1")
            {
                bonusCount.text = " X " + GameDefinitions.Instance.GACHA_GOld_BONUS_NUM;
            }
            else if (one.id == "Diamond1")
            {
                bonusCount.text = " X " + GameDefinitions.Instance.GACHA_DIAMOND_BONUS_NUM;
            }

            // Number of unlocked pool items the player last saw, stored per gacha id by
            // onClickInfo. It defaults to 0, so an entry never opened shows the marker whenever
            // its pool has any unlocked item. For example, a stored 12 against 13 unlocked now
            // shows the marker.
            int repertoireStoreContentCount = PlayerPrefs.GetInt(one.id + "_ContentCount", 0);

            if (one.normalGachaPool.getAllUnlockItems(DataManager.Instance.GetPlayerData).Count != repertoireStoreContentCount)
            {
                newHeroObj.SetActive(true);
            }
            else
            {
                newHeroObj.SetActive(false);
            }

            if (imageBG != null)
            {
                imageBG.sprite = ImageLoader.LoadOtherPic(one.backgroundName);
            }

            if (chestArea != null)
            {
                if (chestObject != null)
                {
                    Destroy(chestObject);
                }
                string abName = "UI_AB_GachaChest.unity3d";
                // The chest is loaded only when the patcher's version table lists the bundle.
                // Otherwise chestArea stays empty after the old chest is destroyed.
                if (DorvimexAssetBundlePatcher_New.Instance.newBundleVersion.bundleVersions.ContainsKey(abName))
                {
                    SingleBundleVersion sbv = DorvimexAssetBundlePatcher_New.Instance.newBundleVersion.bundleVersions[abName];
                    // Loading is asynchronous. The chest appears later in onLoadABDone, not when
                    // this method returns.
                    StartCoroutine(DorvimexAssetBundleReader.LoadAssetBundleNew(abName, sbv.version, sbv.crcCode, true, onLoadABDone));
                }
            }
        }

        if (exDbData != null)
        {
            itemP1OneTimeCost.setItem(exDbData.subData.price);
            txtP1OneValue.text = (exDbData.subData.price.quantity).ToString();
            returnBonusItemFactory.setReturnBonusData(exDbData.subData.price.itemId, exDbData.subData.price.quantity);


            // Collects the reward items of rank above 7 in rule order. One item is placed per hero
            // image, and unused images are hidden. For example, 3 images and 2 qualifying items
            // show the first two and hide the third.
            List<ItemExcelEntity> showItemList = new List<ItemExcelEntity>();
            foreach (ExceptionExchangeItemEntry eeie in exDbData.gainItemsRule)
            {
                ItemDBEntity idb = new ItemDBEntity(eeie.itemId, 0, 0);
                if (idb.excelData.itemRank > 7)
                {
                    showItemList.Add(idb.excelData);
                }
            }

            foreach (Image heroImage in heroImageList)
            {
                if (showItemList.Count > 0)
                {
                    heroImage.sprite = ImageLoader.LoadItemPic(showItemList[0].itemPic);
                    heroImage.gameObject.SetActive(true);
                    // Show-material values other than None, Bling and Rainbow leave the image's
                    // previous material in place.
                    if (showItemList[0].showMaterial == ItemShowMaterialType.None)
                    {
                        heroImage.material = null;
                    }
                    else if (showItemList[0].showMaterial == ItemShowMaterialType.Bling)
                    {
                        heroImage.material = blingMat;
                    }
                    else if (showItemList[0].showMaterial == ItemShowMaterialType.Rainbow)
                    {
                        heroImage.material = raibowMat;
                    }
                    showItemList.RemoveAt(0);
                }
                else
                {
                    heroImage.gameObject.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Coroutine callback that instantiates the chest prefab named by one.chestObjectName under
    /// chestArea. It reads one when the load completes, not when the load was requested.
    /// </summary>
    void onLoadABDone(string abName)
    {
        var asset = DorvimexAssetBundleReader.LoadAsset<GameObject>(one.chestObjectName, "Assets/Media/UI/GachaChest/{0}.prefab", abName);

        chestObject = GameObject.Instantiate(asset);
        chestObject.transform.SetParent(chestArea);
        // Position and scale are reset after parenting, so the prefab sits centred at unit scale
        // inside chestArea.
        chestObject.transform.localPosition = Vector3.zero;
        chestObject.transform.localScale = Vector3.one;

        // Only chests that carry an EventGachaChest component get a hero, and only when the entry
        // maps to one.
        if (chestObject.GetComponent<EventGachaChest>() != null && one.mappingHero != null)
        {
            chestObject.GetComponent<EventGachaChest>().SetHero(one.mappingHero);
        }

        // The bundle is unloaded right after the prefab is instantiated.
        DorvimexAssetBundleReader.UnloadAssetBundle(abName);
    }

    /// <summary>
    /// Called every frame from Update. It does nothing until init has run. It re-runs the local
    /// gacha-mode check to decide between the free and paid display, and for exchange offers it
    /// counts down and retires the offer when time runs out.
    /// </summary>
    public void updateDynamicData()
    {
        if (isInit)
        {
            if (one != null)
            {
                // Hidden first, so that only the event-timer branch below turns it back on for
                // regular offers.
                countDownArea.SetActive(false);
                CheckGachaModeGOP countOperation = new CheckGachaModeGOP(one.id, xopId);
                countOperation.execute(DataManager.Instance.GetPlayerData);

                nextBonusObj.SetActive(one.getDescription!=string.Empty);
                nextBonusText.text = one.getDescription;
                
                
                GachaTimeDBEntity getTime = DataManager.Instance.GetPlayerData.getGachaTimeData(one.id, xopId);
                int currentBonusCount = getTime.NextBonusCount;
                // A NextBonusCount of 1 uses the current-bonus text. Larger values are inserted
                // into the next-bonus format, and 0 or less clears the label.
                if (currentBonusCount==1)
                {
                    nextBonusCountText.text = PanelContentExcelManager.GetContentText("GachaCurrentBonusText");
                }
                else if (currentBonusCount>1)
                {
                    nextBonusCountText.text = string.Format(PanelContentExcelManager.GetContentText("GachaNextBonusText"), getTime.NextBonusCount.ToString());
                }
                else
                {
                    nextBonusCountText.text = string.Empty;
                }

                // Both free results get the same display: a free label and the quota as used over
                // allowed, for example "2/5". The quota is written to both freeAreaText and the
                // lower time text.
                if (countOperation.result == GameOPResultCode.GachaModeIsFreeAndFirst 
                 || countOperation.result == GameOPResultCode.GachaModeIsFree)
                {
                    txtP1OneFree.text = PanelContentExcelManager.GetContentText("Gacha_FreePrice");
                    txtP1OneValue.text = string.Empty;

                    txtTimeUpperText.text = PanelContentExcelManager.GetContentText("Gacha_FreeQuota");
                    Text freeQuotaText = txtTimeLowerText;

                    string freeQuotaContent = countOperation.gachaDB.freeQuota.ToString() + "/" + one.freeGachaQuota.ToString();
                    freeAreaText.text = freeQuotaContent;
                    freeQuotaText.text = freeQuotaContent;
                    reminderP1One.SetActive(true);
                    countDownArea.SetActive(false);
                }
                else
                { 
                    txtP1OneFree.text = string.Empty;
                    
                    ItemDBEntity price = getOneShowPrice;
                    string showItemQuantityText = string.Empty;

                    // Diamond prices show only the required amount. Other currencies prefix the
                    // amount owned, in red when short. For example, owning 3 against a price of 5
                    // gives "<color=red>3</color> / 5".
                    if (price.itemId != GameDefinitions.Instance.ITEM_DIAMOND_ID)
                    {
                        int current_price_count = DataManager.Instance.GetPlayerData.getItemQuantity(price.itemId);
                        if (current_price_count < price.quantity)
                        {
                            showItemQuantityText = "<color=red>" + current_price_count + "</color> / ";
                        }
                        else
                        {
                            showItemQuantityText = current_price_count + " / ";
                        }
                    }
                    txtP1OneValue.text = showItemQuantityText + getOneShowPrice.quantity;
                    returnBonusItemFactory.setReturnBonusData(price.itemId,price.quantity);
                    
                    // A maxGachaCount of 0 or less means no purchase counter. Otherwise the count
                    // turns red once the player's pull count reaches the limit.
                    if (one.maxGachaCount>0)
                    {
                        int playerCount = DataManager.Instance.GetPlayerData.getGachaTimeData(one.id, xopId).gachaCount;
                        if (playerCount >= one.maxGachaCount)
                        {
                            gachaCountText.text = "<color=red>" +playerCount+"</color>/"+one.maxGachaCount;
                        }
                        else
                        {
                            gachaCountText.text = playerCount + "/" + one.maxGachaCount;
                        }
                        
                        gachaCountArea.SetActive(true);
                    }
                    else
                    {
                        gachaCountArea.SetActive(false);
                    }

                    // Only event-linked checks return a working-time judge. The countdown is the
                    // time from the synchronized server clock to the next close event.
                    if (countOperation.xopBase !=null)
                    {
                        TimeSpan eventLast = countOperation.xopBase.workingTimeJudger.getNextCloseEvent(DataManager.Instance.GetPlayerData.synchronizedNowTime).item1 - DataManager.Instance.GetPlayerData.synchronizedNowTime;
                        txtTimeLowerText.text = string.Empty;
                        // With a day or more left the text shows days and hours. Below that it
                        // shows hours, minutes and seconds, and the color changes once under one
                        // hour remains.
                        if (eventLast.Days>0)
                        {
                            txtTimeLowerText.color = new Color(0.0f, 1.0f, 0.0f);
                            txtTimeLowerText.text = string.Format(PanelContentExcelManager.GetContentText("MilkGift_Time_DH"), eventLast.Days, eventLast.Hours);
                        }
                        else
                        {
                            string eventEndTime = TimeStringConvertor.TimeSpanToFormat_HH_mm_ss(eventLast);
                            txtTimeLowerText.text = string.Format(PanelContentExcelManager.GetContentText("MilkGift_Time_HMS"), eventEndTime);
                            if (eventLast.Hours < 1)
                            {
                                txtTimeLowerText.color = new Color(1.0f, 0.5f, 0.0f);
                            }
                            else
                            {
                                txtTimeLowerText.color = new Color(0.0f, 1.0f, 0.0f);
                            }
                        }

                        countDownArea.SetActive(true);
                    }
                    else
                    {
                        countDownArea.SetActive(false);
                    }
                }
            }

            if (exDbData!=null)
            {
                countDownArea.SetActive(true);
                // Remaining time equals buyableTime minus the time elapsed since lastCheckTime.
                // For example, a 10-minute window checked 3 minutes ago shows 7:00.
                TimeSpan ts = (exDbData.excelData.buyableTime - (DataManager.Instance.GetPlayerData.synchronizedNowTime - exDbData.lastCheckTime));
                // Once the rounded seconds reach 0 or below, the offer is dropped, the panel hides
                // itself and isInit is cleared. Later Update calls then skip all work until init
                // runs again.
                if (Mathf.RoundToInt((float)ts.TotalSeconds)<=0)
                {
                    exDbData = null;
                    gameObject.SetActive(false);
                    isInit = false;
                }
                else
                {
                    txtTimeLowerText.text = ts.Minutes.ToString("0") + ":" + ts.Seconds.ToString("00");
                    // An allowBuyCounts of -1 or less hides the counter. Otherwise already-bought
                    // over allowed is shown, in red when the limit is reached.
                    if (exDbData.excelData.allowBuyCounts > -1)
                    {
                        int playerCount = exDbData.alreadyBuyCount;
                        if (playerCount >= exDbData.excelData.allowBuyCounts)
                        {
                            gachaCountText.text = "<color=red>" + playerCount + "</color>/" + exDbData.excelData.allowBuyCounts;
                        }
                        else
                        {
                            gachaCountText.text = playerCount + "/" + exDbData.excelData.allowBuyCounts;
                        }

                        gachaCountArea.SetActive(true);
                    }
                    else
                    {
                        gachaCountArea.SetActive(false);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Only flips the gate flag. The cached buttons themselves are not made non-interactable.
    /// </summary>
    public void disableAllButtons()
    {
        isButtonsEnable = false;
    }

    public void enableAllButtons()
    {
        isButtonsEnable = true;
    }


    /// <summary>
    /// Fires the animator trigger and records Page2. Input stays gated until enableAllButtons is
    /// called.
    /// </summary>
    public void Page1ToPage2()
    {
        if (isButtonsEnable)
        {
           disableAllButtons();
            selfAnimator.SetTrigger("P1ToP2");
            m_currentPage = GachaSubPanelPage.Page2;
        }
    }

    public void Page2ToPage1()
    {
        if (isButtonsEnable)
        {
            disableAllButtons();
            selfAnimator.SetTrigger("P2ToP1");
            m_currentPage = GachaSubPanelPage.Page1;
        }
    }


    /// <summary>
    /// Dereferences one.id, so it needs a regular offer to have been set. A single-pull confirm is
    /// used while the player has fewer than 3 heroes, when the pull is free, or when there is no
    /// multi-pull entry. Otherwise the multi-buy popup takes over.
    /// </summary>
    public void OnClick_BuyOne()
    {
        if (isButtonsEnable)
        {
            CheckGachaModeGOP countOperation = new CheckGachaModeGOP(one.id, xopId);
            countOperation.execute(DataManager.Instance.GetPlayerData);

            if (DataManager.Instance.GetPlayerData.heroDictionary.Count<3
                || countOperation.result == GameOPResultCode.GachaModeIsFreeAndFirst
                || countOperation.result == GameOPResultCode.GachaModeIsFree
                || many==null)
            {
                // The same currency choice as getOneShowPrice. It uses isPayAlternative from the
                // last updatePriceData call.
                ItemDBEntity price;
                if (isPayAlternative)
                {
                    price = one.alternativePrice;
                }
                else
                {
                    price = one.gachaPrice;
                }

                string showContent = PanelContentExcelManager.GetContentText("BuyConfirmContent");
                string costItemName = DataWithIDManager<ItemExcelEntity, int>.Instance.GetDataByID(price.itemId).getName;
                // The confirm text receives the cost as "name" + "x" + quantity and the offer's
                // name as its two format arguments.
                showContent = string.Format(showContent, costItemName + "x" + price.quantity,one.getName);
                UI_YesOrNoPopUp.Instance.Show(UI_YesOrNoPopUp.ShowType.DirectYesOrNo, confirmBuy, cancelBuy, showContent, string.Empty);
            }
            else
            {
                UI_MutipleBuyChestPopUp.Instance.Show(this, one, many, isPayAlternative);
            }
        }
    }

    /// <summary>
    /// Hides the confirm popup before sending, then always buys the single-pull entry.
    /// </summary>
    void confirmBuy()
    {
        UI_YesOrNoPopUp.Instance.Hide(true);
        buyGacha(one);
    }

    void cancelBuy()
    {
        UI_YesOrNoPopUp.Instance.Hide(true);
    }

    public void OnClick_BuyEx()
    {
        if (isButtonsEnable)
        {
            buyExGacha();
        }
    }

    /// <summary>
    /// The exchange is identified only by the merchant id stored on the player data. The result
    /// arrives in BuyExceptionExchangeClientRequestCallBack.
    /// </summary>
    void buyExGacha()
    {
        BuyExceptionExchangeClientRequest buyAction = new BuyExceptionExchangeClientRequest(DataManager.Instance.GetPlayerData.GetExMerchantID(), BuyExceptionExchangeClientRequestCallBack);
        buyAction.doGopSendRequest();
    }

    /// <summary>
    /// On success, logs analytics, stores the response's exchange data for display and buy-again,
    /// then opens the result popup. Any failure only shows an alert. The resource panel is
    /// refreshed in both cases.
    /// </summary>
    void BuyExceptionExchangeClientRequestCallBack(BuyExceptionExchangeResponse response)
    {
        if (response.resultCode.IsGeneralSuccsess())
        {
            #region GA
            Dictionary<DimensionName, string> dimentsionDic = DataManager.Instance.GetDimensionDic();
            dimentsionDic.Add(DimensionName.Path, PathName.ExchangeItem.ToString());
            dimentsionDic.Add(DimensionName.OperationName, BuyExceptionExchangeOperation.OperationName);
            // The outflow copy is taken before InFlowOutFlow is added to the base dictionary. That
            // keeps the base free of that key, so the later Add of the inflow value cannot hit a
            // duplicate key.
            Dictionary<DimensionName, string> deleteDic = new Dictionary<DimensionName, string>(dimentsionDic);
            deleteDic.Add(DimensionName.InFlowOutFlow, ItemFlowType.OutFlow.ToString());
            List<ItemDBEntity> deleteList = new List<ItemDBEntity>();
            deleteList.Add(response.deleteItem);

            Dictionary<MetricName, string> outMetricDic = Utility.GetMetricDicByItemList(deleteList);
            GoogleAnalyticsV4.instance.LogEvent("Gacha", "Delete", "Gacha_Time", response.deleteItem.quantity, deleteDic, outMetricDic);

            dimentsionDic.Add(DimensionName.InFlowOutFlow, ItemFlowType.InFlow.ToString());
            // Only full heroes and soul gems are logged as gains. A hero's metric is the summon
            // price for its starting star, and a soul gem's metric is its quantity.
            foreach (var item in response.gainItems)
            {
                if (item.excelData.itemType == ItemType.FullHero)
                {
                    Dictionary<DimensionName, string> gainDic = new Dictionary<DimensionName, string>(dimentsionDic);
                    int heroID = item.excelData.itemAttributes[AttributeType.ItemHero].baseValue;
                    gainDic.Add(DimensionName.Hero, heroID.ToString());
                    Dictionary<MetricName, string> gainMetricDic = new Dictionary<MetricName, string>();
                    var heroEnity = HeroExcelManager.Instance.GetDataByID(heroID);
                    var priceEntity = HeroStarPriceExcelManager.Instance.GetDataByID(heroEnity.startingStar);
                    gainMetricDic.Add(MetricName.HeroCost, priceEntity.summonPrice.ToString());
                    GoogleAnalyticsV4.instance.LogEvent("Gacha", "Gain", "Gacha_Time", response.deleteItem.quantity, gainDic, gainMetricDic);
                }
                else if (item.excelData.itemType == ItemType.HeroSoulGem)
                {
                    Dictionary<DimensionName, string> gainDic = new Dictionary<DimensionName, string>(dimentsionDic);
                    int heroID = item.excelData.itemAttributes[AttributeType.ItemHeroSoulGem].baseValue;
                    gainDic.Add(DimensionName.Hero, heroID.ToString());
                    Dictionary<MetricName, string> gainMetricDic = new Dictionary<MetricName, string>();
                    gainMetricDic.Add(MetricName.HeroCost, item.quantity.ToString());
                    GoogleAnalyticsV4.instance.LogEvent("Gacha", "Gain", "Gacha_Time", response.deleteItem.quantity, gainDic, gainMetricDic);
                }
            }
            #endregion

            // Setting exRebuyDbData here is what lets buyAgainCallback repeat the exchange
            // purchase.
            exRebuyDbData = response.dbData;
            exDbData = response.dbData;

            UI_NewGachaResultPopUpPanel.ShowOneButtonName showOneButtonName = UI_NewGachaResultPopUpPanel.ShowOneButtonName.BuyOnceButton;

            // The price shown for buying again comes from getOneShowPrice, which here resolves to
            // the exchange price unless one is also set.
            UI_NewGachaResultPopUpPanel.Instance.Show("Gacha_Start_effect_03", exRebuyDbData, response.gainItems, showOneButtonName, getOneShowPrice,buyAgainCallback,buyConfirmCallback);

        }
        else
        {
            TextAlertSystem.Instance.Show(response.resultCode, 1.5f);
        }
        UI_MainUIManager.Instance.RenewResourcesPanelAction();
    }


    /// <summary>
    /// Sends a purchase for the given entry. A null entry is ignored. rebuyData is stored before
    /// sending, because both callbacks read it for analytics.
    /// </summary>
    public void buyGacha(GachaExcelEntity gacha,bool skipAnimation = false)
    {
        if (gacha != null)
        {
            rebuyData = gacha;
            // Run locally so that its allowType, for example a free pull, can be sent with the
            // request.
            CheckGachaModeGOP countOperation = new CheckGachaModeGOP(gacha.id,xopId);
            countOperation.execute(DataManager.Instance.GetPlayerData);

            // The two branches differ only in the callback. The skip path puts the rewards into
            // the inventory and shows them in a simple item popup instead of the result panel.
            if (skipAnimation)
            {
                BuyGachaClientRequest buyGachaGOP = new BuyGachaClientRequest(gacha.id, xopId, countOperation.allowType, new List<Action>(), isPayAlternative, buyGachaCallbackSkipAnimation);
                buyGachaGOP.doGopSendRequest();
            }
            else
            {
                BuyGachaClientRequest buyGachaGOP = new BuyGachaClientRequest(gacha.id, xopId, countOperation.allowType, new List<Action>(), isPayAlternative, buyGachaCallback);
                buyGachaGOP.doGopSendRequest();
            }
        }
    }

    /// <summary>
    /// Handles the animated purchase result. On success it logs analytics, deducts the cost locally
    /// and opens the result panel with a buy-again option. On a shortage of gold or diamonds it
    /// offers the matching top-up popup. Any other outcome shows an alert.
    /// </summary>
    void buyGachaCallback(BuyGachaResponse response)
    {
        bool isShowMassge = false;

        if (response.result.IsGeneralSuccsess())
        {
            isShowMassge = true;

            #region GA

            Dictionary<DimensionName, string> dimentsionDic = DataManager.Instance.GetDimensionDic();
            // The analytics path is chosen by the id: Gold1 and Gold10 map to the gold path,
            // Diamond1 and Diamond10 map to the diamond path, and every other id maps to the event
            // path.
            if (rebuyData.id == "Gold1" || rebuyData.id == "Gold10")
            {
                dimentsionDic.Add(DimensionName.Path, PathName.GachaGold.ToString());
            }else if(rebuyData.id == "Diamond1" || rebuyData.id == "Diamond10")
            {
                dimentsionDic.Add(DimensionName.Path, PathName.GachaDiamond.ToString());
            }
            else
            {
                dimentsionDic.Add(DimensionName.Path, PathName.GachaEvent.ToString());
            }
            dimentsionDic.Add(DimensionName.OperationName, BuyGachaOperation.OperationName);
            Dictionary<DimensionName, string> deleteDic = new Dictionary<DimensionName, string>(dimentsionDic);
            deleteDic.Add(DimensionName.InFlowOutFlow, ItemFlowType.OutFlow.ToString());
            List<ItemDBEntity> deleteList = new List<ItemDBEntity>();
            deleteList.Add(response.costItem);

            Dictionary<MetricName, string> outMetricDic = Utility.GetMetricDicByItemList(deleteList);
            GoogleAnalyticsV4.instance.LogEvent("Gacha", "Delete", rebuyData.id, response.costItem.quantity, deleteDic, outMetricDic);

            dimentsionDic.Add(DimensionName.InFlowOutFlow, ItemFlowType.InFlow.ToString());
            foreach (var item in response.getItems)
            {
                if (item.excelData.itemType == ItemType.FullHero)
                {
                    Dictionary<DimensionName, string> gainDic = new Dictionary<DimensionName, string>(dimentsionDic);
                    int heroID = item.excelData.itemAttributes[AttributeType.ItemHero].baseValue;
                    gainDic.Add(DimensionName.Hero, heroID.ToString());
                    Dictionary<MetricName, string> gainMetricDic = new Dictionary<MetricName, string>();
                    var heroEnity = HeroExcelManager.Instance.GetDataByID(heroID);
                    var priceEntity = HeroStarPriceExcelManager.Instance.GetDataByID(heroEnity.startingStar);
                    gainMetricDic.Add(MetricName.HeroCost, priceEntity.summonPrice.ToString());
                    GoogleAnalyticsV4.instance.LogEvent("Gacha", "Gain", rebuyData.id, response.costItem.quantity, gainDic, gainMetricDic);
                }
                else if (item.excelData.itemType == ItemType.HeroSoulGem)
                {
                    Dictionary<DimensionName, string> gainDic = new Dictionary<DimensionName, string>(dimentsionDic);
                    int heroID = item.excelData.itemAttributes[AttributeType.ItemHeroSoulGem].baseValue;
                    gainDic.Add(DimensionName.Hero, heroID.ToString());
                    Dictionary<MetricName, string> gainMetricDic = new Dictionary<MetricName, string>();
                    gainMetricDic.Add(MetricName.HeroCost, item.quantity.ToString());
                    GoogleAnalyticsV4.instance.LogEvent("Gacha", "Gain", rebuyData.id, response.costItem.quantity, gainDic, gainMetricDic);
                }
            }
            #endregion

            // Switches the buy-again target to the gacha the server reports in updateGachaData,
            // which may differ from the entry just bought.
            rebuyData = DataWithIDManager<GachaExcelEntity, string>.Instance.GetDataByID(response.updateGachaData.gachaId);

            // Removes the cost the server reports from the local player data, so local inventory
            // follows the purchase.
            DeleteItemGOP deletOperation = new DeleteItemGOP(response.costItem.itemId, response.costItem.quantity, true);
            deletOperation.execute(DataManager.Instance.GetPlayerData);

            UI_NewGachaResultPopUpPanel.ShowOneButtonName showOneButtonName;
            if (rebuyData.gachaTimes <= 1)
            {
                showOneButtonName = UI_NewGachaResultPopUpPanel.ShowOneButtonName.BuyOnceButton;
            }
            else
            {
                showOneButtonName = UI_NewGachaResultPopUpPanel.ShowOneButtonName.BuyManyTimesButton;
            }

            ItemDBEntity buyAgainPrice;
            // The multi-pull price is used only when the new target's gachaTimes equals many's.
            // For example, with a 10-pull many and a 10-pull target the many price is shown, and
            // otherwise the single price is.
            if (many!=null && rebuyData.gachaTimes == many.gachaTimes)
            {
                buyAgainPrice = getManyShowPrice;
            }
            else
            { 
                buyAgainPrice = getOneShowPrice;
            }
            
            UI_NewGachaResultPopUpPanel.Instance.Show(rebuyData, response, one.gachaTimes, showOneButtonName, buyAgainPrice, buyAgainCallback, buyConfirmCallback, rebuyData.mappingHero);
            
        }
        else
        {
            // The top-up offer depends on the currency of the single-pull price, whichever entry
            // was bought. Gold leads to the Midas popup and diamonds to the payment popup.
            if (response.result == GameOPResultCode.NoSufficentItems)
            {
                if (getOneShowPrice.itemId == GameDefinitions.Instance.ITEM_GOLD_ID)
                {
                    isShowMassge = true;
                    UI_YesOrNoPopUp.Instance.Show(UI_YesOrNoPopUp.ShowType.YesOrNo,
                     showMidasAfterResponseConfirm,
                     showMidasAfterResponseCancel,
                     "Gacha_GoMidas",
                     string.Empty);
                }
                else if (getOneShowPrice.itemId == GameDefinitions.Instance.ITEM_DIAMOND_ID)
                {
                    isShowMassge = true;
                    UI_YesOrNoPopUp.Instance.Show(UI_YesOrNoPopUp.ShowType.YesOrNo,
                     showPaymentAfterResponseConfirm,
                     showPaymentAfterResponseCancel,
                     "Gacha_GoPayment",
                     string.Empty);
                }
                else
                {
                    isShowMassge = true;
                    TextAlertSystem.Instance.Show(response.result, 1.5f);
                }

                updatePriceData();
            }
        }
        // Reached only by failures other than a shortage, which show the raw result code and
        // refresh the prices.
        if (!isShowMassge)
        {
            TextAlertSystem.Instance.Show(response.result, 1.5f);
            updatePriceData();
        }
        UI_MainUIManager.Instance.RenewResourcesPanelAction();
    }

    /// <summary>
    /// Handles the skip-animation purchase result. Analytics and the local cost deduction match
    /// buyGachaCallback. Each reward is then added to the inventory and the rewards are shown,
    /// merged by item id, in the item popup. rebuyData is not updated from the response here.
    /// </summary>
    void buyGachaCallbackSkipAnimation(BuyGachaResponse response)
    {
        bool isShowMassge = false;
        if (response.result.IsGeneralSuccsess())
        {
            isShowMassge = true;

            #region GA

            Dictionary<DimensionName, string> dimentsionDic = DataManager.Instance.GetDimensionDic();
            if (rebuyData.id == "Gold1" || rebuyData.id == "Gold10")
            {
                dimentsionDic.Add(DimensionName.Path, PathName.GachaGold.ToString());
            }
            else if (rebuyData.id == "Diamond1" || rebuyData.id == "Diamond10")
            {
                dimentsionDic.Add(DimensionName.Path, PathName.GachaDiamond.ToString());
            }
            else
            {
                dimentsionDic.Add(DimensionName.Path, PathName.GachaEvent.ToString());
            }
            dimentsionDic.Add(DimensionName.OperationName, BuyGachaOperation.OperationName);
            Dictionary<DimensionName, string> deleteDic = new Dictionary<DimensionName, string>(dimentsionDic);
            deleteDic.Add(DimensionName.InFlowOutFlow, ItemFlowType.OutFlow.ToString());
            List<ItemDBEntity> deleteList = new List<ItemDBEntity>();
            deleteList.Add(response.costItem);

            Dictionary<MetricName, string> outMetricDic = Utility.GetMetricDicByItemList(deleteList);
            GoogleAnalyticsV4.instance.LogEvent("Gacha", "Delete", rebuyData.id, response.costItem.quantity, deleteDic, outMetricDic);

            dimentsionDic.Add(DimensionName.InFlowOutFlow, ItemFlowType.InFlow.ToString());
            foreach (var item in response.getItems)
            {
                if (item.excelData.itemType == ItemType.FullHero)
                {
                    Dictionary<DimensionName, string> gainDic = new Dictionary<DimensionName, string>(dimentsionDic);
                    int heroID = item.excelData.itemAttributes[AttributeType.ItemHero].baseValue;
                    gainDic.Add(DimensionName.Hero, heroID.ToString());
                    Dictionary<MetricName, string> gainMetricDic = new Dictionary<MetricName, string>();
                    var heroEnity = HeroExcelManager.Instance.GetDataByID(heroID);
                    var priceEntity = HeroStarPriceExcelManager.Instance.GetDataByID(heroEnity.startingStar);
                    gainMetricDic.Add(MetricName.HeroCost, priceEntity.summonPrice.ToString());
                    GoogleAnalyticsV4.instance.LogEvent("Gacha", "Gain", rebuyData.id, response.costItem.quantity, gainDic, gainMetricDic);
                }
                else if (item.excelData.itemType == ItemType.HeroSoulGem)
                {
                    Dictionary<DimensionName, string> gainDic = new Dictionary<DimensionName, string>(dimentsionDic);
                    int heroID = item.excelData.itemAttributes[AttributeType.ItemHeroSoulGem].baseValue;
                    gainDic.Add(DimensionName.Hero, heroID.ToString());
                    Dictionary<MetricName, string> gainMetricDic = new Dictionary<MetricName, string>();
                    gainMetricDic.Add(MetricName.HeroCost, item.quantity.ToString());
                    GoogleAnalyticsV4.instance.LogEvent("Gacha", "Gain", rebuyData.id, response.costItem.quantity, gainDic, gainMetricDic);
                }
            }
            #endregion

            DeleteItemGOP deletOperation = new DeleteItemGOP(response.costItem.itemId, response.costItem.quantity, true);
            deletOperation.execute(DataManager.Instance.GetPlayerData);

            bool haveSoulGemGotten = false;
            Dictionary<int, ItemDBEntity> soulGemGetting = new Dictionary<int, ItemDBEntity>();
            // Each received item is added to the inventory unchanged. Only the displayed entry
            // changes: a hero the player already owns is shown as that hero's soul gem in the
            // configured duplicate count.
            foreach (var item in response.getItems)
            {
                ItemDBEntity saveItem = new ItemDBEntity(item.itemId, item.quantity, 0);
                if (item.excelData.itemType == ItemType.FullHero)
                {
                    int heroID = item.excelData.itemAttributes[AttributeType.ItemHero].baseValue;
                    if (DataManager.Instance.GetPlayerData.heroDictionary.ContainsKey(heroID))
                    {
                        HeroExcelEntity hee = HeroExcelManager.Instance.GetDataByID(heroID);
                        saveItem = new ItemDBEntity(hee.soulGemItemId, GameDefinitions.Instance.COUNT_OF_SOULGEMS_WHEN_DUPLICATE_HERO, 0);
                        haveSoulGemGotten = true;
                    }
                }
                GainItemGOP gainOperation = new GainItemGOP(item);
                gainOperation.execute(DataManager.Instance.GetPlayerData);
                // Entries with the same item id are merged by adding quantities. For example, two
                // duplicates of one owned hero become a single soul-gem entry with twice the
                // duplicate count.
                if (!soulGemGetting.ContainsKey(saveItem.itemId))
                {
                    soulGemGetting.Add(saveItem.itemId, saveItem);
                }
                else
                {
                    soulGemGetting[saveItem.itemId].quantity += saveItem.quantity;
                }
            }

            string showString = PanelContentExcelManager.GetContentText("ArenaWin_RewardGain");
            if (haveSoulGemGotten)
            {
                showString += string.Format(PanelContentExcelManager.GetContentText("GetItem_SomeHeroTransform"), GameDefinitions.Instance.COUNT_OF_SOULGEMS_WHEN_DUPLICATE_HERO);
            }



            List<ItemDBEntity> newList = new List<ItemDBEntity>();
            foreach (var item in soulGemGetting)
            {
                newList.Add(item.Value);
            }
            // The response's item list is replaced by the merged display list after logging and
            // granting, so later readers of this response see the merged items.
            response.getItems = newList;
            UI_GetItemPopUp.Instance.Show(soulGemGetting, showString);
        }
        else
        {
            // Unlike buyGachaCallback, a shortage of any other currency is not handled here. It
            // falls through to the generic alert below.
            if (response.result == GameOPResultCode.NoSufficentItems)
            {
                if (getOneShowPrice.itemId == GameDefinitions.Instance.ITEM_GOLD_ID)
                {
                    isShowMassge = true;
                    UI_YesOrNoPopUp.Instance.Show(UI_YesOrNoPopUp.ShowType.YesOrNo,
                     showMidasAfterResponseConfirm,
                     showMidasAfterResponseCancel,
                     "Gacha_GoMidas",
                     string.Empty);
                }
                else if (getOneShowPrice.itemId == GameDefinitions.Instance.ITEM_DIAMOND_ID)
                {
                    isShowMassge = true;
                    UI_YesOrNoPopUp.Instance.Show(UI_YesOrNoPopUp.ShowType.YesOrNo,
                     showPaymentAfterResponseConfirm,
                     showPaymentAfterResponseCancel,
                     "Gacha_GoPayment",
                     string.Empty);
                }
            }
        }

        if (!isShowMassge)
        {
            TextAlertSystem.Instance.Show(response.result, 1.5f);
        }

        UI_MainUIManager.Instance.RenewResourcesPanelAction();
        // Runs after every outcome, so affordability and the currency choice are re-checked after
        // the inventory changed.
        updatePriceData();
    }


    /// <summary>
    /// Closes the yes/no prompt and opens the Midas popup for getting gold.
    /// </summary>
    public void showMidasAfterResponseConfirm()
    {
        UI_YesOrNoPopUp.Instance.Hide(true);
        UI_MidasHandPopUp.Instance.Show(true);
    }

    public void showMidasAfterResponseCancel()
    {
        UI_YesOrNoPopUp.Instance.Hide(true);
    }


    /// <summary>
    /// Closes the yes/no prompt and opens the payment popup on its sale page for buying diamonds.
    /// </summary>
    public void showPaymentAfterResponseConfirm()
    {
        UI_YesOrNoPopUp.Instance.Hide(true);
        UI_PaymentPopUp.Instance.Show(UI_PaymentPopUp.SubPanelName.OnSale, PaymentType.CashToDiamond);
    }
    public void showPaymentAfterResponseCancel()
    {
        UI_YesOrNoPopUp.Instance.Hide(true);
    }

    /// <summary>
    /// Repeats the last purchase. rebuyData leads to a gacha buy with animation, and exRebuyDbData
    /// leads to an exchange buy. The result panel is hidden before each request is sent.
    /// </summary>
    void buyAgainCallback()
    {
        if (rebuyData != null)
        {
            UI_NewGachaResultPopUpPanel.Instance.Hide(false);
            buyGacha(rebuyData,false);
        }
        if (exRebuyDbData!=null)
        {
            UI_NewGachaResultPopUpPanel.Instance.Hide(false);
            buyExGacha();
        }
    }

    /// <summary>
    /// Refreshes the price widgets so they reflect the spent currency, then closes the result
    /// panel.
    /// </summary>
    void buyConfirmCallback()
    {
        updatePriceData();
        UI_NewGachaResultPopUpPanel.Instance.Hide(true);
    }

    /// <summary>
    /// Hides the new-content marker and stores the current unlocked-item count under the entry's
    /// id. updateBaseData then shows the marker again only when that count changes. Each offer type
    /// opens the info popup with its own data.
    /// </summary>
    public void onClickInfo()
    {
        newHeroObj.SetActive(false);
        if (one != null)
        {
            PlayerPrefs.SetInt(one.id + "_ContentCount", one.normalGachaPool.getAllUnlockItems(DataManager.Instance.GetPlayerData).Count);
            UI_GachaInfoPopUp.Instance.Show(one);
        }
        if (exDbData != null)
        {
            UI_GachaInfoPopUp.Instance.Show(exDbData);
        }
    }


    /// <summary>
    /// Unity calls this every frame while the object is active. This is what drives the countdowns
    /// and the exchange offer's expiry check.
    /// </summary>
    public void Update()
    {
        updateDynamicData();
    }
}
