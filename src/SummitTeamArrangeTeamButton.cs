/*
 * A button for one summit team that shows the team's name and its hero count against the team
 * size. A click passes the button to an optional callback, which can then read teamIndex.
 */
using Dorvimex.Game.Utilities;
using UnityEngine;
using UnityEngine.UI;

public class SummitTeamArrangeTeamButton : MonoBehaviour {
	public int teamIndex;
	public Text txtTeamName;
	public Text txtHeroesCount;

	private System.Action<SummitTeamArrangeTeamButton> callback;
    public SummitTeamArrangeTeamButton() {
	}
	
	public void setCallback(System.Action<SummitTeamArrangeTeamButton> callback) {
		this.callback = callback;
	}

	public void setData(int teamIndex, int teamCount) {
		this.teamIndex = teamIndex;
		string strTeam = PanelContentExcelManager.GetContentText ("Summit_X_Team");
		// The team number fills the localized "Summit_X_Team" template as given, with no
		// adjustment.
		this.txtTeamName.text = string.Format (strTeam, this.teamIndex);
		// Shown as count/size, for example "2/3" when HEROES_PER_TEAM is 3.
		txtHeroesCount.text = teamCount.ToString () + "/" + GameDefinitions.Instance.HEROES_PER_TEAM;
	}

	public void onClick() {
		if (this.callback != null) {
			this.callback(this);
		}
	}

	void Start () {
	
	}
	
	void Update () {
	
	}
}
