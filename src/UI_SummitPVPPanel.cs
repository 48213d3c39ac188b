/*
 * Runs the summit arena screen. On show, it either registers the player with the server the first
 * time or asks for new opponents once the refresh cooldown is over, and it lays out the player's
 * defence team in groups of three. The opponent response fills the cards, the last three records
 * and the talent count. Update redraws the attack cooldown, the remaining attack count and the
 * refresh countdown every frame. It also shows a deferred daily talent popup. Fight power totals
 * are computed in coroutines one hero per frame, so the power labels fill in after the rest of the
 * screen.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;
using Dorvimex.Game.Entity;
using System.Collections.Generic;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.Photon.Operations;


public class UI_SummitPVPPanel : MultiUIPanelBase {
	private static UI_SummitPVPPanel m_instance;
	/// <summary>
	/// Uses the instance set in Awake if there is one, and otherwise asks the main UI manager for
	/// it.
	/// </summary>
	public static UI_SummitPVPPanel Instance {
		get {
			if (m_instance == null)
				m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_SummitPVPPanel> ();
			return m_instance;
		}
	}

	public Text txtPower;
	public Text talentQuantity;
	public Text diamondQuantity;
	public Text todayCountText;
	public Text remainTime;
	public Text noRecordRemind;
	public Text refreshCd;
	public GameObject recordArea;
    public Button refreshButton;

	public List<NewToolTip_SummitPVPHeroTeam> heroTeamList = new List<NewToolTip_SummitPVPHeroTeam> ();
	public List<UI_SummitArenaOpponent> uiOpponents = new List<UI_SummitArenaOpponent> ();

	private List<PlayerArenaData> currentOpponent = new List<PlayerArenaData> ();
	private List<SummitArenaRecordDBEntity> recordList = new List<SummitArenaRecordDBEntity> ();
	private List<GameObject> recordObject = new List<GameObject> ();

	private bool isDaily = false;
	private int dailyGet = 0;

	void Awake() {
		m_instance = this;
	}
	void OnDestroy() {
		m_instance = null;
	}

	// Use this for initialization
	void Start () {
	}

	public override void Initialize ()
	{
		base.Initialize ();
	}

	protected override void OnShow ()
	{
		base.OnShow ();


		// A player who has not joined yet goes through the start request, whose callback also
		// fetches opponents. A player who has joined only fetches again when the cooldown has run
		// out, and otherwise keeps the cards already shown.
		if(!DataManager.Instance.GetPlayerData.playerDBEntity.isHyperArena) {
			firstTimeStart ();
		} else if (DataManager.Instance.summitPvPcd <= 0) {
			onStartHyperArenaCallback ();
		}

		showPlayerHeroTeam ();
	}


	//第一次開啟這個系統時會需要呼叫info會server的封包
	public void firstTimeStart() {
		StartHyperArena_ClientRequest request = new StartHyperArena_ClientRequest(onStartHyperArenaCallback);
		request.doGopSendRequest ();
	}

	/// <summary>
	/// Without a defence team, the panel steps back to the previous screen instead of drawing.
	/// </summary>
	public void showPlayerHeroTeam() {
		HeroTeamDBEntity team = null;
		if (DataManager.Instance.GetPlayerData.getHeroTeam (out team, HeroTeamType.HyperArenaDefense)) {
			float power = 0;
			int teamIndex = 0;
			int heroCount = 0;
			List<HeroDBEntity> calcList = new List<HeroDBEntity> ();
			List<HeroDBEntity> currentHeroList = null;
			foreach(HeroDBEntity hero in team.getHeroList(DataManager.Instance.GetPlayerData, true)) {
				// Heroes are split into groups of three, and each group is handed to the slot
				// before the new index when the next group begins, e.g. 7 heroes fill slots 0 and
				// 1 with three each and slot 2 with one. heroTeamList needs at least that many
				// slots.
				if (heroCount % 3 == 0) {
					if (currentHeroList != null)
						heroTeamList [teamIndex - 1].setHeroTeam (currentHeroList);
					teamIndex++;
					currentHeroList = new List<HeroDBEntity> ();
				}
				currentHeroList.Add (hero);
				heroCount++;
				calcList.Add (hero);
			}
			
			// Hands over the last group, which the loop never flushes because no further hero
			// starts a new one.
			if(currentHeroList != null)
				heroTeamList [teamIndex - 1].setHeroTeam (currentHeroList);

			StartCoroutine (this.delayCalcPower (calcList));
		} else {
			UI_MainUIManager.Instance.GoBackPreviousConfig ();
		}
	}

	/// <summary>
	/// Sums one hero per frame and writes the label only at the end, so it stays unchanged until
	/// every hero is counted.
	/// </summary>
	public IEnumerator delayCalcPower(List<HeroDBEntity> calcList) {
		float power = 0f;
		foreach (HeroDBEntity hero in calcList) {
			yield return null;
			power += hero.getFightPower (DataManager.Instance.GetPlayerData, true);
		}
		this.txtPower.text = power.ToString ("0");
	}

	public void refreshEnemy() {
		// Fills only the cards that have a matching entry in currentOpponent.
		for (int i = 0; i < Mathf.Min (uiOpponents.Count, currentOpponent.Count); i++) {
			PlayerSummitArenaData opponent = new PlayerSummitArenaData ();
			opponent.nickName = currentOpponent [i].nickName;
			opponent.picName = currentOpponent [i].picName;
			opponent.playerKey = currentOpponent [i].playerKey;
			opponent.talentQuantity = currentOpponent [i].talentQuantity;
			opponent.exp = currentOpponent[i].exp;
			opponent.guildName = currentOpponent [i].guildName;
			opponent.hyperArenaDefendTime = currentOpponent [i].hyperArenaDefendTime;

			// Only the heroes, the dictionary keys, go on the card; their per-hero fight data is
			// not copied.
			foreach (KeyValuePair<HeroDBEntity, SingleHeroFightData> arenaHero in currentOpponent [i].arenaDefendTeam) {
				opponent.heroTeam.Add (arenaHero.Key);
			}

			uiOpponents[i].data = opponent;
			// Each loop pass starts its own copy of this coroutine, and every copy walks all
			// filled cards.
			StartCoroutine(delaySetEnemyFightPower());
			// Points the card's challenge button back to this panel's attack handler.
			uiOpponents [i].onChallengeCallback = onClick_AttackOpponenet;
		}
	}

	/// <summary>
	/// Starts one card's power calculation per frame instead of all cards in the same frame.
	/// </summary>
	public IEnumerator delaySetEnemyFightPower() {
		for (int i = 0; i < Mathf.Min (uiOpponents.Count, currentOpponent.Count); i++) {
			yield return null;
			StartCoroutine (this.uiOpponents [i].setFightPower ());
		}
	}

	public void refreshRecord() {
		// Old record rows are cleared through ListTool before new rows are built.
		recordObject = ListTool.resetList (recordObject);
		// At most three records are shown here; the full list goes to the record popup.
		int recordCount = 3;
		if (recordList.Count < 3)
			recordCount = recordList.Count;
		if (recordCount == 0) noRecordRemind.gameObject.SetActive (true);
		else noRecordRemind.gameObject.SetActive (false);
		for (int i = 0; i < recordCount; i++) {
			GameObject record = UI_PrefabLoader.Load (PrefabName.PVPRecord_SItem, recordArea, this.GetType());
			recordObject.Add (record);
			record.GetComponent<PVPRecord_SItem> ().init (recordList [i]);
		}
	}

	public void refreshTime() {
		// The next attack time is the last attack plus the cooldown of the player's VIP level, and
		// the label counts down to it against the synchronized server time, showing zero once it
		// has passed.
		DateTime time = DataManager.Instance.GetPlayerData.playerDBEntity.hyperArenaAttackTime + DataManager.Instance.GetPlayerData.playerDBEntity.VIPLevelData.vipExcelData.hyperArenaCd;
		if (time > DataManager.Instance.GetPlayerData.synchronizedNowTime) {
			remainTime.text = time.Subtract (DataManager.Instance.GetPlayerData.synchronizedNowTime).ToString ();
		} else {
			remainTime.text = new TimeSpan(0, 0, 0).ToString ();
		}

		// Attacks left are the VIP limit minus those used, never below zero, e.g. a limit of 5
		// with 2 used shows "3/5", and with 7 used shows "0/5".
		int currentTimes = Mathf.Max(0, DataManager.Instance.GetPlayerData.playerDBEntity.VIPLevelData.vipExcelData.hyperArenaCount - DataManager.Instance.GetPlayerData.playerDBEntity.hyperArenaAttackCount);
		this.todayCountText.text = currentTimes.ToString() + "/" + DataManager.Instance.GetPlayerData.playerDBEntity.VIPLevelData.vipExcelData.hyperArenaCount.ToString ();
	}

	public void refreshPlayerBasicData() {
		talentQuantity.text = DataManager.Instance.GetPlayerData.getItemQuantity (GameDefinitions.Instance.ITEM_TALENT_ID).ToString ();
		diamondQuantity.text = DataManager.Instance.GetPlayerData.getItemQuantity (GameDefinitions.Instance.ITEM_DIAMOND_ID).ToString ();
	}

	/// <summary>
	/// Only sets a flag; the popup itself is shown by the next Update.
	/// </summary>
	public void setGetDailyPopup(int getAmount) {
		this.isDaily = true;
		this.dailyGet = getAmount;
	}

	#region UI Event

	public void onClick_AttackOpponenet(UI_SummitArenaOpponent opponent) {
		// An opponent who defended within the last three hours cannot be attacked, e.g. one who
		// defended 2.5 hours ago only gets the protection alert.
		if (DataManager.Instance.GetPlayerData.synchronizedNowTime - opponent.data.hyperArenaDefendTime < new TimeSpan (3, 0, 0)) {
			TextAlertSystem.Instance.Show (GameOPResultCode.HyperArenaOpponentUnderProtect, 1.5f);
			return;
		}

		UISceneConfig uiSceneConfig = new UISceneConfig ();
		// Opens the team arrange panel in attack mode for this opponent, along with a back button
		// panel.
		uiSceneConfig.addWidgetConfig(UI_SummitTeamArrangePanel.Instance.CreateConfig(UI_SummitTeamArrangePanel_Type.AttackEnemy, opponent.data));
		uiSceneConfig.addWidgetConfig(UI_PreviousPagePanel.Instance.CreateConfig());
		UI_MainUIManager.Instance.switchPanels (uiSceneConfig, true);
	}

	public void onClick_GoToDefenceTeam() {
		UISceneConfig uiSceneConfig = new UISceneConfig ();
		uiSceneConfig.addWidgetConfig(UI_SummitTeamArrangePanel.Instance.CreateConfig(UI_SummitTeamArrangePanel_Type.DefenceTeam, null));
		uiSceneConfig.addWidgetConfig(UI_PreviousPagePanel.Instance.CreateConfig());
		UI_MainUIManager.Instance.switchPanels (uiSceneConfig, true);
	}

	public void onClick_ShowRecord() {
		UI_PVPRecordPopup.Instance.Show (recordList);
	}

    public void onClickRefreshButton() {
        onStartHyperArenaCallback();
    }

    public void onClickGoPurchaseButton() {
        UI_PaymentPopUp.Instance.Show(UI_PaymentPopUp.SubPanelName.OnSale,PaymentType.CashToDiamond);
    }

    public void onClickRuleButton() {
        UI_RulePopUpPanel.Instance.Show(UI_RulePopUpPanel.ruleOwner.pvp2);
    }

	#endregion

	public void onStartHyperArenaCallback() {
		// Starts a ten-second refresh cooldown before the request goes out. Update keeps the
		// refresh button disabled while the cooldown is above zero.
		DataManager.Instance.summitPvPcd = 10f;
		GetHyperArenaOpponent_ClientRequest request = new GetHyperArenaOpponent_ClientRequest(onGetOpponentCallback);
		request.DoGOP_SendRequest (false);
	}
	public void onGetOpponentCallback(GetHyperArenaOpponentResponse response) {
		if (response.result == GameOPResultCode.Success) {
			currentOpponent = response.opponentList;
			recordList = response.record;
			// Creates an empty talent item if the player has none, so the quantity can be written
			// and the result popup can later read it by key.
			if(!DataManager.Instance.GetPlayerData.itemDictionary.ContainsKey(GameDefinitions.Instance.ITEM_TALENT_ID))
				DataManager.Instance.GetPlayerData.itemDictionary.Add (GameDefinitions.Instance.ITEM_TALENT_ID, new ItemDBEntity (GameDefinitions.Instance.ITEM_TALENT_ID, 0, 0f));
			DataManager.Instance.GetPlayerData.itemDictionary [GameDefinitions.Instance.ITEM_TALENT_ID].quantity = response.talentQuantity;
		}
		// Runs even when the request failed, redrawing from the opponents and records kept from
		// before.
		refreshEnemy ();
		refreshRecord ();
		this.refreshPlayerBasicData ();
	}

	void Update() {
		refreshTime ();

		// Shows the daily talent popup once, then clears the flag and amount so it does not show
		// again.
		if (isDaily) {
			ItemDBEntity talentItem = new ItemDBEntity (GameDefinitions.Instance.ITEM_TALENT_ID, this.dailyGet, 0);
			List<ItemDBEntity> receiveItem = new List<ItemDBEntity> ();
			receiveItem.Add (talentItem);
			UI_GetItemPopUp.Instance.Show (receiveItem, string.Empty);
			isDaily = false;
			dailyGet = 0;
		}

        if(DataManager.Instance.summitPvPcd>0)
        {
            // The countdown is rounded up, e.g. 3.2 seconds left shows 4.
            refreshCd.text = Mathf.CeilToInt(DataManager.Instance.summitPvPcd).ToString();
            refreshButton.interactable = false;
        }
        else
        {
            refreshCd.text = PanelContentExcelManager.GetContentText("Arena_ChangeOpponent");
            refreshButton.interactable = true;
        }
			
	}
}
