/*
 * Shows a popup for one arena rank row. Each call clears the item grid, loads the row's back and
 * front trophy sprites, adds one item icon for each entering bonus, then shows the popup. Pressing
 * an icon opens an item tooltip, and releasing it closes every tooltip. Hiding the popup, whether
 * from the black background or from elsewhere, notifies the PVP win result popup.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using Dorvimex.Game.Entity;

public class UI_PVPTrophyBonusPopup : MultiUIPopUpPanel, IBlackGroundOnClick
{     //블랙배경 누르면 종료
    /// <summary>
    /// Static handle set in Awake and cleared in OnDestroy; when it is null, the Instance getter
    /// asks the main UI manager for one.
    /// </summary>
    private static UI_PVPTrophyBonusPopup m_instance;
    public Image imgTrophyPic;
    public Image imgTrophyLevel;
    public GridLayoutGroup grid;

    public static UI_PVPTrophyBonusPopup Instance
    {
        get
        {
            if (m_instance == null)
                m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_PVPTrophyBonusPopup>();
            return m_instance;
        }
    }

    void Awake()
    {
        m_instance = this;
    }

    void OnDestroy()
    {
        m_instance = null;
    }

    public void show(ArenaRankExcelEntity excel)
    {
        //아이템 오브젝트를 초기화.
        MultiUIPanelBase.DestroyAllChildGameObject(grid.gameObject);

        imgTrophyPic.sprite = ImageLoader.LoadOtherPic(excel.picBack);
        imgTrophyLevel.sprite = ImageLoader.LoadOtherPic(excel.picFront);
        
        foreach (ItemDBEntity a in excel.enteringBonus)
        {
            ItemObject itemObj = UI_PrefabLoader.Load(PrefabName.ItemObject, grid.gameObject, this.GetType()).GetComponent<ItemObject>();
            itemObj.setItem(a);
            itemObj.setDisplayParameter(true, true, true, true);
            // The click slot is null and only press and release are wired, so the tooltip is
            // visible just while the icon is held down.
            itemObj.setCallback(null, DropItem_OnPointerDown, DropItem_OnPointerUp);
        }

        Show(true);
    }

    public void DropItem_OnPointerDown(ItemObject itemObj)
    {
        //아이템 툴팁 열기.
        RectTransform itemObjRect = itemObj.GetComponent<RectTransform>();
        NewToolTipContent_Item content = NewToolTip.instance.getContent<NewToolTipContent_Item>();
        content.item = itemObj.item;
        NewToolTip.instance.Show(itemObjRect, content, new List<ToolTipSide>() { ToolTipSide.Top, ToolTipSide.Right, ToolTipSide.Left, ToolTipSide.CenterOfRect, ToolTipSide.CenterOfScreen });
    }

    public void DropItem_OnPointerUp(ItemObject itemObj)
    {
        //아이템 툴팁 닫기.
        NewToolTip.instance.closeAll();
    }

    protected override void OnShow()
    {
        base.OnShow();
    }

    protected override void OnHide()
    {
        base.OnHide();

        // This runs on every hide, so the win result popup is told this popup closed however the
        // hide was triggered.
        UI_PVPResultWinPopup.Instance.onClosePopup();
    }
    #region IBlackGround function

    public void BlackBackground_OnClick()
    {
        Hide();
    }

    #endregion
}
