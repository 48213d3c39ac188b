using System.Linq;
using Dorvimex.Game.Entity;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The enemies waiting at one step of the far quest: the step's number and its monsters by name,
/// with the level they are raised to.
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

    public void Show(FarQuestEnemyDBEntity enemy, int questCount)
    {
        txtQuestCount.text = questCount.ToString();
        txtMonsters.text = string.Join("\n", enemy.getDisplayMonster(DataManager.Instance.GetPlayerData).Select(monster => monster.getName).ToArray());
        txtLevelAdjust.text = enemy.levelExcelEntity != null ? enemy.levelExcelEntity.levelAdjust.ToString() : string.Empty;
        base.Show(true);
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
