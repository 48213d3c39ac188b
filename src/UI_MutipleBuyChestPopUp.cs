/*
 * Offers a single or a multiple gacha purchase for one chest. Show stores the two gacha entries
 * and the owning sub panel, fills in both prices and their labels, and starts loading the chest
 * model from an asset bundle. onLoadABDone places the model once the bundle arrives. The buy
 * buttons hide the popup and hand the chosen entry to the sub panel, along with the skip-animation
 * choice. That choice is read from and written back to the client-side player cache.
 */
using UnityEngine;
using UnityEngine.UI;
using Dorvimex.Game;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
 
public class UI_MutipleBuyChestPopUp : MultiUIPopUpPanel, IBlackGroundOnClick
{

    public ItemObject oneCost;
    public ItemObject manyCost;

    public Text oneText;
    public Text manyText;

    public Transform chestArea;
    private GameObject chestObject = null;
    public Text txtTitle;
    public Toggle skipAnimationToggle;

    private static UI_MutipleBuyChestPopUp m_instance;
    public static UI_MutipleBuyChestPopUp Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_MutipleBuyChestPopUp>();
            }
            return m_instance;
        }
    }

    private GachaExcelEntity one;
    private GachaExcelEntity many;
    private UI_GachaNewSubPanel subPanel;
    private bool m_isSkipAnimation;

    void OnDestroy()
    {
        m_instance = null;
    }

    public void Show(UI_GachaNewSubPanel subPanel, GachaExcelEntity one, GachaExcelEntity many, bool isPayalternative)
    {

        // The toggle is seeded from the saved setting each time the popup opens.
        m_isSkipAnimation = DataManager.Instance.clientPlayerData.isSkipAnimation;
        skipAnimationToggle.isOn = m_isSkipAnimation;

        this.subPanel = subPanel;
        this.one = one;
        this.many = many;

        // The alternative prices replace the gacha prices for both buttons together.
        if (isPayalternative)
        {
            this.oneCost.setItem(one.alternativePrice);
            this.manyCost.setItem(many.alternativePrice);
        }
        else
        {
            this.oneCost.setItem(one.gachaPrice);
            this.manyCost.setItem(many.gachaPrice);
        }

        oneCost.SetQuantityTextRedIfNotEnough();
        manyCost.SetQuantityTextRedIfNotEnough();

        string oneText = PanelContentExcelManager.GetContentText("UIGacha_BuyTimes");
        oneText = string.Format(oneText, 1);
        this.oneText.text = oneText;

        string manyText = PanelContentExcelManager.GetContentText("UIGacha_BuyTimes");
        // The multiple button's count is the ratio of draws, so 10 draws against 1 draw shows 10.
        manyText = string.Format(manyText, Mathf.FloorToInt(many.gachaTimes /one.gachaTimes));
        this.manyText.text = manyText;

        //chestArea
        if (chestArea != null)
        {
            if (chestObject != null)
            {
                // Any chest from an earlier Show is removed before a new one is loaded.
                Object.Destroy(chestObject);
            }
            string abname = "UI_AB_GachaChest.unity3d";
            // The chest only loads when this bundle is listed in the patcher's version table.
            // Otherwise the area stays empty.
            if (DorvimexAssetBundlePatcher_New.Instance.newBundleVersion.bundleVersions.ContainsKey(abname))
            {
                SingleBundleVersion bundleData = DorvimexAssetBundlePatcher_New.Instance.newBundleVersion.bundleVersions[abname];
                StartCoroutine(DorvimexAssetBundleReader.LoadAssetBundleNew(abname, bundleData.version, bundleData.crcCode, true, onLoadABDone, null));
            }
        }

        txtTitle.text = one.getName;
        base.Show(true);
    }

    private void onLoadABDone(string abName)
    {
        // The prefab is chosen by the single-buy entry's chest name, which fills the path pattern.
        GameObject prefab = DorvimexAssetBundleReader.LoadAsset<GameObject>(one.chestObjectName, "Assets/Media/UI/GachaChest/{0}.prefab", abName);

		chestObject = GameObject.Instantiate(prefab);
        chestObject.transform.SetParent(chestArea);
        // The position and scale are reset after parenting, so the model sits at the centre of
        // chestArea at its own size.
        chestObject.transform.localPosition = Vector3.zero;
        chestObject.transform.localScale = Vector3.one;
        if (chestObject.GetComponent<EventGachaChest>() != null && one.mappingHero != null)
        {
            // Only chests with an EventGachaChest component get the entry's mapped hero.
            chestObject.GetComponent<EventGachaChest>().SetHero(one.mappingHero);
        }
    }

    public void BlackBackground_OnClick()
    {
        Hide(true);
    }

    public void OnOneButtonClick()
    {
        Hide(true);
        // The popup hides before the purchase starts, and the current skip choice goes with it.
        subPanel.buyGacha(one, m_isSkipAnimation);
    }

    public void OnManyButtonClick()
    {
        Hide(true);
        subPanel.buyGacha(many, m_isSkipAnimation);
    }

    public void OnSkipAnimationToggle(bool isSkip)
    {
        m_isSkipAnimation = isSkip;
        // The choice is saved to the client cache right away, so it holds in later sessions.
        DataManager.Instance.clientPlayerData.isSkipAnimation = isSkip;
        DataManager.Instance.saveClientCacheData();
    }
    public void OnSkipAnimationTextClick()
    {
        // Setting isOn flips the Toggle and raises its value-changed event, so clicking the label
        // behaves like clicking the box.
        skipAnimationToggle.isOn = !skipAnimationToggle.isOn;
    }
}
