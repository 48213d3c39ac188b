/*
 * Runs a popup for choosing which sigil a hero wears in one position. The left side shows the
 * equipped sigil and the one clicked, and the right grid lists the other candidates for that
 * position. Show wires both detail areas' callbacks into this popup and loads a config of hero and
 * position. OnLoadConfig stores the hero and position, clears the selection and calls RenewData,
 * which rebuilds both sides. A general success from equip, rank-up, disassemble or sell refreshes
 * the hero detail panel and this popup.
 */
using Dorvimex.Core.DataStructures;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;
using UnityEngine;
using UnityEngine.UI;

public class UI_SigilEquipPopUp : MultiUIPopUpPanel, IBlackGroundOnClick
{
    /// <summary>
    /// view
    /// </summary>
    public GridLayoutGroup sigilGrid;
    public UI_SigilDetailArea currentSigilArea;
    public UI_SigilDetailArea selectingSigilArea;
    private HeroDBEntity m_currentHero;
    private SigilDBEntity m_currentItem;
    private SigilDBEntity m_selectingItem;
    private string m_equipPos = string.Empty;

    /// <summary>
    /// self
    /// </summary>
    private static UI_SigilEquipPopUp _instance;
    /// <summary>
    /// Awake sets the instance and OnDestroy clears it. Before any Awake, the getter asks the main
    /// UI manager for one.
    /// </summary>
    public static UI_SigilEquipPopUp Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = UI_MainUIManager.Instance.tryGetInstance<UI_SigilEquipPopUp>();
            }
            return _instance;
        }
    }
    private void Awake()
    {
        _instance = this;
    }

    private void OnDestroy()
    {
        _instance = null;
    }

    #region config

    public UIWidgetConfig CreateConfig(HeroDBEntity hero, string sigilPos)
    {
        var result = new UIWidgetConfig(this);
        result.paramList.Add(hero);
        result.paramList.Add(sigilPos);
        return result;

    }

    /// <summary>
    /// An empty param list leaves state unchanged. Otherwise index 0 must be the hero and index 1
    /// the position, the order CreateConfig writes. SaveConfig writes the same pair back, so a
    /// restore reloads hero and position but not the clicked selection.
    /// </summary>
    protected override void OnLoadConfig(UIWidgetConfig config)
    {
        base.OnLoadConfig(config);
        if (config.paramList.Count > 0)
        {
            var hero = config.GetParamter<HeroDBEntity>(0);
            m_currentHero = hero;
            var sigilPos = config.GetParamter<string>(1);
            m_equipPos = sigilPos;
            m_selectingItem = null;
            RenewData();
        }
    }

    public override UIWidgetConfig SaveConfig()
    {
        var result = CreateConfig(m_currentHero, m_equipPos);
        return result;
    }

    #endregion

    #region public method

    public void Show(HeroDBEntity hero, string equipPos)
    {
        currentSigilArea.SetCallback(OnSigilEquipCallback, OnSigilRankUpCallback, OnSigilDisassembleCallback, OnSigilSellCallback);
        selectingSigilArea.SetCallback(OnSigilEquipCallback, OnSigilRankUpCallback, OnSigilDisassembleCallback, OnSigilSellCallback);
        this.LoadConfig(this.CreateConfig(hero, equipPos));
        base.Show(true);
    }

    #endregion

    #region 左部分
    private void renewLeft()
    {
        if (m_currentItem != null)
        {
            currentSigilArea.Show(m_currentItem, m_currentHero);
        }
        else
        {
            currentSigilArea.Hide();
        }

        if (m_selectingItem != null)
        {
            selectingSigilArea.Show(m_selectingItem, m_currentHero);
        }
        else
        {
            selectingSigilArea.Hide();
        }
    }
    #endregion

    #region 右部分

    public void renewRight()
    {
        DestroyAllChildGameObject(sigilGrid.gameObject);
        var filter = DataManager.Instance.clientPlayerData.sigilFilterInput;
        // Candidates are the player's sigils in this position that are not attached to the current
        // hero. They are sorted with the client's saved filter order and type, calling CompareTo
        // on y with x, which swaps the usual operand order.
        var sigilList = DataManager.Instance.GetPlayerData.sigilList.FindAll(s => s.position == m_equipPos && s.heroKey != m_currentHero.heroKey);
        sigilList.Sort((x, y) => y.CompareTo(filter.sigilSortingOrder, filter.sigilSortingType, x));
        foreach (var item in sigilList)
        {
            var sigilObject = UI_PrefabLoader.Load(PrefabName.SigilObject, this.sigilGrid.gameObject, this.GetType()).GetComponent<SigilObject>();
            sigilObject.setItem(item);
            sigilObject.setCallback(OnSigilClick);
        }
    }
    #endregion

    public override void RenewData()
    {
        base.RenewData();
        m_currentItem = null;
        // When nothing is equipped in this slot, m_currentItem stays null and the current area is
        // hidden.
        if (m_currentHero.sigilDic.ContainsKey(m_equipPos))
        {
            m_currentItem = m_currentHero.sigilDic[m_equipPos];
        }
        renewLeft();
        renewRight();
    }

    public void OnSigilClick(SigilObject sigil)
    {
        // A click changes only the left side; the right grid is not rebuilt.
        this.m_selectingItem = sigil.item;
        renewLeft();
    }

    public void OnSigilEquipCallback(SigilEquipResponse response)
    {
        if (response.result.IsGeneralSuccsess())
        {
            // Equip and sell clear the selection before refreshing. Rank-up and disassemble keep
            // m_selectingItem, so it is shown again after RenewData.
            UI_HeroDetailPanel.Instance.RenewHero(null);
            m_selectingItem = null;
            RenewData();
        }
    }

    public void OnSigilDisassembleCallback(SigilDisassembleResponse response)
    {
        if (response.result.IsGeneralSuccsess())
        {
            UI_HeroDetailPanel.Instance.RenewHero(null);
            RenewData();
        }
    }

    private void OnSigilRankUpCallback(SigilRankUpResponse response)
    {
        if (response.result.IsGeneralSuccsess())
        {
            UI_HeroDetailPanel.Instance.RenewHero(null);
            RenewData();
        }
    }

    private void OnSigilSellCallback(SigilSellResponse response)
    {
        if (response.result.IsGeneralSuccsess())
        {
            UI_HeroDetailPanel.Instance.RenewHero(null);
            m_selectingItem = null;
            RenewData();
        }
    }

    #region IBlackGroundOnClick methods

    /// <summary>
    /// A click on the dimmed background closes the popup via Hide(true).
    /// </summary>
    public void BlackBackground_OnClick()
    {
        this.Hide(true);
    }

    #endregion
}
