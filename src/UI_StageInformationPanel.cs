using Dorvimex.Game.Entity;
using Dorvimex.Game.IngameData;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One campaign stage before the fight: its name, description, energy cost and the items it may
/// drop; the fight button goes on to arrange the team for it.
/// </summary>
public class UI_StageInformationPanel : MultiUIPanelBase
{
    private static UI_StageInformationPanel m_instance;
    public static UI_StageInformationPanel Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_StageInformationPanel>();
            }
            return m_instance;
        }
    }

    public Text txtStageName;
    public Text txtDescription;
    public Text txtEnergy;
    public GameObject dropItemGrid;

    private CampaignStageExcelEntity m_stage;
    private FightDataBase m_fightData;

    public CampaignStageExcelEntity Stage
    {
        get
        {
            return m_stage;
        }
    }

    public UIWidgetConfig CreateConfig(CampaignStageExcelEntity stage, FightDataBase fightData)
    {
        return new UIWidgetConfig(this, stage, fightData);
    }

    protected override void OnLoadConfig(UIWidgetConfig config)
    {
        base.OnLoadConfig(config);
        m_stage = config.GetParamter<CampaignStageExcelEntity>(0);
        m_fightData = config.GetParamter<FightDataBase>(1);
        RenewData();
    }

    public override UIWidgetConfig SaveConfig()
    {
        return CreateConfig(m_stage, m_fightData);
    }

    public override void RenewData()
    {
        base.RenewData();
        if (m_stage == null)
        {
            return;
        }
        txtStageName.text = m_stage.getName;
        txtDescription.text = m_stage.getDescription;
        txtEnergy.text = m_stage.totalEnergy.ToString();
        DestroyAllChildGameObject(dropItemGrid);
        foreach (ItemDBEntity item in m_stage.displayDropItemsEntity)
        {
            ItemObject itemObject = UI_PrefabLoader.Load(PrefabName.ItemObject, dropItemGrid, GetType()).GetComponent<ItemObject>();
            itemObject.setItem(item);
            itemObject.setDisplayParameter(true, true, true, false);
        }
    }

    /// <summary>
    /// Without fight data of its own the stage is fought as a normal fight.
    /// </summary>
    public void onClick_Fight()
    {
        FightDataBase fightData = m_fightData ?? new NormalFightData(m_stage.ID);
        UI_MainUIManager.Instance.switchPanels(PanelName.TeamArrange, true, stage: m_stage, fightData: fightData);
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
