/*
 * Rebuilds the stage grid whenever the panel's config loads or its data is renewed, walking each
 * chapter of the episode and then each stage of that chapter. One item is made per stage, with its
 * picture, star fill and clickability set from the player's progress. A click carries the item's
 * index, which m_stages turns back into its stage before the stage information opens.
 */
using System.Collections.Generic;
using Dorvimex.Game.Entity;
using Dorvimex.Game.IngameData;
using Dorvimex.Game.Utilities;

/// <summary>
/// The extra stages screen: the stages of the server's extra episode, each with its stars; a stage
/// the player's progress reaches opens its information.
/// </summary>
public class UI_ExtraStagePanel : MultiUIPanelBase
{
    public const string EPISODE_ID = "ServerExtraStage";

    private static UI_ExtraStagePanel m_instance;
    public static UI_ExtraStagePanel Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_ExtraStagePanel>();
            }
            return m_instance;
        }
    }

    public UnityEngine.GameObject stageGrid;

    /// <summary>
    /// Entry i is the stage of the grid's item i, because each item is given the count before its
    /// stage is added; it is cleared with the grid so indexes restart at zero.
    /// </summary>
    private List<CampaignStageExcelEntity> m_stages = new List<CampaignStageExcelEntity>();

    protected override void OnLoadConfig(UIWidgetConfig config)
    {
        base.OnLoadConfig(config);
        RenewData();
    }

    public override void RenewData()
    {
        base.RenewData();
        PlayerData playerData = DataManager.Instance.GetPlayerData;
        DestroyAllChildGameObject(stageGrid);
        m_stages.Clear();
        foreach (CampaignChapterExcelEntity chapter in CampaignChapterExcelManager.Instance.getChaptersInOneEpisode(EPISODE_ID).Values)
        {
            foreach (CampaignStageExcelEntity stage in CampaignStageExcelManager.Instance.getStagesInOneChapter(chapter.ID).Values)
            {
                StageProgressState state = playerData.checkStageProgress(stage);
                // The cast makes this a fraction of the most stars, so 2 stars of 3 give about
                // 0.67 rather than 0.
                float starFill = (float)playerData.starContainer.getData(stage, playerData).star / GameDefinitions.Instance.MAXIMUM_STAR_OF_CAMPAIGN_STAGE;
                StageItem item = UI_PrefabLoader.Load<StageItem>(stageGrid, GetType());
                item.SetInformation(ImageLoader.LoadStagePic(stage.icon), starFill);
                item.SetStarFillAmount(starFill, state);
                // Stages past the player's progress are still shown, but onClickStage ignores
                // clicks on them.
                item.SetClickable(state != StageProgressState.OverProgress);
                item.InitializeSItem(m_stages.Count, onClickStage);
                m_stages.Add(stage);
            }
        }
    }

    private void onClickStage(int index, UnityEngine.GameObject item)
    {
        if (item.GetComponent<StageItem>().IsClickable)
        {
            CampaignStageExcelEntity stage = m_stages[index];
            // Each opening gets a new normal fight built from the stage's ID.
            UI_MainUIManager.Instance.switchPanels(PanelName.StageInformation, true, stage: stage, fightData: new NormalFightData(stage.ID));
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
}
