/*
 * Fills a tooltip with one opponent's summit arena profile: icon, level, name, guild, a combined
 * fight power, and the heroes split into team widgets. setData stores the data and then renders
 * it, and nothing is drawn while the stored data is null. Each team widget receives its batch of
 * heroes in order and totals that batch's fight power itself.
 */
using Dorvimex.Game.Entity;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class NewToolTipContent_SummitPVP : NewToolTipContent {
	public Image playerIcon;
	public Text playerLevel;
	public Text playerName;
	public Text playerGuildName;
	public Text txtFightPower;
	
	/// <summary>
	/// Set only through setData; show reads it for every field it fills.
	/// </summary>
	private PlayerSummitArenaData arenaData;
	/// <summary>
	/// One widget per team, indexed by team number, so it needs as many entries as there are full
	/// teams.
	/// </summary>
	public List<NewToolTip_SummitPVPHeroTeam> teams = new List<NewToolTip_SummitPVPHeroTeam>();
    public NewToolTipContent_SummitPVP() {
	}

	/// <summary>
	/// Only raises the inherited isInit flag; it has no other setup.
	/// </summary>
	private void init() {
		if (isInit == false) {
			isInit = true;
		}
	}

	private void show() {
		if (arenaData != null) {
			playerIcon.sprite = ImageLoader.LoadPlayerIcon (arenaData.picName);
			playerLevel.text = arenaData.levelData.level.ToString();
			playerName.text = arenaData.nickName;
			// A missing guild clears the text, so stale text from an earlier opponent is not left
			// behind.
			if(arenaData.guildName != null) {
				playerGuildName.text = arenaData.guildName.ToString();
			} else {
				playerGuildName.text = string.Empty;
			}

			// Sum over every hero in the list, including any left over after the last full team.
			float totalFightPower = 0;
			var heroTeam = new List<HeroDBEntity>();
			for(int i = 0; i < arenaData.heroTeam.Count; i++) {
				totalFightPower += arenaData.heroTeam[i].getFightPower(DataManager.Instance.GetPlayerData, false);
				heroTeam.Add(arenaData.heroTeam[i]);
				// A team is handed over each time the count reaches a multiple of HEROES_PER_TEAM.
				// With 3 per team and 6 heroes, team 0 gets heroes 0-2 at i = 2 and team 1 gets
				// heroes 3-5 at i = 5. A partial batch at the end is never handed to a widget.
				if((i+1) % Dorvimex.Game.Utilities.GameDefinitions.Instance.HEROES_PER_TEAM == 0) {
					this.teams[i / 3].setHeroTeam(heroTeam, true);
					heroTeam = new List<HeroDBEntity>();
				}
			}
			// The "0" format rounds to a whole number.
			txtFightPower.text = totalFightPower.ToString ("0");
		}
	}

	public void setData(PlayerSummitArenaData arenaData) {
		this.arenaData = arenaData;
		init ();
		show ();
	}
}
