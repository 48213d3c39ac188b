/*
 * Keeps the fight data given to Show and writes its progress count into the text before showing.
 * Closing hides the pop-up and then asks the campaign episode panel to refresh its far quest data.
 */
using Dorvimex.Game.IngameData;
using UnityEngine.UI;

/// <summary>
/// A won far quest fight: the progress reached. Closing it shows the far quest again.
/// </summary>
public class UI_FarquestResult : MultiUIPopUpPanel
{
    private static UI_FarquestResult m_instance;
    public static UI_FarquestResult Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_FarquestResult>();
            }
            return m_instance;
        }
    }

    public Text txtProgress;

    /// <summary>
    /// Set by each Show; only its progress count is read here.
    /// </summary>
    private FarQuestFightData m_fightData;

    public void Show(FarQuestFightData fightData, bool playAnimation)
    {
        m_fightData = fightData;
        txtProgress.text = m_fightData.farQuestProgress.ToString();
        base.Show(playAnimation);
    }

    public void onClick_Close()
    {
        Hide();
        UI_CampaignEpisodePanel.Instance.refreshData("FarQuest");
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
