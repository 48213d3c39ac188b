/*
 * Edits a SigilFilterInput in a pop-up and tests sigils against it. Initialize fills each
 * FilterGroup with (label, filter string) pairs from the sigil tables and the two sort enums. Show
 * binds the caller's input object and callback, and RenewData copies that input into the controls.
 * OnConfirmButtonClick writes the controls back into the same object, saves the client cache,
 * calls the callback and hides. Show must run before confirming, since confirming writes into the
 * bound input; isSigilAvailable then filters sigils with the saved settings, where an empty list
 * puts no limit on that attribute.
 */
using System;
using System.Collections.Generic;
using Dorvimex.Core.Data;
using Dorvimex.Core.DataStructures;
using ProtoBuf;
using UnityEngine;
using UnityEngine.UI;
using Dorvimex.Game.Entity;

/// <summary>
/// 石碑過濾器視窗
/// </summary>
public class UI_SigilFilterPopUp : MultiUIPopUpPanel, IBlackGroundOnClick
{
    /// <summary>
    /// Awake sets this cache and OnDestroy clears it; until Awake has run, the getter fetches the
    /// panel from UI_MainUIManager.
    /// </summary>
    private static UI_SigilFilterPopUp m_instance = null;
    public static UI_SigilFilterPopUp Instance
    {
        get
        {
            if (m_instance == null)
                m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_SigilFilterPopUp>();
            return m_instance;
        }
    }

    public Text titleText;

    public FilterGroup starFilter;
    public FilterGroup rarityFilter;
    public FilterGroup categoryFilter;
    public FilterGroup positionFilter;

    public InputField minRankInput;
    public InputField maxRankInput;
    public InputField searchInput;

    public FilterGroup sortingGroup;
    public FilterGroup sortingOrder;

    private Action<SigilFilterInput> onConfirmCallback;
    private SigilFilterInput myInput;

    void Awake()
    {
        m_instance = this;
    }

    void OnDestroy()
    {
        m_instance = null;
    }
    
    public override void Initialize()
    {
        base.Initialize();

        // Each tuple pairs what the button shows with the filter string stored in the input lists.
        // Star labels format the "Sigil_Star" content text with the star id.
        List<DorvimexTuple<string, string>> starFilterList = new List<DorvimexTuple<string, string>>();
        string starFilterName = PanelContentExcelManager.GetContentText("Sigil_Star");
        foreach (SigilStarExcelEntity sigilStarExcelEntity in DataWithIDManager<SigilStarExcelEntity, int>.Instance.GetList)
        {
            starFilterList.Add(new DorvimexTuple<string, string>(string.Format(starFilterName, sigilStarExcelEntity.id), sigilStarExcelEntity.GetFilterString));
        }
        starFilter.Init(starFilterList, null, 25f);
        
        List<DorvimexTuple<string, string>> rarityFilterList = new List<DorvimexTuple<string, string>>();
        foreach (SigilRarityExcelEntity sigilRarityExcelEntity in DataWithIDManager<SigilRarityExcelEntity, int>.Instance.GetList)
        {
            rarityFilterList.Add(new DorvimexTuple<string, string>(sigilRarityExcelEntity.getName, sigilRarityExcelEntity.GetFilterString));
        }
        rarityFilter.Init(rarityFilterList, null, 25f);
        
        List<DorvimexTuple<string, string>> categoryFilterList = new List<DorvimexTuple<string, string>>();
        foreach (SigilCategoryExcelEntity sigilCategoryExcelEntity in SigilCategoryExcelManager.Instance.GetList)
        {
            categoryFilterList.Add(new DorvimexTuple<string, string>(sigilCategoryExcelEntity.sigilPic, sigilCategoryExcelEntity.GetFilterString));
        }
        // Category and position buttons pass ImageLoader.LoadSigilPic, so their first tuple item
        // is a picture name rather than text.
        categoryFilter.Init(categoryFilterList, ImageLoader.LoadSigilPic, 50f);
        
        List<DorvimexTuple<string, string>> positionFilterList = new List<DorvimexTuple<string, string>>();
        foreach (SigilPositionExcelEntity sigilPositionExcelEntity in SigilPositionExcelManager.Instance.GetList)
        {
            positionFilterList.Add(new DorvimexTuple<string, string>(sigilPositionExcelEntity.positionPic, sigilPositionExcelEntity.GetFilterString));
        }
        positionFilter.Init(positionFilterList, ImageLoader.LoadSigilPic, 40f);
        
        // These listeners keep the two rank fields inside the rank table and in order while the
        // user types.
        minRankInput.onValueChanged.AddListener(OnMinRankValueChanged);
        maxRankInput.onValueChanged.AddListener(OnMaxRankValueChanged);
        
        List<DorvimexTuple<string, string>> sortingGroupList = new List<DorvimexTuple<string, string>>();
        // The enum member name is both the content-text key and the stored value, so RenewData can
        // select by ToString and OnConfirmButtonClick can Enum.Parse it back.
        string[] numArray = Enum.GetNames(typeof(SigilSortingType));
        for (int index = 0; index < numArray.Length; ++index)
        {
            string sName = numArray[index];
            string contentText = PanelContentExcelManager.GetContentText(sName);
            sortingGroupList.Add(new DorvimexTuple<string, string>(contentText, sName));
        }
        sortingGroup.Init(sortingGroupList, null, 25f);
        
        List<DorvimexTuple<string, string>> sortingOrderList = new List<DorvimexTuple<string, string>>();
        string[] arrayType = Enum.GetNames(typeof(SigilSortingOrder));
        for (int index = 0; index < arrayType.Length; ++index)
        {
            string sName = arrayType[index];
            string contentText = PanelContentExcelManager.GetContentText(sName);
            sortingOrderList.Add(new DorvimexTuple<string, string>(contentText, sName));
        }
        sortingOrder.Init(sortingOrderList, null, 25f);

        RenewData();
    }
    
    public void Show(string titleString, SigilFilterInput myInput, Action<SigilFilterInput> onConfirmCallback)
    {
        this.titleText.text = titleString;
        this.onConfirmCallback = onConfirmCallback;
        // The caller's object is changed in place on confirm, so the caller sees the new settings
        // even without a callback.
        this.myInput = myInput;
        base.Show(true);
        RenewData();
    }

    /// <summary>
    /// 更新畫面
    /// </summary>
    public override void RenewData()
    {
        base.RenewData();
        starFilter.SelectingValueList = myInput.starList;
        rarityFilter.SelectingValueList = myInput.rarityList;
        categoryFilter.SelectingValueList = myInput.categoryList;
        positionFilter.SelectingValueList = myInput.positionList;
        minRankInput.text = myInput.minRank.ToString();
        maxRankInput.text = myInput.maxRank.ToString();
        searchInput.text = myInput.searchString;
        // Each sort group is given a one-element list holding the current enum name.
        sortingGroup.SelectingValueList = new List<string>()
        {
            myInput.sigilSortingType.ToString()
        };
        sortingOrder.SelectingValueList = new List<string>()
        {
            myInput.sigilSortingOrder.ToString()
        };
    }

    /// <summary>
    /// 重製按鈕顯示
    /// </summary>
    public void OnResetButtonClick()
    {
        // Only the controls go back to the defaults; myInput keeps its settings until confirm, so
        // closing afterwards through the background loses the reset.
        SigilFilterInput sigilFilterInput = new SigilFilterInput();
        starFilter.SelectingValueList = sigilFilterInput.starList;
        rarityFilter.SelectingValueList = sigilFilterInput.rarityList;
        categoryFilter.SelectingValueList = sigilFilterInput.categoryList;
        positionFilter.SelectingValueList = sigilFilterInput.positionList;
        minRankInput.text = sigilFilterInput.minRank.ToString();
        maxRankInput.text = sigilFilterInput.maxRank.ToString();
        searchInput.text = sigilFilterInput.searchString;
        sortingGroup.SelectingValueList = new List<string>()
        {
            sigilFilterInput.sigilSortingType.ToString()
        };
        sortingOrder.SelectingValueList = new List<string>()
        {
            sigilFilterInput.sigilSortingOrder.ToString()
        };
    }

    /// <summary>
    /// 確認按鈕顯示
    /// </summary>
    public void OnConfirmButtonClick()
    {
        myInput.starList = starFilter.SelectingValueList;
        myInput.rarityList = rarityFilter.SelectingValueList;
        myInput.categoryList = categoryFilter.SelectingValueList;
        myInput.positionList = positionFilter.SelectingValueList;
        // A cleared rank field keeps the bound it had.
        int rank;
        // Text that does not parse leaves the earlier bound in place.
        if (int.TryParse(minRankInput.text, out rank))
            myInput.minRank = rank;
        if (int.TryParse(maxRankInput.text, out rank))
            myInput.maxRank = rank;
        myInput.searchString = searchInput.text;
        // Uses the first selected name in each sort group, so each group must hold at least one
        // selection when confirming.
        myInput.sigilSortingType = (SigilSortingType) Enum.Parse(typeof(SigilSortingType), sortingGroup.SelectingValueList[0]);
        myInput.sigilSortingOrder = (SigilSortingOrder) Enum.Parse(typeof(SigilSortingOrder), sortingOrder.SelectingValueList[0]);
        
        // The input is saved after it is updated and before the callback runs.
        DataManager.Instance.saveClientCacheData();
        
        if (onConfirmCallback != null)
            onConfirmCallback(myInput);
        
        Hide(true);
    }

    public void OnMinRankValueChanged(string value)
    {
        // Text that is not a whole number, such as a cleared field, is left as it is.
        int minRank, maxRank;
        // Both fields must parse, because each bound depends on the other.
        if (!int.TryParse(minRankInput.text, out minRank) || !int.TryParse(maxRankInput.text, out maxRank))
            return;
        // The upper limit is the smaller of the last rank index and the current maximum. With 16
        // rank rows and max 10, typing 20 becomes 10, and typing -3 becomes 0.
        minRank = Mathf.Clamp(minRank, 0, Mathf.Min(DataWithIDManager<SigilRankExcelEntity, int>.Instance.GetList.Count - 1, maxRank));
        minRankInput.text = minRank.ToString();
    }

    public void OnMaxRankValueChanged(string value)
    {
        int minRank, maxRank;
        if (!int.TryParse(minRankInput.text, out minRank) || !int.TryParse(maxRankInput.text, out maxRank))
            return;
        // The lower limit is the minimum, never below 0, and the upper limit is the last rank
        // index. With min 5, typing 3 becomes 5, and with 16 rows, typing 99 becomes 15.
        maxRank = Mathf.Clamp(maxRank, Mathf.Max(0, minRank), DataWithIDManager<SigilRankExcelEntity, int>.Instance.GetList.Count - 1);
        maxRankInput.text = maxRank.ToString();
    }

    /// <summary>
    /// Hides without applying anything, so the bound input keeps its earlier values.
    /// </summary>
    public void BlackBackground_OnClick()
    {
        Hide(true);
    }
}

/// <summary>
/// The ProtoMember numbers are protobuf field tags. Changing them stops earlier saved cache data
/// from mapping onto these fields.
/// </summary>
[ProtoContract]
public class SigilFilterInput
{
    [ProtoMember(10)]
    public List<string> starList = new List<string>();

    [ProtoMember(20)]
    public List<string> rarityList = new List<string>();

    [ProtoMember(30)]
    public List<string> categoryList = new List<string>();

    [ProtoMember(40)]
    public List<string> positionList = new List<string>();

    [ProtoMember(50)]
    public int minRank = 0;

    /// <summary>
    /// This default duplicates the one in Reset, which the constructor applies anyway.
    /// </summary>
    [ProtoMember(60)]
    public int maxRank = 15;

    [ProtoMember(70)]
    public string searchString = string.Empty;
    
    [ProtoMember(80)]
    public SigilSortingType sigilSortingType;
    
    [ProtoMember(90)]
    public SigilSortingOrder sigilSortingOrder;

    /// <summary>
    /// Calls Reset, so a new input starts with empty lists, ranks 0 to 15, an empty search, and
    /// rank sorting in decreasing order.
    /// </summary>
    public SigilFilterInput()
    {
        Reset();
    }
    
    /// <summary>
    /// 重置讀取資訊
    /// </summary>
    public void Reset()
    {
        starList = new List<string>();
        rarityList = new List<string>();
        categoryList = new List<string>();
        positionList = new List<string>();
        minRank = 0;
        maxRank = 15;
        searchString = string.Empty;
        sigilSortingType = SigilSortingType.SigilSorting_Rank;
        sigilSortingOrder = SigilSortingOrder.SigilSorting_Decreasing;
    }
    
    /// <summary>
    /// 判斷石碑是否符合輸入條件
    /// </summary>
    public bool isSigilAvailable(SigilDBEntity sigil)
    {
        // Within one list, a match on any value passes. Across attributes, every non-empty list
        // must match.
        if (starList.Count > 0 && !starList.Contains(sigil.starExcel.GetFilterString))
            return false;
        if (rarityList.Count > 0 && !rarityList.Contains(sigil.rarityExcel.GetFilterString))
            return false;
        if (categoryList.Count > 0 && !categoryList.Contains(sigil.categoryExcel.GetFilterString))
            return false;
        if (positionList.Count > 0 && !positionList.Contains(sigil.positionExcel.GetFilterString))
            return false;
        // Both bounds are inclusive: with min 2 and max 5, rank 5 passes and rank 6 fails.
        if (sigil.rank < minRank || sigil.rank > maxRank)
            return false;
        // An empty search string is contained in every string, so it passes any sigil with at
        // least one search string. A sigil with no search strings always fails, and the match is
        // case-sensitive.
        if (!sigil.GetFilterSearchStringList().Exists(s => s.Contains(searchString)))
            return false;

        return true;
    }
}
