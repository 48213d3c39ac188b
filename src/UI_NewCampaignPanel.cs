using System.Collections.Generic;
using System.Linq;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using UnityEngine;

/// <summary>
/// One chapter of a campaign episode with its stages; the arrows move between the chapters the
/// player has opened. Opened for a stage, the chapter of that stage shows with a hint on the stage.
/// </summary>
public class UI_NewCampaignPanel : MultiUIPanelBase
{
    private static UI_NewCampaignPanel m_instance;
    public static UI_NewCampaignPanel Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_NewCampaignPanel>();
            }
            return m_instance;
        }
    }

    public NewCampaignChapter chapterView;
    public GameObject hint;

    public string episodeId;
    public int currentChapter;

    /// <summary>
    /// The stage blocks of the chapter shown, by chapter and stage number.
    /// </summary>
    private Dictionary<int, Dictionary<int, GameObject>> m_stageBlocks = new Dictionary<int, Dictionary<int, GameObject>>();
    private int m_hintChapter = -1;
    private int m_hintStageId = -1;

    /// <summary>
    /// A chapter of -1 opens the last chapter the player can play; a stage of -1 shows no hint.
    /// </summary>
    public UIWidgetConfig CreateConfig(string episodeId, int currentChapter, int stageChapter, int stageId)
    {
        return new UIWidgetConfig(this, episodeId, currentChapter, stageChapter, stageId);
    }

    protected override void OnLoadConfig(UIWidgetConfig config)
    {
        base.OnLoadConfig(config);
        episodeId = config.GetParamter<string>(0);
        currentChapter = config.GetParamter<int>(1);
        m_hintChapter = config.GetParamter<int>(2);
        m_hintStageId = config.GetParamter<int>(3);
        if (currentChapter < 0)
        {
            currentChapter = getLastOpenChapter();
        }
        refreshData();
    }

    public override UIWidgetConfig SaveConfig()
    {
        return CreateConfig(episodeId, currentChapter, m_hintChapter, m_hintStageId);
    }

    public void refreshData()
    {
        SortedDictionary<int, CampaignChapterExcelEntity> chapters = CampaignChapterExcelManager.Instance.getChaptersInOneEpisode(episodeId);
        if (chapters == null || chapters.ContainsKey(currentChapter) == false)
        {
            return;
        }
        m_stageBlocks.Clear();
        chapterView.setData(chapters[currentChapter].ID);
        showHint();
    }

    public void addStageBlocks(GameObject stageBlock, int chapterId, int stageId)
    {
        if (m_stageBlocks.ContainsKey(chapterId) == false)
        {
            m_stageBlocks.Add(chapterId, new Dictionary<int, GameObject>());
        }
        m_stageBlocks[chapterId][stageId] = stageBlock;
    }

    public void CloseHint()
    {
        m_hintChapter = -1;
        m_hintStageId = -1;
        hint.SetActive(false);
    }

    public void onClick_PreviousChapter()
    {
        if (currentChapter > 1)
        {
            currentChapter--;
            refreshData();
        }
    }

    public void onClick_NextChapter()
    {
        if (currentChapter < getLastOpenChapter())
        {
            currentChapter++;
            refreshData();
        }
    }

    /// <summary>
    /// The hint sits on its stage's block while that stage's chapter is shown.
    /// </summary>
    private void showHint()
    {
        Dictionary<int, GameObject> blocks;
        GameObject block;
        if (m_hintChapter == currentChapter && m_stageBlocks.TryGetValue(currentChapter, out blocks) && blocks.TryGetValue(m_hintStageId, out block))
        {
            hint.transform.position = block.transform.position;
            hint.SetActive(true);
        }
        else
        {
            hint.SetActive(false);
        }
    }

    /// <summary>
    /// The last chapter of the episode that the chapter check lets the player into; the first
    /// chapter when none.
    /// </summary>
    private int getLastOpenChapter()
    {
        SortedDictionary<int, CampaignChapterExcelEntity> chapters = CampaignChapterExcelManager.Instance.getChaptersInOneEpisode(episodeId);
        if (chapters == null || chapters.Count == 0)
        {
            return 1;
        }
        int lastOpen = chapters.Keys.First();
        foreach (KeyValuePair<int, CampaignChapterExcelEntity> chapter in chapters)
        {
            CheckCampaignChapterGOP gop = new CheckCampaignChapterGOP(chapter.Value.ID);
            GameOPResultCode result = gop.execute(DataManager.Instance.GetPlayerData);
            if (result.IsGeneralSuccsess() || result == GameOPResultCode.ThisChapterHasNoQuotaToPlayable)
            {
                lastOpen = chapter.Key;
            }
        }
        return lastOpen;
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
