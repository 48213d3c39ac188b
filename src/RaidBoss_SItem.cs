/*
 * Shows one raid boss entry in a scroll list. Init fills the owner, name, level, picture and
 * remaining HP from a RaidBossDBEntity, walks its attack records to count attackers, total attacks
 * and the local player's damage, and sets the action button from the boss state. While the boss is
 * Encounting, Update refreshes a countdown to escapeTime each frame and re-runs Init once IsEscape
 * reports true. GoToButton_OnClick either opens team arrangement for the boss stage or sends a
 * reward request whose callback re-runs Init. The button handler reads mRaidBossData without a
 * null check, so Init must run first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dorvimex.Game;
using Dorvimex.Game.Entity;
using Dorvimex.Game.IngameData;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;
using UnityEngine.UI;

public class RaidBoss_SItem : ScrollViewSingleItem {
    public Text ownerNameText;
    public Text bossNameText;
    public Text bossLevelText;
    public Text bossHpText;
    public BarControl bossHpBar;
    public Text attackCountText;
    public Button goButton;
    public Text goButtonText;
    public Text restTimeText;
    public Text damageEnoughText;
    public Image bossPic;

    /// <summary>
    /// Entity from the last Init call; Update, the button handlers and the reward callback all read
    /// it.
    /// </summary>
    RaidBossDBEntity mRaidBossData;
    /// <summary>
    /// Countdown template, loaded on each Init and filled with hours, minutes and seconds in
    /// Update.
    /// </summary>
    string restTimeString = string.Empty;

    public void Init(RaidBossDBEntity raidBossData) {
        string damageEnoughLocalString = PanelContentExcelManager.GetContentText("RaidBoss_DamageNotEnough");
        // minRewardDamage is shown as stored, and the reward check below treats it as a percentage
        // of max HP.
        damageEnoughText.text = string.Format(damageEnoughLocalString, raidBossData.ActivityExcel.minRewardDamage);
        restTimeString = PanelContentExcelManager.GetContentText("RaidBoss_RestTime");

        mRaidBossData = raidBossData;

        ownerNameText.text = raidBossData.playerName;
        bossNameText.text = raidBossData.getBossExcelData().getName;
        bossLevelText.text = "Lv." + raidBossData.level.ToString();
        bossPic.sprite = ImageLoader.LoadMonsterPic(raidBossData.getBossExcelData().picture);

        long maxHp = raidBossData.maxHp;
        // Remaining HP is maxHp minus accumulated damage, with thousands separators; e.g. maxHp
        // 1200000 and damage 450000 give "750,000 / 1,200,000".
        bossHpText.text = (maxHp - raidBossData.damage).ToString("#,##0") + " / " + maxHp.ToString("#,##0");
        // Bar fill is the remaining fraction; with the same numbers 750000 / 1200000 = 0.625.
        bossHpBar.SetBarValue((float)(maxHp - raidBossData.damage) / (float)maxHp);

        int attackerCount = 0;
        int attackCount = 0;
        List<int> attackerList = new List<int>();
        bool isEnough = false;
        long personalDamage = 0;
        // Each record is one attack. attackCount counts every record, attackerCount counts
        // distinct attackerKey values, and personalDamage sums the local player's damage; e.g.
        // records by keys 7, 9, 7 give 3 attacks from 2 attackers.
        foreach (RaidBossRecordDBEntity record in raidBossData.recordList) {
            attackCount++;
            if (!attackerList.Contains(record.attackerKey)) {
                attackerList.Add(record.attackerKey);
                attackerCount++;
            }

            if (record.attackerKey == DataManager.Instance.GetPlayerData.playerDBEntity.playerKey) {
                personalDamage += record.damage;
            }
        }

        // The threshold is minRewardDamage percent of maxHp, computed in float; with maxHp 1200000
        // and minRewardDamage 5 the player needs at least 1200000 * 5 * 0.01 = 60000 damage.
        if (personalDamage >= raidBossData.maxHp * raidBossData.ActivityExcel.minRewardDamage * 0.01f) {
            isEnough = true;
        }


        // The not-enough-damage warning is hidden when the threshold is met and also when the boss
        // has escaped.
        damageEnoughText.gameObject.SetActive(!isEnough&&raidBossData.state!=RaidBossDBEntity.RaidBossState.Escape);
        attackCountText.text = string.Format(PanelContentExcelManager.GetContentText("RaidBoss_AttackCount"),
                                            attackerCount, attackCount);
        string bosStateContent = string.Empty;
        // A state other than these three leaves the button's interactable flag unchanged and the
        // button text empty.
        switch (raidBossData.state) {
            case RaidBossDBEntity.RaidBossState.Dead:
                // A reward is offered only if the player has a record flagged isAbleToGetReward
                // and met the threshold; Find returns the first matching record, so only that
                // record's flag is checked.
                RaidBossRecordDBEntity myRecord = raidBossData.recordList.Find(r => r.attackerKey == DataManager.Instance.GetPlayerData.playerDBEntity.playerKey);
                if (myRecord != null && myRecord.isAbleToGetReward
                    && isEnough) {
                    goButton.interactable = true;
                    bosStateContent = PanelContentExcelManager.GetContentText("RaidBoss_Reward");
                } else {
                    goButton.interactable = false;
                    bosStateContent = PanelContentExcelManager.GetContentText("RaidBoss_Dead");
                }

                break;

            case RaidBossDBEntity.RaidBossState.Encounting:
                goButton.interactable = true;
                bosStateContent = PanelContentExcelManager.GetContentText("RaidBoss_Challenge");
                break;

            case RaidBossDBEntity.RaidBossState.Escape:
                goButton.interactable = false;
                bosStateContent = PanelContentExcelManager.GetContentText("RaidBoss_Escape");
                break;
        }

        goButtonText.text = bosStateContent;
    }

    /// <summary>
    /// The countdown shows only while the boss is Encounting; any other state, or no data yet,
    /// clears the text.
    /// </summary>
    void Update() {
        if (mRaidBossData != null && mRaidBossData.state == RaidBossDBEntity.RaidBossState.Encounting) {
            if (mRaidBossData.IsEscape(DataManager.Instance.GetPlayerData.synchronizedNowTime)) {
                // Once escape time is reached, Escape is called on the entity and Init then
                // redraws the whole item from it.
                mRaidBossData.Escape();
                Init(mRaidBossData);
            } else {
                // Only the Hours, Minutes and Seconds components are formatted; e.g. 3 h 5 min 9 s
                // left fills the template with 3, 5 and 9.
                System.TimeSpan span = mRaidBossData.escapeTime - DataManager.Instance.GetPlayerData.synchronizedNowTime;
                restTimeText.text = string.Format(restTimeString, span.Hours, span.Minutes, span.Seconds);
            }
        } else {
            restTimeText.text = string.Empty;
        }
    }

    public void GoToButton_OnClick() {
        // While Encounting, the team arrangement panel opens for the activity's stage, with this
        // boss's bossKey carried in NormalFightData.
        if (mRaidBossData.state == RaidBossDBEntity.RaidBossState.Encounting) {
            CampaignStageExcelEntity stageExcel = mRaidBossData.ActivityExcel.stageExcel;
            NormalFightData normalFightData = new NormalFightData(stageExcel.ID);
            normalFightData.bossKey = mRaidBossData.bossKey;
            UI_MainUIManager.Instance.switchPanels(PanelName.TeamArrange, true, null, null, stageExcel, normalFightData);
        } else if (mRaidBossData.state == RaidBossDBEntity.RaidBossState.Dead&&mRaidBossData.isAbleToGetReward(DataManager.Instance.GetPlayerData.playerDBEntity.playerKey)) {
            GetRaidBossReward_CR raidBossRewardCR = new GetRaidBossReward_CR(mRaidBossData, onResponseCallback);
            raidBossRewardCR.DoGOP_SendRequest(false);
            List<ItemDBEntity> fullRewardList = raidBossRewardCR.gop.fullRewardList;
        }
    }

    /// <summary>
    /// On success Init redraws the item from mRaidBossData, then the rewards are shown and the
    /// reminder badges are rechecked; on failure the result code is shown as an alert for 1.5
    /// seconds.
    /// </summary>
    void onResponseCallback(GetRaidBossRewardResponse response) {
        if (response.resultCode.IsGeneralSuccsess()) {
            Init(mRaidBossData);
            UI_GetItemPopUp.Instance.Show(response.rewardList,string.Empty);
            NewContentReminder.Instance.checkItemListReminder();
            NewContentReminder.Instance.checkExtendList();
        } else {
            TextAlertSystem.Instance.Show(response.resultCode, 1.5f, new string[0]);
		}
    }

    /// <summary>
    /// The detail popup opens only after Init has supplied data.
    /// </summary>
    public void OnShowDetailButtonClick() {
        if (mRaidBossData != null) {
            UI_RaidBossDetailPopUp.Instance.Show(mRaidBossData);
        }
    }
}
