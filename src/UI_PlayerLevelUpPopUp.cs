/*
 * Shows a before-and-after summary of a player level-up: level, current energy, energy cap and
 * hero level cap. Show stores an optional single before/after pair and starts the level-up
 * animation popup. showAfterAnimation then fills the text fields and displays this panel. With a
 * stored pair it uses renewDataFromInsert. Otherwise RenewData merges DataManager's shared level
 * queue into one span and clears that queue. Energy on either side is derived from the player's
 * current energy and the per-level energyWhenLvUp values from PlayerLevelExcelManager.
 */
using System.Collections;
using System.Collections.Generic;
using Dorvimex.Game.Entity;
using Dorvimex.Core.DataStructures;
using UnityEngine.UI;

public class UI_PlayerLevelUpPopUp : MultiUIPopUpPanel, IBlackGroundOnClick {

	public Text playerLevelBefore;
	public Text energyBefore;
	public Text maxEnergyBefore;
	public Text heroMaxLevelBefore;
	public Text playerLevelAfter;
	public Text energyAfter;
	public Text maxEnergyAfter;
	public Text heroMaxLevelAfter;
	public UnityEngine.GameObject teamUpAnimation;

	/// <summary>
	/// Cached instance set in Awake and cleared in OnDestroy; Instance falls back to the main UI
	/// manager's lookup while it is null.
	/// </summary>
	private static UI_PlayerLevelUpPopUp m_instance;
	public static UI_PlayerLevelUpPopUp Instance {
		get {
			if (m_instance == null) {
				m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_PlayerLevelUpPopUp> ();
			}
			return m_instance;
		}
	}

	private PlayerData playerData;

	/// <summary>
	/// Read from DataManager in RenewData; in each entry item1 is treated as the level data before
	/// a level-up and item2 as the data after it.
	/// </summary>
	private Queue<DorvimexTuple<PlayerLevelExpData, PlayerLevelExpData> > levelQueue;
	/// <summary>
	/// Pair given to Show; when it is null, showAfterAnimation reads the shared queue instead.
	/// </summary>
	private DorvimexTuple<PlayerLevelExpData, PlayerLevelExpData> m_levelData;
	void Awake() {
		m_instance = this;
	}

	void OnDestroy () {
		m_instance = null;
	}

	public override void Initialize () {
		base.Initialize ();
	}

	/// <summary>
	/// Merges all queued level-ups into one span: item1 of the first entry is the start and item2
	/// of the last entry is the end. For example, a queue of (3→4),(4→5) shows 3 before and 5
	/// after.
	/// </summary>
	public override void RenewData () {
		PlayerLevelExpData playerLevelbefore = null;
		PlayerLevelExpData playerLevelafter = null;
		if (DataManager.Instance.levelQueue != null) {
			levelQueue = DataManager.Instance.levelQueue;
			DorvimexTuple<PlayerLevelExpData, PlayerLevelExpData>[] qArray = levelQueue.ToArray ();
			int _ii;
			for (_ii = 0; _ii < qArray.Length; _ii++) {
				// With a single entry both conditions hold at index 0, so that entry supplies both
				// sides.
				if (_ii == 0) {
					playerLevelbefore = qArray [_ii].item1;
				}
				if (_ii == qArray.Length - 1) {
					playerLevelafter = qArray [_ii].item2;
				}
			}
			int addedEnergy = 0;
			if (playerLevelbefore != null && playerLevelafter != null) {
				// Sums energyWhenLvUp for each level above the start, up to and including the end
				// level; for 3→5 that is levels 4 and 5.
				for (int levelId = playerLevelbefore.level + 1; levelId <= playerLevelafter.level; levelId++) {
					PlayerLevelExcelEntity p = PlayerLevelExcelManager.Instance.GetDataByID (levelId);
					addedEnergy += p.energyWhenLvUp;
				}
			}
			if (playerLevelbefore != null) {
				playerLevelBefore.text = playerLevelbefore.level.ToString ();
				// Current energy is taken as the after value, so the before value subtracts the
				// gain: current 50 and a gain of 20 show 30 before and 50 after.
				energyBefore.text = UnityEngine.Mathf.FloorToInt(DataManager.Instance.GetPlayerData.playerDBEntity.currentEnergy - addedEnergy).ToString ();
				maxEnergyBefore.text = playerLevelbefore.playerLevelData.maximumEnergy.ToString ("0");
				heroMaxLevelBefore.text = playerLevelbefore.playerLevelData.maximumHeroLevel.ToString ();
			}
			if (playerLevelafter != null) {
				playerLevelAfter.text = playerLevelafter.level.ToString ();
				energyAfter.text = UnityEngine.Mathf.FloorToInt(DataManager.Instance.GetPlayerData.playerDBEntity.currentEnergy).ToString ();
				maxEnergyAfter.text = playerLevelafter.playerLevelData.maximumEnergy.ToString("0");
				heroMaxLevelAfter.text = playerLevelafter.playerLevelData.maximumHeroLevel.ToString ();
			}
			// Consumes the queue so a later showing does not replay these level-ups.
			DataManager.Instance.levelQueue.Clear ();
		}
	}

    /// <summary>
    /// Fills the fields from one pair, but here current energy is the before value and the gain is
    /// added for the after value. The loop bounds come from each side's playerLevelData.level.
    /// </summary>
    void renewDataFromInsert (DorvimexTuple<PlayerLevelExpData, PlayerLevelExpData> levelUpData)
    {
		if (levelUpData != null) {
			playerLevelBefore.text = levelUpData.item1.level.ToString ();
			energyBefore.text = UnityEngine.Mathf.FloorToInt(DataManager.Instance.GetPlayerData.playerDBEntity.currentEnergy).ToString ();
			maxEnergyBefore.text = levelUpData.item1.playerLevelData.maximumEnergy.ToString ();
			heroMaxLevelBefore.text = levelUpData.item1.playerLevelData.maximumHeroLevel.ToString ();
			playerLevelAfter.text = levelUpData.item2.level.ToString ();
			int addedEnergy = 0;
			for (int levelId = levelUpData.item1.playerLevelData.level + 1; levelId <= levelUpData.item2.playerLevelData.level; levelId++) {
				PlayerLevelExcelEntity p = PlayerLevelExcelManager.Instance.GetDataByID (levelId);
				addedEnergy += p.energyWhenLvUp;
			}
			// For example, current 50 and a gain of 20 show 70 after.
			energyAfter.text = UnityEngine.Mathf.FloorToInt(DataManager.Instance.GetPlayerData.playerDBEntity.currentEnergy + addedEnergy).ToString ();
			maxEnergyAfter.text = levelUpData.item2.playerLevelData.maximumEnergy.ToString ();
			heroMaxLevelAfter.text = levelUpData.item2.playerLevelData.maximumHeroLevel.ToString ();
		}
    }

	/// <summary>
	/// Only records the pair and starts the animation popup; this panel is shown later through
	/// showAfterAnimation.
	/// </summary>
	public void Show(DorvimexTuple<PlayerLevelExpData, PlayerLevelExpData> levelUpData = null) {
		m_levelData = new DorvimexTuple <PlayerLevelExpData, PlayerLevelExpData>();
		m_levelData = levelUpData;
		UI_PlayerLevelUpAnimationPopUp.Instance.Show(true);
	}

	public void showAfterAnimation() {
		// The main UI manager state is set to Done before the data is filled and the panel is
		// shown.
		UI_MainUIManager.Instance.uiManagerState = UIManagerState.Done;
		if (m_levelData != null) {
			renewDataFromInsert (m_levelData);
		} else {
			RenewData ();
		}
		base.Show (true);
	}

	protected override void OnShow () {
		base.OnShow ();
	}

	public void BlackBackground_OnClick() {
		Hide (true);
	}

	protected override void OnHide () {
		// Level and extend buttons are rechecked whenever this popup closes.
		UI_MainUIManager.Instance.checkLevelButtonsAndReminder ();
		UI_MainUIManager.Instance.checkExtendButtonsAndReminder ();
		base.OnHide ();
	}
}
