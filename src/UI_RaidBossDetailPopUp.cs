/*
 * Shows one raid boss's details in a popup: owner, name, level, portrait, remaining HP, whether
 * the player has dealt enough damage for a reward, and the latest attack records. Show stores the
 * entity and fills every widget through UpdateBossData before the panel opens. Update then counts
 * down to the boss's escape time every frame and, once that time passes, marks the boss escaped
 * and redraws. The action button either sends the player to team arrangement to fight the boss or
 * requests the kill reward, after which this popup and the boss list popup are both redrawn.
 */
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;
using System;
using UnityEngine;
using UnityEngine.UI;
using Dorvimex.Game.Entity;
using Dorvimex.Game.IngameData;

public class UI_RaidBossDetailPopUp : MultiUIPopUpPanel, IBlackGroundOnClick
{
    /// <summary>
    /// Cached instance, set in Awake, cleared in OnDestroy, and otherwise looked up lazily from the
    /// main UI manager by Instance.
    /// </summary>
    static UI_RaidBossDetailPopUp m_instance;

    public GridLayoutGroup recordGrid;
    public Text ownerNameText;
    public Text bossNameText;
    public Text bossLevelText;
    public Text bossHpText;
    public BarControl bossHpBar;
    public Button goButton;
    public Text goButtonText;
    public Text restTimeText;
    public Text damageEnoughText;

    public Image bossPic;

    /// <summary>
    /// Countdown format string, loaded in UpdateBossData and filled by Update with hours, minutes
    /// and seconds as arguments 0 to 2.
    /// </summary>
    string restTimeString = string.Empty;
    /// <summary>
    /// Boss currently shown; it stays null until Show runs, and Update checks for that before
    /// touching it.
    /// </summary>
    RaidBossDBEntity mRaidBossData;

    public static UI_RaidBossDetailPopUp Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_RaidBossDetailPopUp>();
            }
            return m_instance;
        }
    }

    void Awake()
    {
        m_instance = this;
    }

    void OnDestroy()
    {
        m_instance = null;
    }

    public void Show(RaidBossDBEntity raidBoss)
    {
        mRaidBossData = raidBoss;
        // Widgets are filled before base.Show, so the panel does not open showing the previous
        // boss's values.
        UpdateBossData();
        base.Show();
    }

    protected override void OnShow()
    {
        base.OnShow();
    }

    public void BlackBackground_OnClick()
    {
        Hide();
    }

    void UpdateBossData()
    {
        {
            string damageBaseFormatContent = PanelContentExcelManager.GetContentText("RaidBoss_DamageNotEnough");
            damageEnoughText.text = string.Format(damageBaseFormatContent, mRaidBossData.ActivityExcel.minRewardDamage);

            restTimeString = PanelContentExcelManager.GetContentText("RaidBoss_RestTime");
            ownerNameText.text = mRaidBossData.playerName;
            bossNameText.text = mRaidBossData.getBossExcelData().getName;
            bossLevelText.text = "Lv." + mRaidBossData.level.ToString();
            bossPic.sprite = ImageLoader.LoadMonsterPic(mRaidBossData.getBossExcelData().picture);

            long maxHp = mRaidBossData.maxHp;
            // Remaining HP is maxHp minus accumulated damage; e.g. maxHp 2000 and damage 500 give
            // "1,500 / 2,000" and a bar value of 0.75.
            bossHpText.text = (maxHp - mRaidBossData.damage).ToString("#,##0") + " / " + maxHp.ToString("#,##0");
            bossHpBar.SetBarValue((float)(maxHp - mRaidBossData.damage) / (float)maxHp);
        }

        {
            var goButtonContent = string.Empty;
            var isEnough = false;
            long totalUsrDamage = 0;
            // Adds up damage from every record whose attacker is the local player.
            foreach (RaidBossRecordDBEntity r in mRaidBossData.recordList)
            {
                if (r.attackerKey == DataManager.Instance.GetPlayerData.playerDBEntity.playerKey)
                {
                    totalUsrDamage += r.damage;
                }
            }
            // minRewardDamage is treated as a percentage of max HP: with maxHp 1,000,000 and
            // minRewardDamage 5 the player needs at least 50,000 total damage.
            if (totalUsrDamage >= mRaidBossData.maxHp * mRaidBossData.ActivityExcel.minRewardDamage * 0.01f)
            {
                isEnough = true;
            }

            // The not-enough-damage hint is hidden once the threshold is met, and also for escaped
            // bosses.
            damageEnoughText.gameObject.SetActive(!isEnough && mRaidBossData.state != RaidBossDBEntity.RaidBossState.Escape);
            switch (mRaidBossData.state)
            {
                case RaidBossDBEntity.RaidBossState.Dead:
                    {
                        // A dead boss offers the reward only when the entity says this player can
                        // still claim it and the damage threshold is met; otherwise the button is
                        // disabled with the dead label.
                        if (mRaidBossData.isAbleToGetReward(DataManager.Instance.GetPlayerData.playerDBEntity.playerKey) && isEnough)
                        {
                            goButton.interactable = true;
                            goButtonContent = PanelContentExcelManager.GetContentText("RaidBoss_Reward");
                        }
                        else
                        {
                            goButton.interactable = false;
                            goButtonContent = PanelContentExcelManager.GetContentText("RaidBoss_Dead");
                        }

                        break;
                    }
                case RaidBossDBEntity.RaidBossState.Encounting:
                    {
                        goButton.interactable = true;
                        goButtonContent = PanelContentExcelManager.GetContentText("RaidBoss_Challenge");
                        break;
                    }
                case RaidBossDBEntity.RaidBossState.Escape:
                    {
                        goButton.interactable = false;
                        goButtonContent = PanelContentExcelManager.GetContentText("RaidBoss_Escape");
                        break;
                    }
            }
            goButtonText.text = goButtonContent;
        }

        // Old record rows are destroyed before rebuilding, so repeated calls do not stack rows.
        DestroyAllChildGameObject(recordGrid.gameObject);

        if (mRaidBossData.recordList != null)
        {
            // Sorts the entity's own list in place with the newest attackTime first, so the rows
            // created are the latest attacks, capped at MAXIMUM_RAIDBOSS_RECORD_IN_UI.
            mRaidBossData.recordList.Sort((x, y) =>
            {
                return -x.attackTime.CompareTo(y.attackTime);
            });

            var count = 0;
            foreach (RaidBossRecordDBEntity r in mRaidBossData.recordList)
            {
                var o = UI_PrefabLoader.Load(PrefabName.RaidBossRecord_SItem, recordGrid.gameObject, this.GetType());
                var comp = o.GetComponent<RaidBossRecord_SItem>();
                comp.Init(r);

                count++;
                if (count >= GameDefinitions.Instance.MAXIMUM_RAIDBOSS_RECORD_IN_UI)
                {
                    break;
                }
            }
        }
    }

    public void GoToButton_OnClick()
    {
        if (mRaidBossData.state == RaidBossDBEntity.RaidBossState.Encounting)
        {
            // The stage comes from the boss's activity data, and the boss key is attached to the
            // fight data passed to team arrangement.
            CampaignStageExcelEntity tempExcel = mRaidBossData.ActivityExcel.stageExcel;
            NormalFightData stageData = new NormalFightData(tempExcel.ID); // normal only
            stageData.bossKey = mRaidBossData.bossKey;

            UI_MainUIManager.Instance.uiManagerState = UIManagerState.Done;
            UI_MainUIManager.Instance.switchPanels(
                PanelName.TeamArrange,
                true,
                null,
                null,
                tempExcel,
                stageData,
                null,
                null,
                -1,
                "Normal");
        }
        else if (mRaidBossData.state == RaidBossDBEntity.RaidBossState.Dead &&
            mRaidBossData.isAbleToGetReward(DataManager.Instance.GetPlayerData.playerDBEntity.playerKey))
        {
            // The request is sent and both popups are redrawn right away, without waiting for
            // onResponseCallback; the callback only shows the received items, or the error code
            // for 1.5 seconds.
            GetRaidBossReward_CR request = new GetRaidBossReward_CR(mRaidBossData, onResponseCallback);
            request.DoGOP_SendRequest(false);

            UpdateBossData();
            UI_RaidBossListPopUp.Instance.UpdateBossList();
        }
    }

    void onResponseCallback(GetRaidBossRewardResponse response)
    {
        if (response.resultCode.IsGeneralSuccsess())
        {
            UI_GetItemPopUp.Instance.Show(response.rewardList);
        }
        else
        {
            TextAlertSystem.Instance.Show(response.resultCode, 1.5f);
        }
    }

    void Update()
    {
        // Runs every frame; only an encountering boss has a countdown, and every other case blanks
        // the timer text.
        if (mRaidBossData != null && mRaidBossData.state == RaidBossDBEntity.RaidBossState.Encounting)
        {
            // Once the synchronized server time passes the escape point, Escape is applied to the
            // entity and UpdateBossData redraws the button and the hint.
            if (mRaidBossData.IsEscape(DataManager.Instance.GetPlayerData.synchronizedNowTime))
            {
                mRaidBossData.Escape();
                UpdateBossData();
            }
            else
            {
                // Remaining time is escapeTime minus synchronized now; only its Hours, Minutes and
                // Seconds components are passed to the format.
                TimeSpan restTime = mRaidBossData.escapeTime - DataManager.Instance.GetPlayerData.synchronizedNowTime;
                restTimeText.text = string.Format(restTimeString, restTime.Hours, restTime.Minutes, restTime.Seconds);
            }
        }
        else
        {
            restTimeText.text = string.Empty;
        }
    }
}
