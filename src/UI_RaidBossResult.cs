/*
 * Shows a raid fight's boss name, the damage dealt in it and a mark set by whether the fight was
 * won; it closes only through its close button.
 */
using Dorvimex.Game.IngameData;
using UnityEngine.UI;

/// <summary>
/// The result of a fight with a raid boss: the boss and the damage dealt to it.
/// </summary>
public class UI_RaidBossResult : MultiUIPopUpPanel
{
    private static UI_RaidBossResult m_instance;
    public static UI_RaidBossResult Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_RaidBossResult>();
            }
            return m_instance;
        }
    }

    public Text txtBossName;
    public Text txtDamage;
    public UnityEngine.GameObject winMark;

    private NormalFightData m_fightData;

    public void setData(NormalFightData fightData, bool isWin)
    {
        m_fightData = fightData;
        // A fight without a raid boss shows an empty name instead of dereferencing null.
        txtBossName.text = m_fightData.raidBoss != null ? m_fightData.raidBoss.getBossExcelData().getName : string.Empty;
        txtDamage.text = m_fightData.currentRaidDamage.ToString();
        // The mark is hidden on a loss, so no separate loss element is needed.
        winMark.SetActive(isWin);
    }

    public void onClick_Close()
    {
        Hide();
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
