/*
 * Shows one team of heroes in a row of hero slots and totals the team's fight power. Slot i gets
 * hero i.
 */
using Dorvimex.Game.Entity;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class NewToolTip_SummitPVPHeroTeam : MonoBehaviour {
	/// <summary>
	/// Needs at least as many slots as the list passed to setHeroTeam, or indexing throws.
	/// </summary>
	public List<RealHeroObject> heroObjects = new List<RealHeroObject>();
	public Text txtFightPower;

    public NewToolTip_SummitPVPHeroTeam() {
	}

	public void setHeroTeam(List<HeroDBEntity> heroList, bool isInverseSorting = false) {
		float totalFightPower = 0;
		if (isInverseSorting == true) {
		}
		for(int i = 0; i < heroList.Count; i++) {
			this.heroObjects[i].setData(heroList[i]);
			totalFightPower +=  heroList[i].getFightPower(DataManager.Instance.GetPlayerData, false);
		}
		// The total label is optional; when it is unassigned the sum is still computed but not
		// shown.
		if (this.txtFightPower != null) {
			txtFightPower.text = totalFightPower.ToString ("0");
		}
	}
}
