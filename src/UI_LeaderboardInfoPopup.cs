using Dorvimex.Game.Entity;
using Dorvimex.Game.XOperation;
using UnityEngine.UI;

/// <summary>
/// How an event's leaderboard ranks: its name, what it ranks on and how often it updates.
/// </summary>
public class UI_LeaderboardInfoPopup : MultiUIPopUpPanel, IBlackGroundOnClick
{
    private static UI_LeaderboardInfoPopup m_instance;
    public static UI_LeaderboardInfoPopup Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_LeaderboardInfoPopup>();
            }
            return m_instance;
        }
    }

    public Text txtName;
    public Text txtRankOn;
    public Text txtUpdateTime;

    /// <summary>
    /// Without the leaderboard's row nothing opens.
    /// </summary>
    public void Show(XOperationBase leaderboardOperation, XopLeaderboardExcelEntity leaderboard)
    {
        if (leaderboard == null)
        {
            return;
        }
        txtName.text = leaderboard.getName;
        txtRankOn.text = leaderboard.getParam1Name;
        txtUpdateTime.text = leaderboard.updateTime.ToString();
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
