/*
 * Shows the soul gem side of a gacha hero result: the rarity animation, the gem icon and frame,
 * and a progress bar that counts the player's gems toward the summon or star-up price. Show builds
 * a hero entity holding only the id taken from the item attributes, sets the title and duplicate
 * text, then calls showStarsAndGems, which UI_GahcaRarity's animation event also calls.
 * setUpGemInfo computes the start, end and target gem counts and sets isStartFill, after which
 * Update advances the bar by one gem per frame. The shared GachaResultSItem state string decides
 * whether Next hides the popup, and setting it to Done notifies the result panel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.Entity;
using Dorvimex.Core.Data;
using System;
using UnityEngine.UI;
using Spine.Unity;
using Dorvimex.Game;

public class UI_GachaShowHeroPopUp : MultiUIPopUpPanel, IBlackGroundOnClick
{
    #region PublicVariable
    public GameObject gemPhase;
    public GameObject tileBackground;
    public GameObject nextButton;
    public GameObject animationBackground;
    public Image characterImage;
    public Image frame;
    public Image element;
    public Image progress;
    public Text progressText;
    public Text amount;
    public Text notice;
    public Text title;
    public Text txtDuplicateHero;
    public GameObject rarityAnimation_R;
    public GameObject rarityAnimation_SR;
    public GameObject rarityAnimation_UR;
    public Material blingMaterial;
    public Material rainbowMaterial;
    #endregion

    #region PrivateVariable
    static UI_GachaShowHeroPopUp m_instance;
    Animator characterAnimator;
    GachaResultSItem itemControl;
    HeroDBEntity currentHero;
    ItemDBEntity currentItem;
    /// <summary>
    /// Scale given to a loaded model, 36 times in x and y.
    /// </summary>
    Vector3 CharacterModelScaleSize = new Vector3(36, 36, 1);

    /// <summary>
    /// Price the bar fills toward: the summon price for an unowned hero, or the star-up price at
    /// the owned hero's current star.
    /// </summary>
    int needGem;
    /// <summary>
    /// Gem count at the bar's start; Update raises it by one each frame while filling.
    /// </summary>
    int oriGem;
    /// <summary>
    /// Gem count the bar stops at, clamped to needGem when the price is reached or the item is a
    /// full hero.
    /// </summary>
    int afterGem;
    /// <summary>
    /// Set by setUpGemInfo and cleared by Update when the bar reaches afterGem.
    /// </summary>
    bool isStartFill;
    #endregion

    #region PublicProperty
    public static UI_GachaShowHeroPopUp Instance
    {
        get
        {
            // No Awake assigns this, so the first access after load or destruction goes through
            // the UI manager.
            if (m_instance == null)
            {
                m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_GachaShowHeroPopUp>();
            }
            return m_instance;
        }
    }
    #endregion

    #region PublicFunction
    void OnDestroy()
    {
        m_instance = null;
    }

    public void Show(ItemDBEntity data, GachaResultSItem item, bool isDuplicateHero = false)
    {
        Show();
        // All three rarity animations are reset before setRarity enables at most one.
        rarityAnimation_R.SetActive(false);
        rarityAnimation_SR.SetActive(false);
        rarityAnimation_UR.SetActive(false);

        // A new entity with only heroId set; the excel data used below is reached through that id.
        currentHero = new HeroDBEntity();
        if (data.excelData.itemType == ItemType.HeroSoulGem)
        {
            currentHero.heroId = data.excelData.itemAttributes[AttributeType.ItemHeroSoulGem].baseValue;
        }
        else if (data.excelData.itemType == ItemType.FullHero)
        {
            currentHero.heroId = data.excelData.itemAttributes[AttributeType.ItemHero].baseValue;
        }

        itemControl = item;
        currentItem = data;

        title.text = currentHero.heroExcelEntity.getName;
        txtDuplicateHero.gameObject.SetActive(isDuplicateHero);
        // The duplicate text is filled every time but is visible only when isDuplicateHero is
        // true.
        txtDuplicateHero.text = string.Format(PanelContentExcelManager.GetContentText("Gacha_DuplicateHeroTransform"), data.quantity.ToString());

        UI_GachaShowHeroPopUp.DestroyAllChildGameObject(animationBackground);

        HeroRarity rarity = HeroRarity.N;
        if (currentHero != null && currentHero.heroExcelEntity != null)
        {
            rarity = currentHero.heroExcelEntity.heroRarity;
        }

        showStarsAndGems();
    }

    public void showStarsAndGems()
    {
        // Leftover children of animationBackground are cleared, since this can also be entered
        // from the rarity animation event.
        UI_GachaShowHeroPopUp.DestroyAllChildGameObject(animationBackground);
        gemPhase.SetActive(true);
        tileBackground.SetActive(true);
        nextButton.SetActive(true);
        setRarity(currentHero.heroExcelEntity.heroRarity);
        setStar(currentHero.heroExcelEntity.startingStar);
        setUpGemInfo();
    }

    void setRarity(HeroRarity rarity)
    {
        // Rarities other than R, SR and UR, such as N, leave all three animations off.
        switch (rarity)
        {
            case HeroRarity.R:
                rarityAnimation_R.SetActive(true);
                break;

            case HeroRarity.SR:
                rarityAnimation_SR.SetActive(true);
                break;

            case HeroRarity.UR:
                rarityAnimation_UR.SetActive(true);
                break;
        }

    }

    public void setStar(int starAmount)
    {
    }

    public void renewHeroModel(HeroDBEntity hero)
    {
        characterAnimator = null;
        if (hero != null && hero.heroExcelEntity != null)
        {
            string heroPrefabName = hero.heroExcelEntity.heroPrefab;
            string heroABName = heroPrefabName + ".unity3d";

            // Only bundles listed by the patcher are loaded, with that entry's version and CRC,
            // and onLoadABDone receives the bundle name.
            if (DorvimexAssetBundlePatcher_New.Instance.newBundleVersion.bundleVersions.ContainsKey(heroABName))
            {
                SingleBundleVersion currentABVersion = DorvimexAssetBundlePatcher_New.Instance.newBundleVersion.bundleVersions[heroABName];
                int bundleVersion = currentABVersion.version;
                uint bundleCrc = currentABVersion.crcCode;

                StartCoroutine(DorvimexAssetBundleReader.LoadAssetBundleNew(heroABName, bundleVersion, bundleCrc, true, onLoadABDone));
            }
        }

    }

    public void onLoadABDone(string abName)
    {
        string heroPrefabName = abName.Replace(".unity3d", String.Empty);
        string heroBundleName = "_Character_";
        GameObject newCharacterPrefab = DorvimexAssetBundleReader.LoadAsset<GameObject>(heroBundleName, "Assets/Media/Ingame/Character/" + heroPrefabName + "/{0}.prefab", abName);
        GameObject newCharacterObj = Instantiate(newCharacterPrefab) as GameObject;
        if (newCharacterObj != null)
        {
            newCharacterObj.transform.localScale = CharacterModelScaleSize;
            newCharacterObj.transform.localPosition = Vector3.zero;

            BattleUnitAI characterControl = newCharacterObj.GetComponent<BattleUnitAI>();

            // The animator and skeleton are taken from BattleUnitAI before that component is
            // destroyed further down.
            characterAnimator = characterControl.m_animator;

            characterControl.setSortingLayer("UI");
            // Puts the model's rendering on the UI sorting layer at order 43.
            characterControl.setSortingLayerOrder(43);

            Renderer[] rs2 = newCharacterObj.GetComponentsInChildren<Renderer>();
            foreach (Renderer r in rs2)
            {
                Material[] mats = r.sharedMaterials;
                for (int i = 0; i < mats.Length; i++)
                {
                    // Replaces each shared material's shader with the one Shader.Find returns for
                    // the same name; the change reaches every renderer using those materials.
                    mats[i].shader = Shader.Find(mats[i].shader.name);
                }
            }

            SkeletonRenderer newSkeletonRenderer = characterControl.getSkeleton();
            // The Normal skin is applied only when the skeleton data defines it; otherwise the
            // default skin stays.
            Spine.Skin normalSkin = newSkeletonRenderer.skeleton.data.FindSkin("Normal");
            if (normalSkin != null)
            {
                newSkeletonRenderer.skeleton.SetSkin("Normal");
            }


            // Physics and battle behaviour are removed so the instance is display-only, and
            // Destroy completes at the end of the frame.
            Destroy(newCharacterObj.GetComponent<Rigidbody2D>());
            Destroy(newCharacterObj.GetComponent<BoxCollider2D>());
            Destroy(newCharacterObj.GetComponent<BattleUnitAI>());
        }

        // The bundle is unloaded after the instance is created.
        DorvimexAssetBundleReader.UnloadAssetBundle(abName);
        StartCoroutine(delayShow(newCharacterObj));

    }

    public IEnumerator delayShow(GameObject charObj)
    {
        // Holds the model at (1000, 1000) until after the next fixed-update step, then returns it
        // to the origin.
        charObj.transform.localPosition = new Vector3(1000, 1000, 0);
        yield return new WaitForFixedUpdate();
        charObj.transform.localPosition = Vector3.zero;

    }

    public void onClickNext()
    {
        // Next acts only while the item is in the ShowItem state. It moves the item to
        // HideAnimation and hides with animation, so repeated clicks do nothing.
        if (itemControl.state == "ShowItem")
        {
            itemControl.state = "HideAnimation";
            Hide(true);
        }
    }

    public void OnClickSkip()
    {
        // Hides this popup, then asks the result panel to skip the remaining results.
        Hide(true);
        UI_NewGachaResultPopUpPanel.Instance.OnClickSkip();
    }

    public void setUpGemInfo()
    {
        // The hero's soul gem item supplies the picture, show material and frame rank used below.
        ItemExcelEntity gemItem = DataWithIDManager<ItemExcelEntity, Int32>.Instance.GetDataByID(currentHero.heroExcelEntity.soulGemItemId);
        characterImage.sprite = ImageLoader.LoadItemPic(gemItem.itemPic);
        if (characterImage.gameObject.GetComponent<VertIndexAsUV1>() == null)
        {
            // The component is added once, and later shows reuse the one already on the image.
            characterImage.gameObject.AddComponent<VertIndexAsUV1>();
        }

        // Show materials other than Bling, None and Rainbow leave the previous material in place.
        switch (gemItem.showMaterial)
        {
            case ItemShowMaterialType.Bling:
                characterImage.material = blingMaterial;
                break;

            case ItemShowMaterialType.None:
                characterImage.material = null;
                break;

            case ItemShowMaterialType.Rainbow:
                characterImage.material = rainbowMaterial;
                break;

        }

        frame.sprite = ImageLoader.LoadItemFrame(gemItem.rankExcelEntity.rankPic);
        element.sprite = ImageLoader.LoadHeroAttributeIcon(currentHero.heroExcelEntity.elementType);
        amount.text = " X " + currentItem.quantity.ToString();
        // The starting price is the summon price at the hero's starting star. It is replaced below
        // by the star-up price at the owned star when the player already has the hero.
        needGem = HeroStarPriceExcelManager.Instance.GetDataByID(currentHero.heroExcelEntity.startingStar).summonPrice;
        if (DataManager.Instance.GetPlayerData.itemDictionary.ContainsKey(currentItem.excelData.id))
        {
            oriGem = DataManager.Instance.GetPlayerData.itemDictionary[currentItem.excelData.ID].quantity;
            // afterGem is the owned count plus this pull, and with none owned the bar starts at 0.
            // For example, owning 10 and receiving 5 gives oriGem 10 and afterGem 15.
            afterGem = DataManager.Instance.GetPlayerData.itemDictionary[currentItem.excelData.ID].quantity + currentItem.quantity;
        }
        else
        {
            oriGem = 0;
            afterGem = currentItem.quantity;
        }
        if (DataManager.Instance.GetPlayerData.heroDictionary.ContainsKey(currentHero.heroId))
        {
            needGem = HeroStarPriceExcelManager.Instance.GetDataByID(DataManager.Instance.GetPlayerData.heroDictionary[currentHero.heroId].star).addStarPrice;
        }

        // Reaching the price, or receiving a full hero, clamps afterGem to needGem so the bar ends
        // full and the notice is hidden. With a need of 30 and afterGem 35, the bar stops at 30.
        if (afterGem >= needGem || currentItem.excelData.itemType == ItemType.FullHero)
        {
            afterGem = needGem;
            notice.gameObject.SetActive(false);
        }
        else
        {
            notice.gameObject.SetActive(true);
            // Otherwise the notice shows how many gems are still missing, worded for summoning
            // when the hero is unowned and for evolving when it is owned. With a need of 30 and
            // afterGem 15, the count shown is 15.
            if (!DataManager.Instance.GetPlayerData.heroDictionary.ContainsKey(currentHero.heroId))
            {
                notice.text = PanelContentExcelManager.GetContentText("GachaResult_GemNotice");
                int differGem = needGem - afterGem;
               
                notice.text = string.Format(notice.text, "<color=#28cfcb>" + differGem.ToString() + "</color>", "<color=#28cfcb>" + currentHero.heroExcelEntity.getName) + "</color>";
            }
            else
            {

                int differGem = needGem - afterGem;
                notice.text = PanelContentExcelManager.GetContentText("GachaResult_EvoNotice");
                notice.text = string.Format(notice.text, "<color=#28cfcb>" + differGem.ToString() + "</color>", "<color=#28cfcb>" + currentHero.heroExcelEntity.getName) + "</color>";
            }
        }
        gemPhase.SetActive(true);
        // Starts the per-frame fill in Update.
        isStartFill = true;
    }
    #region Override Method

    protected override void OnHide()
    {
        base.OnHide();
    }

    #endregion

    public void BlackBackground_OnClick()
    {
    }
    #endregion

    #region PrivateFunction
    // Use this for initialization
    void Start()
    {

    }


    public void setState(String state)
    {
        // Stores the state on the shared result item; only Done also tells the result panel the
        // previous item is finished.
        itemControl.state = state;
        if (state == "Done")
        {
            UI_NewGachaResultPopUpPanel.Instance.previousItemDone();
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (isStartFill)
        {
            // Each frame the bar is set to oriGem/needGem, and while that is below
            // afterGem/needGem, oriGem rises by one. With oriGem 10, afterGem 15 and needGem 30,
            // the text runs from 11 / 30 to 15 / 30 over five frames, and the next frame stops
            // filling.
            float fillAmount = (float)oriGem / (float)needGem;

            float afterAmount = (float)afterGem / (float)needGem;
            progress.fillAmount = fillAmount;

            if (progress.fillAmount < afterAmount)
            {
                oriGem++;
                progressText.text = oriGem.ToString() + " / " + needGem.ToString();
            }
            else
            {
                isStartFill = false;
                // When the bar ended at the price, the text switches to the summon message for an
                // unowned hero or the evolve message for an owned one, instead of showing counts.
                if (afterGem == needGem)
                {
                    if (!DataManager.Instance.GetPlayerData.heroDictionary.ContainsKey(currentHero.heroId))
                    {
                        progressText.text = PanelContentExcelManager.GetContentText("GachaResult_AbleToSummon");
                    }
                    else
                    {
                        progressText.text = PanelContentExcelManager.GetContentText("GachaResult_AbleToEvo");
                    }
                }
                else
                {
                    progressText.text = oriGem.ToString() + " / " + needGem.ToString();
                }
            }
        }

    }
    #endregion
}
