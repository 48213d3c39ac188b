using System.Linq;
using Dorvimex.Game.Entity;
using Dorvimex.Game.IngameData;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The enemies waiting at one step of the far quest: the step's number and its monsters by name,
/// with the level they are raised to; its fight goes to the team screen.
/// </summary>
public class UI_FarQuestEnemyTeamInformationPopup : MultiUIPopUpPanel, IBlackGroundOnClick
{
    private static UI_FarQuestEnemyTeamInformationPopup m_instance;
    public static UI_FarQuestEnemyTeamInformationPopup Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_FarQuestEnemyTeamInformationPopup>();
            }
            return m_instance;
        }
    }

    public Text txtQuestCount;
    public Text txtMonsters;
    public Text txtLevelAdjust;

    private FarQuestEnemyDBEntity m_enemy;
    private int m_questCount;

    public void Show(FarQuestEnemyDBEntity enemy, int questCount)
    {
        m_enemy = enemy;
        m_questCount = questCount;
        txtQuestCount.text = questCount.ToString();
        txtMonsters.text = string.Join("\n", enemy.getDisplayMonster(DataManager.Instance.GetPlayerData).Select(monster => monster.getName).ToArray());
        txtLevelAdjust.text = enemy.levelExcelEntity != null ? enemy.levelExcelEntity.levelAdjust.ToString() : string.Empty;
        base.Show(true);
    }

    /// <summary>
    /// The step's fight, from the wave the player reached, its monsters at the rank's base level
    /// plus the step's adjustment (as the monsters are shown).
    /// </summary>
    public void onClick_Fight()
    {
        PlayerDBEntity player = DataManager.Instance.GetPlayerData.playerDBEntity;
        FarQuestFightData fightData = new FarQuestFightData();
        fightData.enemyData = m_enemy;
        fightData.farQuestProgress = m_questCount;
        fightData.farQuestStartWave = player.farQuestProgressWave;
        fightData.monsterLevel = Mathf.Max(1, FarQuestRankExcelManager.Instance.GetDataByID(player.farQuestRankId).levelBase + m_enemy.levelExcelEntity.levelAdjust);
        Hide(true);
        UI_MainUIManager.Instance.switchPanels(PanelName.TeamArrange, true, null, null, null, fightData);
    }

    public void BlackBackground_OnClick()
    {
        Hide(true);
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
