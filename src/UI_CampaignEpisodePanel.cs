/*
 * Shows one of three tabs for a location. The far quest tab hands off to its own panel, and the
 * other tabs list chapter buttons that switch to the campaign panel. The location id and tab index
 * come from a UIWidgetConfig and are saved back into one, so the panel reopens on the same tab.
 * Every tab change goes through RenewData, which rebuilds the grid from scratch.
 */
using System.Collections.Generic;
using Dorvimex.Game.Entity;
using UnityEngine;

/// <summary>
/// The episodes of one place, on one of three tabs: the chapters of the place's episodes (each
/// opens its information), the far quest, or the extra chapters.
/// </summary>
public class UI_CampaignEpisodePanel : MultiUIPanelBase
{
    /// <summary>
    /// The tabs by stage type: 0, 1 and 2.
    /// </summary>
    private static readonly string[] s_tabNames = { "Chapter", "FarQuest", "Extra" };

    private static UI_CampaignEpisodePanel m_instance;
    public static UI_CampaignEpisodePanel Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_CampaignEpisodePanel>();
            }
            return m_instance;
        }
    }

    public GameObject chapterGrid;
    public UI_NewFarQuestPanel farquest;

    /// <summary>
    /// Passed to getEpisodeByLocation, so it holds a location key, not a single episode.
    /// </summary>
    private string m_episodeId = string.Empty;
    /// <summary>
    /// Indexes s_tabNames and must stay 0, 1 or 2.
    /// </summary>
    private int m_stageType;

    public string getCurrentTabString
    {
        get
        {
            // Any stage type outside 0 to 2 throws here, and RenewData reads this first.
            return s_tabNames[m_stageType];
        }
    }

    public UIWidgetConfig CreateConfig(string episodeId, int stageType)
    {
        return new UIWidgetConfig(this, episodeId, stageType);
    }

    public override void Initialize()
    {
        base.Initialize();
        farquest.Initialize();
    }

    protected override void OnLoadConfig(UIWidgetConfig config)
    {
        base.OnLoadConfig(config);
        // Parameter order matches CreateConfig: 0 is the id and 1 is the stage type.
        m_episodeId = config.GetParamter<string>(0);
        m_stageType = config.GetParamter<int>(1);
        RenewData();
    }

    /// <summary>
    /// Opens the tab of the name and fills it again.
    /// </summary>
    public void refreshData(string tabName)
    {
        // For example, "Extra" gives 2. An unknown name gives -1, which keeps the current tab, but
        // the data is still refreshed.
        int stageType = System.Array.IndexOf(s_tabNames, tabName);
        if (stageType >= 0)
        {
            m_stageType = stageType;
        }
        RenewData();
    }

    public override void RenewData()
    {
        base.RenewData();
        // On the far quest tab, the chapter grid is hidden and the far quest panel does its own
        // refresh, so the grid is left as it was.
        bool isFarQuest = getCurrentTabString == "FarQuest";
        farquest.gameObject.SetActive(isFarQuest);
        chapterGrid.SetActive(!isFarQuest);
        if (isFarQuest)
        {
            farquest.RenewData();
            return;
        }

        // Lists every chapter of every episode at the location, episode by episode, in the order
        // the managers return them.
        DestroyAllChildGameObject(chapterGrid);
        foreach (CampaignEpisodeExcelEntity episode in CampaignEpisodeExcelManager.Instance.getEpisodeByLocation(m_episodeId))
        {
            foreach (CampaignChapterExcelEntity chapter in CampaignChapterExcelManager.Instance.getChaptersInOneEpisode(episode.episodeId).Values)
            {
                SpecialChapterPanel_SItem item = UI_PrefabLoader.Load(PrefabName.SpecialChapterPanel_SItem, chapterGrid, GetType()).GetComponent<SpecialChapterPanel_SItem>();
                item.SetParameter(chapter);
                item.onClickCallback = onClickChapter;
            }
        }
    }

    private void onClickChapter(SpecialChapterPanel_SItem item)
    {
        // Opens the campaign panel on the clicked chapter's own episode and chapter.
        UI_MainUIManager.Instance.switchPanels(PanelName.Campaign, true, episodeId: item.chapter.episodeId, currentChapter: item.chapter.chapterId);
    }

    public override UIWidgetConfig SaveConfig()
    {
        // Saves the current location and tab so that loading this config restores the same view.
        return CreateConfig(m_episodeId, m_stageType);
    }

    void Awake()
    {
        m_instance = this;
    }

    void OnDestroy()
    {
        m_instance = null;
    }
}
