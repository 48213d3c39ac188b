/*
 * Lists the server's raid bosses in a popup, filtered by a tab that is remembered across sessions
 * in PlayerPrefs. Show first checks that a raid boss operation is active for the player's server,
 * and only then requests the list from the server and opens the panel. The response replaces the
 * cached list and forces a redraw through SwitchShowType, which picks the filter and calls
 * UpdateBossList to sort, filter and instantiate one row per boss. Hiding the panel asks the
 * content reminder to recheck raid bosses.
 */
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.XOperation;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Dorvimex.Game.IngameData;
using System;
using Dorvimex.Game.Entity;

public class UI_RaidBossListPopUp : MultiUIPopUpPanel, IBlackGroundOnClick
{
    /// <summary>
    /// Filter tabs; their integer values are what is stored in PlayerPrefs and compared with tab
    /// indices.
    /// </summary>
    public enum ShowType
    {
        All,
        New,
        Joined,
        Finished
    }

    static UI_RaidBossListPopUp m_instance;

    public List<GameObject> tabActiveObjList = new List<GameObject>();
    public GridLayoutGroup bossGrid;
    public GameObject noBossGO;

    List<RaidBossDBEntity> raidBossList = new List<RaidBossDBEntity>();
    ShowType mShowType;

    public static UI_RaidBossListPopUp Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_RaidBossListPopUp>();
            }
            return m_instance;
        }
    }

    void Awake()
    {
        m_instance = this;
        // Restores the last chosen tab, or 0 (All) when nothing was saved.
        mShowType = (ShowType)PlayerPrefs.GetInt("RaidBossShowType", 0);
    }
    
    void OnDestroy()
    {
        m_instance = null;
    }

    public override void Show(bool playAnimation = true)
    {
        var list = XOperationBaseManager.Instance.GetAllByType(XOpeartionType.RaidBoss, DataManager.Instance.GetPlayerData.playerDBEntity.serverId);

        var isWorking = false;
        foreach (XOperationBase o in list)
        {
            // Any one enabled operation inside its working window is enough.
            if (o.isEnable && o.workingTimeJudger.isAvalibleInTime(DataManager.Instance.GetPlayerData.synchronizedNowTime))
            {
                isWorking = true;
            }
        }

        if (!isWorking)
        {
            // With no active operation the panel is not shown at all, only the alert.
            TextAlertSystem.Instance.Show(GameOPResultCode.XOperationIsNotWorking, 1.5f);
        }
        else
        {
            GetRaidBossList();
            base.Show(playAnimation);
        }
    }

    protected override void OnShow()
    {
        base.OnShow();
    }

    protected override void OnHide()
    {
        base.OnHide();

        NewContentReminder.Instance.checkRaidBossReminder();
    }

    public void BlackBackground_OnClick()
    {
        Hide();
    }

    void GetRaidBossList()
    {
        var request = new GetRaidBossListClientRequest(OnGetRaidBossList);
        request.doSendRequest();
    }

    public void OnGetRaidBossList(GetRaidBossListResponse response)
    {
        if (response.resultCode.IsGeneralSuccsess())
        {
            // A failed response leaves the cached list and the data manager's raid boss flag
            // unchanged.
            raidBossList = response.raidBossList;
            SwitchShowType((int)mShowType, true);

            DataManager.Instance.hasRaidBoss = false;
        }
    }

    public void SwitchShowType(int typeId, bool forceUpdate)
    {
        // Any integer is folded into the four tabs by modulo, e.g. 5 selects New; the redraw is
        // skipped when that tab is already active unless forceUpdate is set.
        if (((int)mShowType != typeId % 4) || forceUpdate)
        {
            mShowType = (ShowType)(typeId % 4);
            PlayerPrefs.SetInt("RaidBossShowType", (int)mShowType);

            for(int i = 0; i < tabActiveObjList.Count; i++)
            {
                tabActiveObjList[i].SetActive((i == typeId));
            }

            UpdateBossList();
        }
    }

    public void SwitchShowType(int typeId)
    {
        SwitchShowType(typeId, false);
    }

    public void UpdateBossList()
    {
        DestroyAllChildGameObject(bossGrid.gameObject);

        int playerKey = DataManager.Instance.GetPlayerData.playerDBEntity.playerKey;
        // Order: encountering bosses first, then bosses this player can claim a reward from, then
        // the rest; within each group a newer encounterTime comes first.
        raidBossList.Sort(
            (x, y) =>
            {
                if (x.state == RaidBossDBEntity.RaidBossState.Encounting)
                {
                    if (y.state != RaidBossDBEntity.RaidBossState.Encounting)
                    {
                        return -1;
                    }
                    else
                    {
                        return -x.encounterTime.CompareTo(y.encounterTime);
                    }
                }
                else
                {
                    if (y.state == RaidBossDBEntity.RaidBossState.Encounting)
                    {
                        return 1;
                    }
                    else if (x.isAbleToGetReward(playerKey))
                    {
                        if (!y.isAbleToGetReward(playerKey))
                        {
                            return -1;
                        }
                        else
                        {
                            return -x.encounterTime.CompareTo(y.encounterTime);
                        }
                    }
                    else if (y.isAbleToGetReward(playerKey))
                    {
                        return 1;
                    }
                }
                return -x.encounterTime.CompareTo(y.encounterTime);
            });

        bool anyBoss = false;
        var count = 0;
        foreach (RaidBossDBEntity raidBoss in raidBossList)
        {
            bool show = true;
            switch (mShowType)
            {
                case ShowType.All:
                    show = true;
                    break;
                case ShowType.Finished:
                    show = (raidBoss.state == RaidBossDBEntity.RaidBossState.Dead);
                    break;
                case ShowType.Joined:
                    // Joined and New both cover only live bosses, split by whether the local
                    // player has an attack record on them.
                    show = (raidBoss.state == RaidBossDBEntity.RaidBossState.Encounting && raidBoss.recordList.Exists(r => r.attackerKey == DataManager.Instance.GetPlayerData.playerDBEntity.playerKey));
                    break;
                case ShowType.New:
                    show = (raidBoss.state == RaidBossDBEntity.RaidBossState.Encounting && !raidBoss.recordList.Exists(r => r.attackerKey == DataManager.Instance.GetPlayerData.playerDBEntity.playerKey));
                    break;
            }

            if (show)
            {
                RaidBoss_SItem comp = UI_PrefabLoader.Load(PrefabName.RaidBoss_SItem, bossGrid.gameObject, this.GetType()).GetComponent<RaidBoss_SItem>();
                comp.Init(raidBoss);
                anyBoss = true;

                count++;
                // At most MAXIMUM_RAIDBOSS_IN_UI rows are created; bosses filtered out do not
                // count toward the cap.
                if (count >= GameDefinitions.Instance.MAXIMUM_RAIDBOSS_IN_UI)
                {
                    break;
                }
            }
        }


        // The empty-state object shows when no boss passed the filter.
        noBossGO.SetActive(!anyBoss);
    }
}
