/*
 * Alert popup announcing a raid boss. Show marks in DataManager that a raid boss exists, sets the
 * message and picks a monster picture. It then opens the panel. Update hides the popup after
 * showTime seconds, and Show resets that count.
 */
using System.Collections.Generic;
using Dorvimex.Game.Entity;
using UnityEngine.UI;

public class UI_RaidBossAlertPopUp : MultiUIPopUpPanel, IBlackGroundOnClick {

    public Text contentText;
    public Image raidbossImage;

	private static UI_RaidBossAlertPopUp m_instance;
	public static UI_RaidBossAlertPopUp Instance {
		get {
			if (m_instance == null) {
				m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_RaidBossAlertPopUp> ();
			}
			return m_instance;
		}
	}

	void Awake () {
		m_instance = this;
	}

	void OnDestroy () {
		m_instance = null;
	}

	public void Show(string content) {
        DataManager.Instance.hasRaidBoss = true;
		duringTime = 0;
		contentText.text = content;

		List<Dorvimex.Game.XOperation.XOperationBase> xopsraids = Dorvimex.Game.XOperation.XOperationBaseManager.Instance.GetAllByType (Dorvimex.Game.Utilities.XOpeartionType.RaidBoss, DataManager.Instance.GetPlayerData.playerDBEntity.serverId);
		if (raidbossImage != null) {
			foreach (Dorvimex.Game.XOperation.XOperationBase raidboss in xopsraids) {
				// Only an enabled raid boss operation that is within its working time at the
				// synchronized time can supply the picture.
				if (raidboss.isEnable && raidboss.workingTimeJudger.isAvalibleInTime (DataManager.Instance.GetPlayerData.synchronizedNowTime)) {
					// The monster is taken from the first entry of the first wave of the boss
					// stage.
					MonsterExcelEntity monsterExcelEntity = MonsterExcelManager.Instance.GetDataByID (raidboss.raidBossData.raidBossExcel.stageExcel.stageWaveList[0].stageWaveData[0].id);
					raidbossImage.sprite = ImageLoader.LoadMonsterPic (monsterExcelEntity.picture);
					// Stopping at the first match means the earliest qualifying operation in the
					// list decides the image.
					break;
				}
			}

		}
		base.Show (true);
	}

	protected override void OnShow () {
		base.OnShow ();
	}

	public void BlackBackground_OnClick() {
		Hide (true);
	}

	public void OnGoButtonClick(){
		UI_RaidBossListPopUp.Instance.Show (true);
		Hide (true);
	}

	public float showTime = 5f;
	float duringTime = 0;
	void Update() {
		// m_isShow gates the timer, so time accrues only while the popup is shown; with the
		// default of 5, it closes about five seconds after Show.
		if (m_isShow) {
			duringTime += UnityEngine.Time.deltaTime;
			if (duringTime >= showTime) {
				duringTime = 0;
				Hide (true);
			}
		}
	}
}
