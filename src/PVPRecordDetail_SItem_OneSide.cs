/*
 * Draws one side of a recorded battle: a win, lose or tie banner, the player's icon, name and
 * level, and the hero lineup in slots.
 */
using Dorvimex.Game.Entity;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class PVPRecordDetail_SItem_OneSide : MonoBehaviour {
	public Image imgWinLoseBanner;
	public Text txtWinLoseText;
	public Sprite winBanner;
	public Sprite loseBanner;
	public Sprite tieBanner;

	public Image imgPlayerIcon;
	public Text txtPlayerName;
	public Text txtPlayerLevel;

	public List<RealHeroObject> heroObjects = new List<RealHeroObject>();

    public PVPRecordDetail_SItem_OneSide() {
	}

	/// <summary>
	/// Only the sign of winState matters: positive is a win, negative is a loss and zero is a tie.
	/// </summary>
	public void init(int winState, PlayerPartialData pData, List<PartialHeroData> heroes, List<RealHeroObjectDisplayType> displayTypes = null) {

		if (winState > 0) {
			imgWinLoseBanner.sprite = winBanner;
			txtWinLoseText.text = PanelContentExcelManager.GetContentText ("Summit_Record_Win");
		}
		else if (winState < 0) {
			imgWinLoseBanner.sprite = loseBanner;
			txtWinLoseText.text = PanelContentExcelManager.GetContentText ("Summit_Record_Lose");
		}
		else {
			imgWinLoseBanner.sprite = tieBanner;
			txtWinLoseText.text = PanelContentExcelManager.GetContentText ("Summit_Record_Tie");
		}

		imgPlayerIcon.sprite = ImageLoader.LoadPlayerIcon (pData.picName);
		txtPlayerName.text = pData.nickName;
		txtPlayerLevel.text = pData.levelData.level.ToString ();

		// Each slot receives a fresh entity rebuilt from the partial data, with only id, exp, rank
		// and star set. heroObjects must have at least heroes.Count entries.
		for (int i = 0; i < heroes.Count; i++) {
			HeroDBEntity hero = new HeroDBEntity ();
			hero.heroId = heroes [i].heroId;
			hero.exp = heroes [i].exp;
			hero.rank = heroes [i].rank;
			hero.star = heroes [i].star;
			// When no list is passed, each slot keeps the display types it already has.
			if (displayTypes != null) {
				heroObjects[i].displayTypes = displayTypes;
			}
			heroObjects [i].setData (hero);
		}
	}
}
