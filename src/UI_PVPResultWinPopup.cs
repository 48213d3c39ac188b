using Dorvimex.Game.IngameData;
using UnityEngine.UI;

/// <summary>
/// The arena victory: the beaten opponent and the damage dealt. It closes itself, or when the
/// trophy bonus pop-up opened over it closes.
/// </summary>
public class UI_PVPResultWinPopup : MultiUIPopUpPanel
{
    private static UI_PVPResultWinPopup m_instance;
    public static UI_PVPResultWinPopup Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_PVPResultWinPopup>();
            }
            return m_instance;
        }
    }

    public Text txtOpponentName;
    public Text txtTotalDamage;

    private ArenaFightData m_fightData;

    public void setData(ArenaFightData fightData, BattleContorller.GameMode mode)
    {
        m_fightData = fightData;
        txtOpponentName.text = m_fightData.enemyData.nickName;
        txtTotalDamage.text = m_fightData.totalDamage.ToString();
    }

    public void onClick_Close()
    {
        Hide();
    }

    public void onClosePopup()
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
