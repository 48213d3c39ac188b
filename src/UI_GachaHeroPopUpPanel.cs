/*
 * Shows a single hero obtained from a gacha pull as a popup with an animated Spine model. Show
 * works out the hero id from the item's attributes, fills the name and count texts, hides the
 * confirm button and starts an asset bundle load. When the load finishes, onLoadABDone
 * instantiates the model and strips it down, and readyToShow re-enables confirm once the model is
 * placed. Confirming or clicking the dark background refreshes the resource panel and hides the
 * popup. Hide destroys the model and lets UI_NewGachaResultPopUpPanel resume its card sequence,
 * and m_heroNum carries across calls until setHeroNum overwrites it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Dorvimex.Game.Entity;
using System;
using Dorvimex.Game.Utilities;
using UnityEngine.UI;
using Spine.Unity;
using Dorvimex.Game;
using Facebook.Unity;

public class UI_GachaHeroPopUpPanel : MultiUIPopUpPanel, IBlackGroundOnClick
{
    #region PublicVariable
    public GameObject heroModel;
    public GameObject heroNameAndGachaBoxNameText;
    public GameObject heroIndexForPlayerText;
    public GameObject heroStarText;
    public GameObject confirmButton;
    public GameObject showOffButton;
    #endregion

    #region PrivateVariable
    private Text m_heroNameAndGachaBoxNameText;
    private Text m_heroIndexForPlayerTextText;       
    private Text m_heroStarText;

    private Animator characterAnimator;
    private HeroDBEntity m_currentHero;
    /// <summary>
    /// Running count of full heroes shown. Show adds one per FullHero item and setHeroNum
    /// overwrites it, so with it set to 2 the next full hero shows as number 3.
    /// </summary>
    private int m_heroNum = 0;

    private static UI_GachaHeroPopUpPanel m_instance;

    /// <summary>
    /// Local scale given to the instantiated model under heroModel, enlarging it 100 times in x and
    /// y.
    /// </summary>
    Vector3 CharacterModelScaleSize = new Vector3(100, 100, 1);
    #endregion

    #region PublicProperty
    public static UI_GachaHeroPopUpPanel Instance
    {
        get
        {
            // Fetched lazily from the UI manager when no instance has registered in Awake, or
            // after OnDestroy cleared it.
            if (m_instance == null)
            {
                m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_GachaHeroPopUpPanel>();
            }
            return m_instance;
        }
    }
    #endregion

    #region MonoBehaviour
    private void Awake()
    {
        m_instance = this;
    }
    #endregion

    #region Override Method
    public override void Initialize()
    {
        // Text components are cached only here and Show writes to them, so Initialize must have
        // run before Show.
        m_heroNameAndGachaBoxNameText = heroNameAndGachaBoxNameText.GetComponent<Text>();
        m_heroIndexForPlayerTextText = heroIndexForPlayerText.GetComponent<Text>();
        m_heroStarText = heroStarText.GetComponent<Text>();

        // The show-off button starts hidden, and nothing in this class turns it back on.
        showOffButton.SetActive(false);

        base.Initialize();
    }

    public override void Hide(bool playAnimation = false)
    {
        if (m_isInitialized)
        {
        }
        //destroy character
        if (heroModel.transform.childCount > 0)
        {
            for (int i = 0; i < heroModel.transform.childCount; i++)
            {
                UI_PrefabLoader.DestroyGameObject(heroModel.transform.GetChild(i).gameObject);
            }
        }
        // The main UI refresh and the base hide run before the result panel is told to continue
        // with its next gacha card.
        UI_MainUIManager.Instance.checkExtendButtonsAndReminder();
        base.Hide(playAnimation);

        UI_NewGachaResultPopUpPanel.Instance.resumeGachaCard();
    }

    //Gacha
    public void Show(ItemDBEntity itemData, string gachaName)
    {
        Show();
        ItemExcelEntity excelData = itemData.excelData;

        // Kept hidden until readyToShow runs after the model load, so the popup is not confirmed
        // before the hero appears.
        confirmButton.SetActive(false);

        // Stays 0 when the item is neither a full hero nor a soul gem.
        int heroId = 0;

        if (excelData.itemType == ItemType.FullHero)
        {
            heroId = excelData.itemAttributes[AttributeType.ItemHero].baseValue;
        }
        else if (excelData.itemType == ItemType.HeroSoulGem)
        {
            heroId = excelData.itemAttributes[AttributeType.ItemHeroSoulGem].baseValue;
        }

        HeroExcelEntity heroExcelData = HeroExcelManager.Instance.GetDataByID(heroId);
        // A display-only hero is built fresh for each pull, with rank 1, no experience and the
        // hero's starting star, rather than the player's owned copy.
        HeroDBEntity heroData = new HeroDBEntity() { heroId = heroId, exp = 0, rank = 1, star = heroExcelData.startingStar };

        String tipTemplate = PanelContentExcelManager.GetContentText("GachaHero_HeroNameAndGachaBoxName");
        // The template receives the gacha name, the rarity and the hero name as arguments 0, 1 and
        // 2.
        m_heroNameAndGachaBoxNameText.text = String.Format(tipTemplate, gachaName, heroExcelData.heroRarity, heroExcelData.getName);

        if (excelData.itemType == ItemType.FullHero)
        {
            String tipTemplate2 = PanelContentExcelManager.GetContentText("GachaHero_HeroNum");
            // The count is incremented before formatting, so the first full hero after a reset to
            // 0 shows as 1.
            m_heroNum += 1;
            m_heroIndexForPlayerTextText.text = String.Format(tipTemplate2, m_heroNum);
        }
        else if (excelData.itemType == ItemType.HeroSoulGem)
        {
            String tipTemplate2 = PanelContentExcelManager.GetContentText("GachaHero_HeroToSoul");
            // Soul gem results show the gem quantity instead of a hero number, and m_heroNum is
            // left unchanged.
            m_heroIndexForPlayerTextText.text = String.Format(tipTemplate2, itemData.quantity);
        }
        

        m_currentHero = heroData;
        // m_currentHero must be set first because renewHeroModel reads the prefab name from it.
        renewHeroModel();
        m_heroStarText.text = string.Empty;
    }

    public void setHeroNum(int heroNum)
    {
        m_heroNum = heroNum;
    }

    protected override void OnShow()
    {
        base.OnShow();
    }

    public override void RenewData()
    {
        base.RenewData();
    }

    #endregion

    #region IBlackGroundOnClick
    public void BlackBackground_OnClick()
    {
        // Tapping the dark background behaves the same as confirm.
        Confirm_OnClick();
    }
    #endregion

    #region PublicFunction
    public void Confirm_OnClick()
    {
        UI_MainUIManager.Instance.RenewResourcesPanelAction();
        Hide();
    }

    public void shareFB()
    {
    }

    private void OnInitComplete() {
        List<string> permissions = new List<string>();
        permissions.Add("public_profile");
        FB.LogInWithPublishPermissions(permissions, fbLoginCallback);

    }

    private void fbLoginCallback(ILoginResult iShareResult) {
    }

    private void fbCallback(IShareResult iShareResult) {
    }
    #endregion

    #region PrivateFunction
    void OnDestroy()
    {
        m_instance = null;
    }

    void renewHeroModel()
    {
        // The old animator reference is cleared and any model already under heroModel is destroyed
        // before the new one is requested.
        characterAnimator = null;
        if (heroModel.transform.childCount > 0)
        {
            for (int i = 0; i < heroModel.transform.childCount; i++)
            {
                UI_PrefabLoader.DestroyGameObject(heroModel.transform.GetChild(i).gameObject);
            }
        }
        if (m_currentHero != null && m_currentHero.heroExcelEntity != null)
        {
            string heroPrefabName = m_currentHero.heroExcelEntity.heroPrefab;
            // The bundle file name is the prefab name plus the .unity3d suffix. Only names listed
            // in the patcher's bundle versions are loaded, using that entry's version and CRC.
            string heroABName = heroPrefabName + ".unity3d";

            if (DorvimexAssetBundlePatcher_New.Instance.newBundleVersion.bundleVersions.ContainsKey(heroABName))
            {
                SingleBundleVersion currentABVersion = DorvimexAssetBundlePatcher_New.Instance.newBundleVersion.bundleVersions[heroABName];
                int bundleVersion = currentABVersion.version;
                uint bundleCrc = currentABVersion.crcCode;

                // The load runs as a coroutine on this panel and calls onLoadABDone with the
                // bundle name when it finishes.
                StartCoroutine(DorvimexAssetBundleReader.LoadAssetBundleNew(heroABName, bundleVersion, bundleCrc, true, onLoadABDone));
            }
        }
    
    }

    public void onLoadABDone(string abName)
    {
        // Strips the suffix to recover the prefab name, which also names the folder in the asset
        // path.
        string heroPrefabName = abName.Replace(".unity3d", String.Empty);
        string heroBundleName = "_Character_";
        GameObject newCharacterPrefab = DorvimexAssetBundleReader.LoadAsset<GameObject>(heroBundleName, "Assets/Media/Ingame/Character/" + heroPrefabName + "/{0}.prefab", abName);
        GameObject newCharacterObj = Instantiate(newCharacterPrefab) as GameObject;
        if (newCharacterObj != null)
        {
            // Removes any earlier model before parenting the new one under heroModel.
            if (heroModel.transform.childCount > 0)
            {
                foreach (Transform child in heroModel.transform)
                {
                    UI_PrefabLoader.DestroyGameObject(child.gameObject);
                }
            }

            int heroCount = DataManager.Instance.GetPlayerData.heroDictionary.Count;
            newCharacterObj.transform.SetParent(heroModel.transform);
            newCharacterObj.transform.localScale = CharacterModelScaleSize;
            newCharacterObj.transform.localPosition = Vector3.zero;

            BattleUnitAI characterControl = newCharacterObj.GetComponent<BattleUnitAI>();

            // The animator and skeleton are read from BattleUnitAI before that component is
            // destroyed below.
            characterAnimator = characterControl.m_animator;

            characterControl.setSortingLayer("UI");
            // Puts the model's rendering on the UI sorting layer at order 45.
            characterControl.setSortingLayerOrder(45);

            Renderer[] rs2 = newCharacterObj.GetComponentsInChildren<Renderer>();
            foreach (Renderer r in rs2)
            {
                Material[] mats = r.sharedMaterials;
                for (int i = 0; i < mats.Length; i++)
                {
                    // Each shared material gets the shader that Shader.Find returns for its
                    // current shader name. Because these are shared materials, the change applies
                    // to every renderer that uses them.
                    mats[i].shader = Shader.Find(mats[i].shader.name);
                }
            }

            List<string> charSkinList = m_currentHero.heroAwakenExcelEntity.skin;


            SkeletonRenderer newSkeletonRenderer = characterControl.getSkeleton();
            // SetSkin replaces the active skin, so when several listed skins exist the last one
            // found wins. For a list A then B with both defined, B is shown, and names missing
            // from the skeleton data are skipped.
            for (int i = 0; i < charSkinList.Count; i++)
            {
                Spine.Skin skinName = newSkeletonRenderer.skeleton.data.FindSkin(charSkinList[i]);
                if (skinName != null)
                {
                    newSkeletonRenderer.skeleton.SetSkin(charSkinList[i]);
                }
            }

            // Physics and battle components are removed so the model is only displayed; Unity's
            // Destroy takes effect at the end of the frame.
            Destroy(newCharacterObj.GetComponent<Rigidbody2D>());
            Destroy(newCharacterObj.GetComponent<BoxCollider2D>());
            Destroy(newCharacterObj.GetComponent<BattleUnitAI>());

        }

        // The bundle is unloaded once the instance has been created from it.
        DorvimexAssetBundleReader.UnloadAssetBundle(abName);

        StartCoroutine(readyToShow(newCharacterObj));


    }

    public IEnumerator readyToShow(GameObject charObj)
    {
        // Moves the model to (1000, 1000) until after the next fixed-update step, then returns it
        // to the origin of heroModel.
        charObj.transform.localPosition = new Vector3(1000, 1000, 0);
        yield return new WaitForFixedUpdate();
        if (charObj != null)
        {
            charObj.transform.localPosition = Vector3.zero;
        }
        // Re-enables the confirm button that Show hid.
        confirmButton.SetActive(true);
    }
    #endregion
}
