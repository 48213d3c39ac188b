/*
 * Shows a scrollable rules popup whose title and body come either from a table of content keys,
 * chosen by the ruleOwner value, or from strings the caller passes in. Callers pick the source
 * through one of the two Show overloads, which store the choice in ruleScene before the popup
 * opens. OnShow then calls RenewData, which scrolls back to the top and fills both texts. The
 * close button and the background click both hide the panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_RulePopUpPanel : MultiUIPopUpPanel, IBlackGroundOnClick
{
    /// <summary>
    /// Numbers are explicit only where they jump: 8 is unused, so GuildRival is 9 and RealPVP
    /// follows as 10. Dynamic at 100 marks text passed in directly instead of looked up.
    /// </summary>
    public enum ruleOwner
    {
        PvP,                //0
        Farquest,           //1
        DailyBonus,         //2
        pvp2,               //3
        Enchant,            //4
        Coop,               //5
        HeroAwake,          //6
        TutorialMission,    //7
        GuildRival = 9,     //9
        RealPVP,            //10
        Dynamic = 100       //100
    }

    public ScrollRect ScrollView;
    public Text Content;
    public Text title;

    public ruleOwner ruleScene;

    private static UI_RulePopUpPanel m_instance = null;
    /// <summary>
    /// Used only when ruleScene is Dynamic, and kept across shows until the string overload
    /// replaces them.
    /// </summary>
    private string dynamicTitle = string.Empty;
    private string dynamicContent = string.Empty;
    /// <summary>
    /// Returns the instance registered in Awake, or asks UI_MainUIManager for one if it is needed
    /// before Awake has run. OnDestroy clears it so a destroyed panel is not handed out.
    /// </summary>
    public static UI_RulePopUpPanel Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_RulePopUpPanel>();
            }
            return m_instance;
        }
    }

    public void Show(ruleOwner r)
    {
        // Set before Show() so that any refresh Show() triggers reads this owner instead of the
        // previous one.
        ruleScene = r;
        Show();
    }

    public void Show(string title, string content)
    {
        // Switching to Dynamic makes RenewData skip the content table and use the two strings
        // stored here.
        ruleScene = ruleOwner.Dynamic;
        dynamicTitle = title;
        dynamicContent = content;
        Show();
    }

    private void Awake()
    {
        m_instance = this;
    }

    private void OnDestroy()
    {
        m_instance = null;
    }

    protected override void OnShow()
    {
        base.OnShow();
        RenewData();
    }

    public override void RenewData()
    {
        // A normalized position of 1 is the top of the ScrollRect, so each refresh starts at the
        // first line.
        ScrollView.verticalNormalizedPosition = 1.0f;

        // Each branch reads a Title and Content key pair for one owner. A value with no branch,
        // such as a cast of 8, leaves the texts from the previous show in place.
        if (ruleScene == ruleOwner.PvP)
        {
            title.text = PanelContentExcelManager.GetContentText("Rule_PvPTitle");
            Content.text = PanelContentExcelManager.GetContentText("Rule_PvPContent");
        }
        else if (ruleScene == ruleOwner.Farquest)
        {
            title.text = PanelContentExcelManager.GetContentText("Rule_FarquestTitle");
            Content.text = PanelContentExcelManager.GetContentText("Rule_FarquestContent");
        }
        else if (ruleScene == ruleOwner.DailyBonus)
        {
            title.text = PanelContentExcelManager.GetContentText("Rule_DailyBonusTitle");
            Content.text = PanelContentExcelManager.GetContentText("Rule_DailyBonusContent");
        }
        else if (ruleScene == ruleOwner.pvp2)
        {
            title.text = PanelContentExcelManager.GetContentText("Rule_PvP2Title");
            Content.text = PanelContentExcelManager.GetContentText("Rule_PvP2Content");
        }
        else if(ruleScene == ruleOwner.Enchant)
        {
            title.text = PanelContentExcelManager.GetContentText("Rule_EnchantTitle");
            Content.text = PanelContentExcelManager.GetContentText("Rule_EnchantContent");
        }
        else if (ruleScene == ruleOwner.Coop)
        {
            title.text = PanelContentExcelManager.GetContentText("Rule_CoopTitle");
            Content.text = PanelContentExcelManager.GetContentText("Rule_CoopContent");
        }
        else if (ruleScene == ruleOwner.HeroAwake)
        {
            title.text = PanelContentExcelManager.GetContentText("Rule_HeroAwakeTitle");
            Content.text = PanelContentExcelManager.GetContentText("Rule_HeroAwakeContent");
        }

        else if (ruleScene == ruleOwner.TutorialMission)
        {
            title.text = PanelContentExcelManager.GetContentText("Rule_TutorialMission_Title");
            Content.text = PanelContentExcelManager.GetContentText("Rule_TutorialMission_Content");
        }
        else if(ruleScene == ruleOwner.GuildRival)
        {
            title.text = PanelContentExcelManager.GetContentText("Rule_GuildRival_Title");
            Content.text = PanelContentExcelManager.GetContentText("Rule_GuildRival_Content");
        }
        else if (ruleScene == ruleOwner.RealPVP)
        {
            title.text = PanelContentExcelManager.GetContentText("Rule_RealPVP_Title");
            Content.text = PanelContentExcelManager.GetContentText("Rule_RealPVP_Content");
        }

        else if (ruleScene == ruleOwner.Dynamic)
        {
            title.text = dynamicTitle;
            Content.text = dynamicContent;
        }
    }

    protected override void OnHide()
    {
        base.OnHide();
        StopScrollView(ScrollView);
    }

    public void CloseButton_OnClick()
    {
        Hide();
    }

    /// <summary>
    /// The background click from IBlackGroundOnClick closes the panel the same way the close button
    /// does.
    /// </summary>
    public void BlackBackground_OnClick()
    {
        Hide();
    }
}
