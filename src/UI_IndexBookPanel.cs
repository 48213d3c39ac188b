/*
 * Shows a tabbed scroll list of ten generated placeholder entries and loads one item prefab per
 * entry. OnShow builds fakeItemDic, activates the default tab and then runs the "A" tab click.
 * TabButton_OnClick maps a tab name to an itemType, and RenewContent stores it in m_sortType
 * before calling the inherited RenewData. getItemDataList picks entries from fakeItemDic according
 * to m_sortType, and setScrollViewItemData loads one IndexBookItem prefab under itemArea for each
 * entry in the inherited m_itemIndexToItemDataDict. Awake registers the static instance that
 * Instance returns.
 */
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class UI_IndexBookPanel : UI_RefreshScrollView_TabPanel<UI_IndexBookPanel.fakeItem>
{
    public GameObject itemPrefab;
    public Transform itemArea;

    private int ActiveDefaultTabButtonIndex;

    private List<GameObject> itemList = new List<GameObject>();

    public struct fakeItem
    {
        public Sprite image;
        public Sprite frame;
        public itemType type;
        public string name;
    }

    #region enum
    public enum itemType
    {
        A,
        B,
        C
    }
    #endregion

    #region static instance
    private static UI_IndexBookPanel m_instance;
    #endregion

    #region instance getter
    /// <summary>
    /// Returns the instance stored by Awake and asks UI_MainUIManager.tryGetInstance only while
    /// that field is still null.
    /// </summary>
    public static UI_IndexBookPanel Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_IndexBookPanel>();
            }
            return m_instance;
        }
    }
    #endregion

    #region override
    public override void TabButton_OnClick(string typeName)
    {
        // Tab names other than "A", "B" and "C" fall through and leave the current content
        // unchanged. Each case goes through the static Instance, so it acts on the panel that was
        // registered last.
        switch (typeName)
        {
            case "A":
                Instance.RenewContent(itemType.A);
                break;
            case "B":
                Instance.RenewContent(itemType.B);
                break;
            case "C":
                Instance.RenewContent(itemType.C);
                break;
        }
    }

    protected override void setScrollViewItemData()
    {
        ListTool.resetList(itemList);
        // Only GameObjects are created here, one per entry. No fakeItem data is handed to the
        // loaded objects.
        for (int i = 0; i < m_itemIndexToItemDataDict.Count; i++)
        {
            GameObject goItem = UI_PrefabLoader.Load(PrefabName.IndexBookItem, itemArea.gameObject, GetType());
            itemList.Add(goItem);
        }
    }

    protected override List<fakeItem> getItemDataList()
    {
        Dictionary<int, fakeItem> dictionary = new Dictionary<int, fakeItem>();
        // With the ten generated entries, A returns all ten and B returns the four whose type is A
        // (i = 0, 3, 6, 9). C matches no case, so its list is empty.
        switch (m_sortType)
        {
            case itemType.A:
                dictionary = this.fakeItemDic;
                break;
            case itemType.B:
                foreach (KeyValuePair<int, fakeItem> kdp in this.fakeItemDic)
                {
                    if (kdp.Value.type == itemType.A)
                    {
                        dictionary.Add(kdp.Key, kdp.Value);
                    }
                }
                break;
        }
        // The list follows the dictionary's enumeration order and is not sorted by key.
        return dictionary.Values.ToList();
    }

    public void onClickItem()
    {

        PlayerData pd = DataManager.Instance.GetPlayerData;
        // Shows the first of the player's items in the equipment popup. If the item dictionary is
        // empty, the [0] index throws.
        var entityList = pd.itemDictionary.Values.ToList();
        UI_EquipmentPopUp.Instance.Show(entityList[0]);

    }

    public override void Item_OnClick(int index, GameObject item)
    {

    }

    #endregion

    #region MonoBehaviour
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    void Awake()
    {
        m_instance = this;
    }

    protected override void OnShow()
    {
        base.OnShow();

        // fakeData must run before the tab click, because getItemDataList reads fakeItemDic.
        fakeData();

        // ActiveDefaultTabButtonIndex is private and is not assigned in this class, so it holds 0
        // here.
        ActiveTabButton(ActiveDefaultTabButtonIndex);
        itemDataDic = new Dictionary<int, fakeItem>();
        TabButton_OnClick("A");
    }

    #endregion

    #region fake data
    Dictionary<int, fakeItem> itemDataDic;
    public void fakeData()
    {
        // A new dictionary is made on each call, so showing the panel again does not hit a
        // duplicate-key exception when keys 0 to 9 are added.
        this.fakeItemDic = new Dictionary<int, fakeItem>();
        for (int i = 0; i < 10; i++)
        {
            fakeItem dic = new fakeItem();
            // Types cycle A, B, C by i % 3, which gives four A entries and three each of B and C.
            // For example, i = 4 gives type B, the name "1" and the sprite key "pic3001".
            dic.type = (itemType)(i % 3);
            Sprite icon;
            Sprite grade;
            ImageLoader.LoadItemPicAandFrame("pic300" + (i % 3).ToString(), string.Empty, out icon, out grade);
            dic.image = icon;
            dic.frame = grade;
            dic.name = (i % 3).ToString();
            this.fakeItemDic.Add(i, dic);
        }
    }

    #endregion

    #region data manage
    private Dictionary<int, fakeItem> fakeItemDic;
    private itemType m_sortType;
    

    public void RenewContent(itemType type)
    {
        this.m_sortType = type;
        RenewData();
    }

    #endregion

    #region UIWidget
    public UIWidgetConfig CreateConfig()
    { 
        return new UIWidgetConfig(this);
    }
    #endregion
}
