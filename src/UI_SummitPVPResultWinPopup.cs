/*
 * Shows the result of a won summit arena fight. setData stores the fight and logs an analytics
 * event with the player's hero IDs. Show starts polling for the server's finish response,
 * resending the stored request twice and then giving up with a loading timeout. When the response
 * arrives, the player's talent count is updated, the gained amount is shown and each team row is
 * revealed half a second apart.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using Dorvimex.Game.Entity;
using System.Collections.Generic;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.IngameData;

public class UI_SummitPVPResultWinPopup : MultiUIPopUpPanel {
	private static UI_SummitPVPResultWinPopup m_instance;
	public static UI_SummitPVPResultWinPopup Instance {
		get {
			if (m_instance == null)
				m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_SummitPVPResultWinPopup> ();
			return m_instance;
		}
	}



	public List<UI_SummitPvPResultTeamItem> teamItems;
	public Text talentQuantityText;

	/// <summary>
	/// Public because each result row's detail button reads it through Instance.
	/// </summary>
	public SummitPVPFightData m_fightData;

	private float responseTimeOut = 0f;
	private bool firstResend = false;
	private bool secondResend = false;

	private ItemDBEntity gainItem = null;

	public void setData(SummitPVPFightData fightData) {
		m_fightData = fightData;

		string heroIDstring = string.Empty;
		// Builds a comma-separated list of hero IDs, e.g. "101,102,103".
		foreach (HeroExcelEntity hero in m_fightData.playerHeroTeam.getHeroExcelList()) {
			if (heroIDstring != string.Empty) {
				heroIDstring += ",";
			}
			heroIDstring += hero.id;
		}

		Dictionary<DimensionName, string> additionalParams = DataManager.Instance.GetDimensionDic ();

		// The dictionary from GetDimensionDic must not already hold these three keys, since Add
		// throws on a duplicate key.
		additionalParams.Add (DimensionName.HeroTeam, heroIDstring);
		additionalParams.Add (DimensionName.Path, PathName.Admin.ToString ());
		additionalParams.Add (DimensionName.GameOperation, "HyperArenaFinishFightOperation");

		GoogleAnalyticsV4.instance.LogEvent ("HyperArenaFinishFight", "Win", "PVP2", 0L, additionalParams);
	}

	public override void Show (bool playAnimation = true)
	{
		// The popup always opens without animation, whatever value was passed in.
		base.Show (false);


		// The timeout and resend flags are reset so each showing gets its own resend and timeout
		// cycle.
		responseTimeOut = 0f;
		firstResend = false;
		secondResend = false;
		CoroutineRunner.Instance.StartCoroutine (WaitForResponse ());
	}

	IEnumerator WaitForResponse ()
	{
		// Polls once per frame until DataManager holds the finish response.
		while (DataManager.Instance.finishHyperArenaResponse == null)
		{
			responseTimeOut += Time.deltaTime;
			// Each flag lets one resend happen, one at 2.5 seconds and one at 5 seconds, instead
			// of one every frame after the threshold.
			if (responseTimeOut > 2.5f && firstResend == false)
			{
				firstResend = true;
				resendRequest ();
			}
			if (responseTimeOut > 5f && secondResend == false)
			{
				secondResend = true;
				resendRequest ();
			}
			// At ten seconds it hands over to the manager's loading timeout and stops waiting,
			// leaving the talent and team rows unset.
			if (responseTimeOut >= 10f)	
			{
				responseTimeOut = 0f;
				UI_MainUIManager.Instance.LoadingTimeOutFunc ();
				break;
			}
			yield return null;
		}
		if (DataManager.Instance.finishHyperArenaResponse != null)
		{
			ItemDBEntity finalTalentItem = DataManager.Instance.finishHyperArenaResponse.finalTalentItem;
			// The indexer needs a talent item already in the dictionary, such as the one the arena
			// panel adds when it loads opponents.
			ItemDBEntity originTalentItem = DataManager.Instance.GetPlayerData.itemDictionary [GameDefinitions.Instance.ITEM_TALENT_ID];
			DataManager.Instance.GetPlayerData.itemDictionary [GameDefinitions.Instance.ITEM_TALENT_ID].quantity = DataManager.Instance.finishHyperArenaResponse.finalTalentItem.quantity;
			this.gainItem = DataManager.Instance.finishHyperArenaResponse.gainItem;

			setTalentUI ();
		}
	}

	private void resendRequest () {
		if (DataManager.Instance.finishHyperArenaRequest != null) {
			DorvimexPhotonClientWrapper.Instance.SendRequest (DataManager.Instance.finishHyperArenaRequest, false);
		}
	}

	void setTalentUI() {
		// Uses gainItem from the response, so it only runs after the response has arrived.
		int gainTalent = this.gainItem.quantity;
		this.talentQuantityText.text = "+" + gainTalent.ToString ();
		setTeamUI ();
	}

	void setTeamUI() {
		StartCoroutine (startSet ());
	}

	public IEnumerator startSet() {
		for (int i = 0; i <teamItems.Count; i++) {
			// Waits for each row's coroutine, including its half-second pause, before starting the
			// next row.
			yield return StartCoroutine (indivisulSet<int> (i));
		}
	}

	public IEnumerator indivisulSet<T>(int num) {
		teamItems[num].gameObject.SetActive (true);
		teamItems [num].init (m_fightData, num);
		yield return new WaitForSeconds (0.5f);
	}

	#region UI Event
	void Awake() {
		m_instance = this;
	}

	void OnDestroy() {
		m_instance = null;
	}

	public void onclickReturn() {
		Hide();
	}
	#endregion
}
