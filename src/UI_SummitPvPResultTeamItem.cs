/*
 * One row on the result popup for a single battle of the match. init takes the three heroes
 * belonging to that battle from the player's team and marks the row as a win, a loss or not
 * fought. The detail button opens the analysis popup for this battle using the fight data held by
 * the result popup.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Dorvimex.Game.Entity;
using Dorvimex.Game.IngameData;

public class UI_SummitPvPResultTeamItem : MonoBehaviour {
	public List<RealHeroObject> heroObject;
	public Text victoryText;
	public GameObject detailButton;
	public GameObject crown;

	private int index = 0;
	private SummitPVPFightData m_summitFightdata;

	public void init(SummitPVPFightData fightData, int battleIndex) {
		this.index = battleIndex;
		m_summitFightdata = fightData;
		List<HeroDBEntity> heroList = new List<HeroDBEntity> ();
		// Battle n uses heroes 3n to 3n+2 of the team list, e.g. battle 1 uses heroes 3, 4 and 5.
		// The list is fetched again on every pass.
		for (int i = 0 + battleIndex * 3; i < 3 + battleIndex * 3; i++) {
			heroList.Add (fightData.playerHeroTeam.getHeroList(DataManager.Instance.GetPlayerData, true, false) [i]);
		}

		// heroObject must not hold more than the three heroes collected above.
		for (int i = 0; i < heroObject.Count; i++) {
			heroObject [i].setData (heroList [i]);
		}

		// A battle beyond the recorded results was never fought, so it shows "--" with no crown
		// and no detail button.
		if (battleIndex < fightData.isAttackerSingleFightWin.Count) {
			if (fightData.isAttackerSingleFightWin [battleIndex]) {
				victoryText.text = "Win";
				this.detailButton.SetActive (true);
				this.crown.SetActive (true);
			} else {
				victoryText.text = "Lose";
				this.crown.SetActive(false);
			}
		} else {
			victoryText.text = "--";
			this.detailButton.SetActive (false);
			this.crown.SetActive (false);
		}
	}

	public void onClickDetail() {

		// Passes this row's battle index, so the analysis shows this battle only.
		UI_AnalysisPopUp.Instance.setData (UI_SummitPVPResultWinPopup.Instance.m_fightData, BattleContorller.GameMode.SummitPVP, index, true);
		UI_AnalysisPopUp.Instance.Show ();
	}

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
}
