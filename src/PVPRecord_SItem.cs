/*
 * One row in the summit PVP record list, seen from the local player's side. It shows the
 * opponent's profile, the local player's talent change, a win or loss banner with a matching
 * talent colour, and the time of the battle relative to the synchronized server time. The record
 * is kept so the detail button can open the detail popup for it.
 */
using Dorvimex.Game.Entity;
using UnityEngine;
using UnityEngine.UI;

public class PVPRecord_SItem : MonoBehaviour {
	public Image imgWinLoseBanner;
	public Text txtWinLoseText;
	public Sprite winBanner;
	public Sprite loseBanner;

	public Image imgPlayerIcon;
	public Text txtPlayerName;
	public Text txtPlayerLevel;
	public Text txtBattleTime;
	public Text txtTalent;

	public Image imgRevenge;
	public Image imgDetail;

	/// <summary>
	/// Kept only for onClick_Detail.
	/// </summary>
	private SummitArenaRecordDBEntity summitRecord;

	/// <summary>
	/// A light green used for the talent text when the local player won. Losses use red.
	/// </summary>
	private Color getTalentColor = new Color(64f/255, 1, 76f/255);
    public PVPRecord_SItem() {
	}
	
	public void init(SummitArenaRecordDBEntity summitRecord) {
		this.summitRecord = summitRecord;
		bool isAttacker = true;
		// The local player counts as the attacker only when the attacker key matches their player
		// key. Any other record is treated as one where they defended.
		if (summitRecord.attackerKey == DataManager.Instance.GetPlayerData.playerDBEntity.playerKey) {
			isAttacker = true;
		}
		else {
			isAttacker = false;
		}
		if (isAttacker) {
			// The opponent is drawn, so an attacker sees the defender's data and a defender sees
			// the attacker's.
			this.imgPlayerIcon.sprite = ImageLoader.LoadPlayerIcon (summitRecord.defenderPartialData.picName);
			this.txtPlayerName.text = summitRecord.defenderPartialData.nickName;
			this.txtPlayerLevel.text = summitRecord.defenderPartialData.levelData.level.ToString();
			// The talent value always belongs to the local player's own side.
			this.txtTalent.text = summitRecord.attackerTalentChange.ToString("0");
		}
		else {
			this.imgPlayerIcon.sprite = ImageLoader.LoadPlayerIcon (summitRecord.attackerPartialData.picName);
			this.txtPlayerName.text = summitRecord.attackerPartialData.nickName;
			this.txtPlayerLevel.text = summitRecord.attackerPartialData.levelData.level.ToString();
			this.txtTalent.text = summitRecord.defenderTalentChange.ToString("0");
		}

		// The local player won if their role matches the outcome: attacker with attacker win, or
		// defender with attacker loss. For example, defender and isAttackerWin false gives !(false
		// ^ false), which is true.
		bool isWin = !(isAttacker ^ summitRecord.isAttackerWin);
		if (isWin) {
			this.imgWinLoseBanner.sprite = winBanner;
			this.txtWinLoseText.text = PanelContentExcelManager.GetContentText ("Summit_Record_Win");
			this.txtTalent.color = getTalentColor;
		}
		else {
			this.imgWinLoseBanner.sprite = loseBanner;
			this.txtWinLoseText.text = PanelContentExcelManager.GetContentText ("Summit_Record_Lose");
			this.txtTalent.color = Color.red;
		}
		// The time text is relative to the synchronized now time, not the device clock.
		this.txtBattleTime.text = PanelContentExcelManager.getLatestTimeString (summitRecord.datetime, DataManager.Instance.GetPlayerData.synchronizedNowTime);
	}

	public void onClick_Revenge() {
		
	}

	public void onClick_Detail() {
		UI_PVPRecordDetailPopup.Instance.Show (this.summitRecord);
	}
}
