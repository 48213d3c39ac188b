/*
 * One row of a PVP record detail list, with two layouts that share one component. The summit
 * overload shows one battle of a multi-battle summit record in the normal box. The real-PVP
 * overload shows the only battle of a ranked record in the rank box. Each overload sets the box
 * visibility, the game mode and the battle index that onClick_Detail later passes to the analysis
 * popup. Each side is drawn by a PVPRecordDetail_SItem_OneSide.
 */
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class PVPRecordDetail_SItem : MonoBehaviour {
	public GameObject title;
	public Text txtFightIndex;


	public GameObject normalPVPBox;
	public PVPRecordDetail_SItem_OneSide normal_attackSide;
	public PVPRecordDetail_SItem_OneSide normal_defenderSide;

	public GameObject rankPVPBox;			// 排位赛格斗对战详细
	public PVPRecordDetail_SItem_OneSide rank_attackSide;
	public PVPRecordDetail_SItem_OneSide rank_defenderSide;

	/// <summary>
	/// In real-PVP mode this is a partial copy built from the ranked record, so the analysis popup
	/// always receives this one entity type.
	/// </summary>
	private SummitArenaRecordDBEntity pvpRecord;
	private int battleIndex;
	private BattleContorller.GameMode m_curGameMode = BattleContorller.GameMode.SummitPVP;
    public PVPRecordDetail_SItem() {
	}

    public void init(SummitArenaRecordDBEntity record, int index) {
		this.normalPVPBox.SetActive (true);
		this.rankPVPBox.SetActive (false);
		m_curGameMode = BattleContorller.GameMode.SummitPVP;
		this.pvpRecord = record;
		this.battleIndex = index;
		// +1 for an attacker win and -1 for a loss. The defender is later given the negated value,
		// so the two banners always disagree.
		int winState = 0;
		if (record.winLoseList [index] == true) {
			winState = 1;
		}
		else {
			winState = -1;
		}
		// The label key is one-based: index 0 looks up "Summit_FightIndex_1".
		this.txtFightIndex.text = PanelContentExcelManager.GetContentText ("Summit_FightIndex_" + (1 + index).ToString ());

		var attackPlayerHeroes = new List<PartialHeroData>();
		var playerHeroesKeys = new List<PartialHeroData>();
		// Keys are collected in the order the collection enumerates them, and the battle slices
		// below depend on that order.
		foreach(var pair in record.playerHeroes) {
			playerHeroesKeys.Add(pair.Key);
		}

		for(int i = 0; i < 3; i++) {
			// Battle index selects a slice of the hero list. If HEROES_PER_TEAM is 3, index 1
			// takes keys 3, 4 and 5. The loop itself always takes three heroes.
			var nIndex = index * GameDefinitions.Instance.HEROES_PER_TEAM + i;
			attackPlayerHeroes.Add(playerHeroesKeys[nIndex]);
		}
		this.normal_attackSide.init (winState, record.attackerPartialData, attackPlayerHeroes);

		var defenderHeroes = new List<PartialHeroData>();
		var enemyHeroesKeys = new List<PartialHeroData>();
		foreach(var pair in record.enemyHeroes) {
			enemyHeroesKeys.Add(pair.Key);
		}
		for(int i = 0; i < 3; i++) {
			var nIndex = index * GameDefinitions.Instance.HEROES_PER_TEAM + i;
			defenderHeroes.Add(enemyHeroesKeys[nIndex]);
		}
		this.normal_defenderSide.init (winState * -1, record.defenderPartialData, defenderHeroes);
	}

	/// <summary>
	/// Ranked records hold a single battle, so the first three heroes of each side are used and
	/// index is only stored for the popup.
	/// </summary>
	public void init (RealPVPRecordDBEntity record, int index) {
		this.normalPVPBox.SetActive (false);
		this.rankPVPBox.SetActive (true);
		m_curGameMode = BattleContorller.GameMode.RealPVP;
		this.battleIndex = index;
		// Ranked rows show no fight-index title.
		this.title.SetActive (false);

		// These three visuals are switched on for the hero slots of both ranked sides.
		var displayTypes = new List<RealHeroObjectDisplayType> ();
		displayTypes.Add (RealHeroObjectDisplayType.HeroPic);
		displayTypes.Add (RealHeroObjectDisplayType.ElementType);
		displayTypes.Add (RealHeroObjectDisplayType.Star);

		var attackPlayerHeroes = new List<PartialHeroData>();
		var playerHeroesKeys = new List<PartialHeroData>();
		foreach(var pair in record.playerHeroes) {
			playerHeroesKeys.Add(pair.Key);
		}

		for(int i = 0; i < 3; i++) {
			attackPlayerHeroes.Add(playerHeroesKeys[i]);
		}

		var defenderHeroes = new List<PartialHeroData>();
		var enemyHeroesKeys = new List<PartialHeroData>();
		foreach(var pair in record.enemyHeroes) {
			enemyHeroesKeys.Add(pair.Key);
		}
		for(int i = 0; i < 3; i++) {
			defenderHeroes.Add(enemyHeroesKeys[i]);
		}

		// When the local player attacked, the records go to the matching slots. Otherwise the two
		// sides are swapped so the local player still appears in rank_attackSide. winState is the
		// attacker's result, and whichever side shows the defender gets it negated.
		if (record.attackerKey == DataManager.Instance.GetPlayerData.playerDBEntity.playerKey) {
			this.rank_attackSide.init (record.winState, record.attackerPartialData, attackPlayerHeroes, displayTypes);
			this.rank_defenderSide.init (record.winState * -1, record.defenderPartialData, defenderHeroes, displayTypes);
		}
		else {
			this.rank_attackSide.init (record.winState * -1, record.defenderPartialData, defenderHeroes, displayTypes);
			this.rank_defenderSide.init (record.winState, record.attackerPartialData, attackPlayerHeroes, displayTypes);
		}
		// Only the identity, team strings and partial player data are copied. winLoseList and the
		// hero collections are left at their defaults.
		this.pvpRecord = new SummitArenaRecordDBEntity ();
		this.pvpRecord.attackerKey = record.attackerKey;
		this.pvpRecord.attacker = record.attacker;
		this.pvpRecord.defenderKey = record.defenderKey;
		this.pvpRecord.defender = record.defender;
		this.pvpRecord.strPlayerTeam = record.strPlayerTeam;
		this.pvpRecord.strEnemyTeam = record.strEnemyTeam;
		this.pvpRecord.attackerPartialData = record.attackerPartialData;
		this.pvpRecord.defenderPartialData = record.defenderPartialData;
	}

	/// <summary>
	/// Passes the mode and battle index saved by the last init call, so it must run after init.
	/// </summary>
	public void onClick_Detail() {
		UI_AnalysisPopUp.Instance.setData (this.pvpRecord, m_curGameMode, this.battleIndex, false);
		UI_AnalysisPopUp.Instance.Show();
	}
}
