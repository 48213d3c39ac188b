/*
 * Handles the awaken actions for one hero. Show stores the hero id, and the unlock, level-up and
 * rank-up buttons each send a client request for that id, the last two with an amount of 1. When a
 * request succeeds, successAwaken refreshes both the full and partial resource panels.
 */
using UnityEngine;
using UnityEngine.UI;


using Dorvimex.Game.Entity;

public class UI_AwakenPopUp : MultiUIPopUpPanel, IBlackGroundOnClick {

	private static UI_AwakenPopUp m_instance = null;	
	public static UI_AwakenPopUp Instance{
		get{
			if(m_instance == null)
				m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_AwakenPopUp>();
			return m_instance;
		}
	}

	void Awake () {
		m_instance = this;
	}

	void OnDestroy () {
		m_instance = null;
	}

	int heroId;

	public void Show(int hero) {
		Show(true);
		heroId = hero;
	}

	/// <summary>
	/// A background tap only refreshes the main resource panel.
	/// </summary>
	public void BlackBackground_OnClick() {
		UI_ResourcesPanel.Instance.RenewData ();
	}

	public void onClickUnlock() {
		HeroAwaken_ClientRequest ins = new HeroAwaken_ClientRequest (heroId);
		ins.DoGOp_SendRequest (successAwaken);
	}

	public void successAwaken() {
		UI_ResourcesPanel.Instance.RenewData ();
		UI_PartialResourcePanel.Instance.RenewData ();
	}

	public void onClickLevelUp() {
		AwakenLevelUp_ClientRequest ins = new AwakenLevelUp_ClientRequest (heroId, 1);
		ins.DoGOp_SendRequest (successAwaken);
	}

	public void onClickRankUp() {
		AwakenRankUp_ClientRequest ins = new AwakenRankUp_ClientRequest (heroId, 1);
		ins.DoGOp_SendRequest (successAwaken);
	}
}
