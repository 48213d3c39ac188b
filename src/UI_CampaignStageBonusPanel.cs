using Dorvimex.Game.Entity;

/// <summary>
/// The bonuses of the campaign stages: each stage of the normal episode that gives a bonus on its
/// clear, with its chapter's art and difficulty and the hero it gives.
/// </summary>
public class UI_CampaignStageBonusPanel : MultiUIPanelBase
{
    public UnityEngine.GameObject bonusGrid;

    private static UI_CampaignStageBonusPanel m_instance;
    public static UI_CampaignStageBonusPanel Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_CampaignStageBonusPanel>();
            }
            return m_instance;
        }
    }

    protected override void OnLoadConfig(UIWidgetConfig config)
    {
        base.OnLoadConfig(config);
        RenewData();
    }

    public override void RenewData()
    {
        base.RenewData();
        DestroyAllChildGameObject(bonusGrid);
        foreach (CampaignStageExcelEntity stage in CampaignStageExcelManager.Instance.getBonusStageData("Normal"))
        {
            UI_PrefabLoader.Load<CampaignBonusItem>(bonusGrid, GetType()).init(stage);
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
