using Dorvimex.Game.IngameData;
using UnityEngine.UI;

/// <summary>
/// The result of a guild dungeon fight: the new and the best height reached, from the server's
/// answer to the fight.
/// </summary>
public class UI_GuildDungeonResult : MultiUIPopUpPanel
{
    private static UI_GuildDungeonResult m_instance;
    public static UI_GuildDungeonResult Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_GuildDungeonResult>();
            }
            return m_instance;
        }
    }

    public Text txtNewHigh;
    public Text txtHistoryHigh;

    private NormalFightData m_fightData;

    public void setData(NormalFightData fightData)
    {
        m_fightData = fightData;
        var response = DataManager.Instance.setGuildDungeonCheckPointResponse;
        txtNewHigh.text = response != null ? response.newHigh.ToString() : string.Empty;
        txtHistoryHigh.text = response != null ? response.historyHigh.ToString() : string.Empty;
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
