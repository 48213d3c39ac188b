/*
 * Shows a defeat pop-up that names the game mode of the lost fight, and hides it again on close.
 */
using Dorvimex.Game.IngameData;
using UnityEngine.UI;

/// <summary>
/// A lost fight, with the kind of fight it was.
/// </summary>
public class UI_BattleResultLose : MultiUIPopUpPanel
{
    private static UI_BattleResultLose m_instance;
    public static UI_BattleResultLose Instance
    {
        get
        {
            // Awake sets the instance, but it is also looked up through UI_MainUIManager when
            // asked for before that has run.
            if (m_instance == null)
            {
                m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_BattleResultLose>();
            }
            return m_instance;
        }
    }

    public Text txtMode;

    public void setData(FightDataBase fightData, BattleContorller.GameMode mode)
    {
        // The mode's enum name is the key into the panel text table, so renaming a GameMode value
        // needs a matching text entry.
        txtMode.text = PanelContentExcelManager.GetContentText(mode.ToString());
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
