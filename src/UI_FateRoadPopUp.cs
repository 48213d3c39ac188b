/*
 * Shows how far the player is toward the next campaign milestone and which reward items it grants.
 * setData must run before Show, because showData reads the stored progress, text and items.
 * Initialize records the progress bar's full size so each showing scales the bar as a fraction of
 * it. Show turns on the main view, turns off the animation object, fills the data and sets the
 * animator's FadeOut flag from the auto-hide setting; FadeEnd then calls Hide(false).
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.Entity;

public class UI_FateRoadPopUp : MultiUIPopUpPanel
{
    public Image BigPic;
    public GameObject itemGrid;
    public Image BarProgress;
    Vector2 originBarProgressSizeDelta = new Vector2();
    public Text BarContent;
    public Text Content;
    public GameObject Main;
    public GameObject animation;
    private static UI_FateRoadPopUp m_instance;

    private int m_nowProgress;
    private int m_goalProgress;
    private CampaignStageExcelEntity m_nextMilestone;
    private string m_stageCompleteText;
    private List<ItemDBEntity> m_itemList;
    private bool m_autoHide;
    public static UI_FateRoadPopUp Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_FateRoadPopUp>();
            }

            return m_instance;
        }
    }

    public override void Initialize()
    {
        // Kept so every showData scales from the full width rather than from a width already
        // shrunk.
        originBarProgressSizeDelta = BarProgress.rectTransform.sizeDelta;
        base.Initialize();
    }

    protected override void OnHide()
    {
        base.OnHide();
        // Any coroutine still running on this panel is stopped once it hides.
        StopAllCoroutines();
    }

    public void setAutoHide(bool auto)
    {
        m_autoHide = auto;
    }

    public void Show()
    {
        Main.SetActive(true);
        animation.SetActive(false);
        base.Show(true);
        showData();
        if (AnimationControl != null)
        {
            if (AnimationControl != null)
            {
            AnimationControl.SetBool("FadeOut",m_autoHide);
            }
        }
    }

    public override void RenewData()
    {

        base.RenewData();
    }

    public void setData(int nowProgress, int goalProgress, CampaignStageExcelEntity nextMilestone)
    {
        m_nowProgress = nowProgress;
        m_goalProgress = goalProgress;
        m_nextMilestone = nextMilestone;
        m_stageCompleteText = nextMilestone.getStageCompleteText;
        m_itemList = nextMilestone.stageCompleteItems;
    }

    private void showData()
    {
        BarContent.text = m_nowProgress + "/" + m_goalProgress;
        // Bar width is the full width times the progress ratio: with 3 of 10 and a 200-unit bar it
        // becomes 60 units, height unchanged.
        BarProgress.rectTransform.sizeDelta = new Vector2(originBarProgressSizeDelta.x * ((float)m_nowProgress / (float)m_goalProgress), originBarProgressSizeDelta.y);
        // Old reward icons are removed before one new ItemObject is made per reward item.
        MultiUIPanelBase.DestroyAllChildGameObject(itemGrid);

        ItemDBEntity sample = null;
        foreach (ItemDBEntity each in m_itemList)
        {
            // The first reward supplies the big picture and the name in the text, so the milestone
            // needs at least one reward item.
            if (sample == null)
            {
                sample = each;
            }
            GameObject itemObj = UI_PrefabLoader.Load(PrefabName.ItemObject, itemGrid, GetType());
            ItemObject script = itemObj.GetComponent<ItemObject>();
            script.setItem(each);
            script.setDisplayParameter(true, true, true, true);
            script.setCallback(clickItemObject, null, null);
        }
        BigPic.sprite = ImageLoader.LoadItemBigPicture(sample.excelData.itemPic);
        
        string originContent = PanelContentExcelManager.GetContentText("UI_FateRoadPopUp_Content");
        // The text gets the progress still missing, such as 10 - 3 = 7, and the first reward's
        // name.
        Content.text = string.Format(originContent, m_goalProgress - m_nowProgress, sample.excelData.getName);

    }

    IEnumerator autoHide()
    {
        yield return new WaitForSeconds(3);
    }

    public void FadeEnd()
    {
        Hide(false);
    }

    private void clickItemObject(ItemObject itemObj)
    {
        UI_ItemDescriptionPopUp.Instance.Show(itemObj.item);
    }
    public void BlackBackground_OnClick()
    {
            Hide(true);
    }

}
