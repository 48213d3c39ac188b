/*
 * Shows one campaign stage, given by a config that holds the stage and, if there is one, its fight
 * data. OnLoadConfig stores both values and RenewData fills the texts, the drop grid, the monsters
 * and the quota. SaveConfig builds the config again from the same two fields, so the panel can be
 * brought back as it was. The fight button passes both values on to team arrangement. A sweep
 * sends a request and fills one result row per sweep before RenewData runs again. The quota pop-up
 * sends a refresh request when it is confirmed.
 */
using Dorvimex.Game.Entity;
using Dorvimex.Game.IngameData;
using Dorvimex.Game.Utilities;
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
    public GameObject monsterGrid;
    public Text txtQuota;
    public GameObject sweepResultGrid;

    private CampaignStageExcelEntity m_stage;
    /// <summary>
    /// May be null; onClick_Fight then builds normal fight data from the stage's ID.
    /// </summary>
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
        // The values are read by position, 0 for the stage and 1 for the fight data, which is the
        // order CreateConfig passes them in.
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
        // With no stage, the texts and grids keep whatever they showed before.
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
        renewMonstersAndQuota();
    }

    /// <summary>
    /// Without fight data of its own the stage is fought as a normal fight.
    /// </summary>
    public void onClick_Fight()
    {
        // Fails with a null stage, so a config must have been loaded first.
        FightDataBase fightData = m_fightData ?? new NormalFightData(m_stage.ID);
        UI_MainUIManager.Instance.switchPanels(PanelName.TeamArrange, true, stage: m_stage, fightData: fightData);
    }

    /// <summary>
    /// The stage's monsters (the boss tagged) and its quota left of the maximum.
    /// </summary>
    private void renewMonstersAndQuota()
    {
        DestroyAllChildGameObject(monsterGrid);
        foreach (MonsterExcelEntity monster in m_stage.displayMonsterDataList)
        {
            StageInformation_PopUpPanel_SItem sItem = UI_PrefabLoader.Load(PrefabName.StageInformation_PopUpPanel_SItem, monsterGrid, GetType()).GetComponent<StageInformation_PopUpPanel_SItem>();
            sItem.SetInformation(ImageLoader.LoadMonsterPic(monster.picture), ImageLoader.LoadMonsterPic(monster.frame), monster.isBoss, ImageLoader.LoadHeroAttributeIcon(monster.elementType));
        }
        CampaignQuotaDBEntity quotaData = DataManager.Instance.GetPlayerData.campaignQuotaContainer.getData(m_stage, DataManager.Instance.GetPlayerData);
        // The quota line is shown only for stages replayable by stage or by chapter, but its text
        // is set in every case. Example: quota 3 of maximum 5 shows "3/5".
        txtQuota.gameObject.SetActive(m_stage.campaignReplayAbleType == CampaignReplayAbleType.ByStage || m_stage.campaignReplayAbleType == CampaignReplayAbleType.ByChapter);
        txtQuota.text = quotaData.quota + "/" + quotaData.maximumQuota;
    }

    public void onClick_Sweep(int sweepCount)
    {
        // The ticket sweep passes true; the diamond sweep below passes false.
        sweep(true, sweepCount);
    }

    public void onClick_SweepWithDiamond(int sweepCount)
    {
        sweep(false, sweepCount);
    }

    /// <summary>
    /// Each sweep shows as a row of its drops (upper grid) and its sweep items (lower grid), with the
    /// exp and gold it gave.
    /// </summary>
    private void sweep(bool isUsingTicket, int sweepCount)
    {
        // The stage is copied to a local before the request is sent, so the response works with
        // the stage that was swept even if m_stage changes in the meantime.
        CampaignStageExcelEntity stage = m_stage;
        SweepCampaignStage_ClientRequest request = new SweepCampaignStage_ClientRequest(stage.ID, isUsingTicket, sweepCount, response =>
        {
            DestroyAllChildGameObject(sweepResultGrid);
            // One row for each sweep, numbered from 1.
            for (int i = 0; i < response.realItems.Count; i++)
            {
                SweepResultGridSItem row = UI_PrefabLoader.Load(PrefabName.SweepResultGridSItem, sweepResultGrid, GetType()).GetComponent<SweepResultGridSItem>();
                row.setIndex(i + 1);
                int gold = 0;
                foreach (ItemDBEntity item in response.realItems[i].dropItemList)
                {
                    // Gold is added up from the drop list only, by the gold item id. Example:
                    // drops of 100 gold and 50 gold show 150. Every row shows the stage's full
                    // player exp.
                    gold += item.itemId == GameDefinitions.Instance.ITEM_GOLD_ID ? item.quantity : 0;
                    row.AddToUpperGrid(sweepItemObject(item));
                }
                foreach (ItemDBEntity item in response.realItems[i].sweepItemList)
                {
                    row.AddToLowerGrid(sweepItemObject(item));
                }
                row.setExpAndMoney(stage.playerExp, gold);
            }
            // Runs after the rows are built, so the quota line shows what the sweeps used up.
            RenewData();
        });
        request.DoGOP_SendRequest();
    }

    private GameObject sweepItemObject(ItemDBEntity item)
    {
        // Loaded with no parent; AddToUpperGrid or AddToLowerGrid then places it in the row.
        ItemObject itemObject = UI_PrefabLoader.Load(PrefabName.ItemObject, null, GetType()).GetComponent<ItemObject>();
        itemObject.setItem(item);
        itemObject.setDisplayParameter(true, true, true, false);
        return itemObject.gameObject;
    }

    /// <summary>
    /// A stage whose quota is spent may buy it back; the pop-up shows the price and the refreshes used.
    /// </summary>
    public void onClick_RefreshQuota()
    {
        // The quota is read from the player's data at the time of the click.
        CampaignQuotaDBEntity quotaData = DataManager.Instance.GetPlayerData.campaignQuotaContainer.getData(m_stage, DataManager.Instance.GetPlayerData);
        UI_RefreshStageYesOrNo_PopUp popUp = UI_RefreshStageYesOrNo_PopUp.Instance;
        popUp.SetData(m_stage, quotaData);
        popUp.setCallback(confirm =>
        {
            confirm.Hide();
            // Uses the stage held by the pop-up. The panel is not redrawn here after the request.
            new RefreshCampaignStageQuota_ClientRequest(confirm.stage.ID).DoGOP_SendRequest();
        }, cancel => cancel.Hide());
        popUp.Show();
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
