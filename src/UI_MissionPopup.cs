/*
 * Is the mission popup that serves both the achievement and the daily mission pages. It keeps
 * which page it shows in m_showType. The type is saved into the widget config and read back when
 * the config loads, so a restored popup gets the right title. When the popup is hidden, it is
 * pushed back in sibling order, the dimmed background is updated, and the new-content reminders
 * for missions are refreshed.
 */
using System.Linq;
using UnityEngine;
using Dorvimex;
using Dorvimex.Game;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using UnityEngine.UI;
using DataStructures = Dorvimex.Core.DataStructures;


public class UI_MissionPopup : MultiUIPopUpPanel {

	private MissionShowType m_showType;

	public Text txtTitle;
	public UI_MissionPopup()
	{

	}

	public override void Initialize ()
	{
		base.Initialize ();
	}

	public void Show (MissionShowType showType)
	{
		m_showType = showType;
		base.Show (true);
        // The title is set after base.Show, so the panel has been shown when its text is written.
        ShowTitle(showType);
	}

	protected override void OnShow ()
	{
		base.OnShow ();
	}

	public override UIWidgetConfig SaveConfig ()
	{
		UIWidgetConfig rtn = base.SaveConfig ();
		// The show type is stored as parameter 0. OnLoadConfig reads it back from the same index,
		// so both sides must keep this order.
		rtn.paramList.Add (m_showType);
		return rtn;
	}

	protected override void OnLoadConfig (UIWidgetConfig config)
	{
		base.OnLoadConfig (config);
		m_showType = config.GetParamter<MissionShowType> (0);
        ShowTitle(m_showType);
	}

	/// <summary>
	/// Only Achievement and Daily set a title. Any other type leaves the previous text in place.
	/// </summary>
	public void ShowTitle (MissionShowType showType)
	{
		if (showType == MissionShowType.Achievement) {
			txtTitle.text = LevelConstraintExcelManager.Instance.GetDataByType (SubSystemType.MissionPage).getName;
		} else if (showType == MissionShowType.Daily) {
			txtTitle.text = LevelConstraintExcelManager.Instance.GetDataByType (SubSystemType.DailyMissionPage).getName;
		}
	}

    protected override void OnHide()
    {
        base.OnHide();

        // Moving the popup to the first sibling puts it behind the other popups before the shared
        // background is recalculated.
        UI_MissionPopup.ShowPopUpAsFirstSibling(this.transform);
        MultiUIPopUpPanel.UpdateBlackBackground();

        // Mission states may have changed while the popup was open, so the reminder badges are
        // checked again.
        NewContentReminder.Instance.checkDailyMission();
        NewContentReminder.Instance.checkMission();
        NewContentReminder.Instance.checkExtendList();
    }
}
