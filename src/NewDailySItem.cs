using System;
using Dorvimex.Game.Entity;

/// <summary>
/// One daily mission: the mission row of MissionSItemBase, whose main button (claim) and go button
/// call back the daily pop-up.
/// </summary>
public class NewDailySItem : MissionSItemBase
{
    private Action<NewDailySItem> m_onClickMain;
    private Action<NewDailySItem> m_onClickNavigation;

    public void init(MissionRecordDBEntity missionRecord, Action<NewDailySItem> onClickMain, Action<NewDailySItem> onClickNavigation)
    {
        m_onClickMain = onClickMain;
        m_onClickNavigation = onClickNavigation;
        init(missionRecord);
    }

    public void onClick_Main()
    {
        if (m_onClickMain != null)
        {
            m_onClickMain(this);
        }
    }

    public void onClick_Navigation()
    {
        if (m_onClickNavigation != null)
        {
            m_onClickNavigation(this);
        }
    }
}
