/*
 * Shows the daily mission popup: it gathers the player's available daily missions, sorts them and
 * spawns one row per mission over several frames, and binds the two final bonus rows and the
 * progress bar. OnShow collects and sorts the records, then dynamicLoading fills missionTable and
 * finally sets isDoneLoading; refreshAllMissions, sortPositions and the click handlers do nothing
 * until that flag is set. Claims are sent as FinishMissionClientRequest, and
 * onFinishMissionResponse shows the rewards, then re-reads the claimed records and the final
 * missions and reorders the rows. Hiding the popup re-runs the NewContentReminder checks.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Dorvimex.Core.DataStructures;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;
using UnityEngine;
using UnityEngine.UI;

public class UI_NewDailyPopup : MultiUIPopUpPanel, IBlackGroundOnClick
{
    // single ton
    private static UI_NewDailyPopup m_instance;
    /// <summary>
    /// Fetched from UI_MainUIManager only when no instance is registered; Awake registers it and
    /// OnDestroy clears it, so a destroyed popup is not handed out.
    /// </summary>
    public static UI_NewDailyPopup Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_NewDailyPopup>();
            }
            return m_instance;
        }
    }

    public GridLayoutGroup missionGrid;
    public NewDailySItem normalFinalMission;
    public NewDailySItem vipFinalMission;
    public Image imgBar;
    public Image vipIcon;
    /// <summary>
    /// Handle of the row-spawning coroutine, used so a new load can stop a load still running from
    /// an earlier show.
    /// </summary>
    private Coroutine dynamicLoadingCoroutine;
    /// <summary>
    /// False while rows are being spawned; the handlers check it so they never work on a
    /// half-filled missionTable.
    /// </summary>
    private bool isDoneLoading;
    /// <summary>
    /// Rows in the scroll grid keyed by mission id; the two final missions have fixed rows and are
    /// never in this table.
    /// </summary>
    public Dictionary<int, NewDailySItem> missionTable = new Dictionary<int, NewDailySItem>();

    private void Awake()
    {
        m_instance = this;
    }

    private void OnDestroy()
    {
        m_instance = null;
    }

    protected override void OnShow()
    {
        PlayerData playerData = DataManager.Instance.GetPlayerData;
        base.OnShow();

        var scrollMissionList = new List<DorvimexTuple<MissionRecordDBEntity, bool>>();
        foreach (MissionExcelEntity missionExcelEntity in MissionExcelManager.Instance.GetList)
        {
            if (missionExcelEntity.missionType == MissionType.Daily)
            {
                MissionRecordDBEntity mission = playerData.missionController.getOrCreateRecord(missionExcelEntity, playerData, 0);
                // The normal final mission goes to its fixed row rather than the list, and its
                // progress drives the bar.
                if (missionExcelEntity.id == GameDefinitions.Instance.FINAL_DAILY_BONUS_NORMAL_ID)
                {
                    this.normalFinalMission.init(mission, this.onClick_MissionMain, this.onClick_MissionNavigation);
                    if (this.normalFinalMission.progress != null)
                    {
                        // For example, progress 3 of 5 gives 0.6, and 7 of 5 gives 1.4, which
                        // Clamp01 caps at a full bar.
                        float percentage = (float)this.normalFinalMission.progress.item1 / this.normalFinalMission.progress.item2;
                        this.imgBar.fillAmount = Mathf.Clamp01(percentage);
                    }
                    else
                    {
                        this.imgBar.fillAmount = 0;
                    }
                }
                else if (missionExcelEntity.id == GameDefinitions.Instance.FINAL_DAILY_BONUS_VIP_ID)
                {
                    this.vipFinalMission.init(mission, this.onClick_MissionMain, this.onClick_MissionNavigation);
                }
                else if (missionExcelEntity.checkAvalible(playerData, playerData.missionController))
                {
                    DorvimexTuple<int,int> progress = mission.getCurrentProgress(playerData);
                    scrollMissionList.Add(new DorvimexTuple<MissionRecordDBEntity,bool>(mission, progress.item1 >= progress.item2));
                }
            }
        }

        sortData(scrollMissionList);
        // The VIP icon comes from the VIP level that the VIP final mission's record requires, so
        // that row must already be bound by the loop above.
        int vipNumber = vipFinalMission.missionRecord.excelData.requireVIP;
        VIPExcelEntity vipDetail = VIPExcelManager.Instance.GetDataByID(vipNumber);
        vipIcon.sprite = ImageLoader.LoadOtherPic(vipDetail.picLarge);

        // StartCoroutine runs dynamicLoading up to its first yield before returning, so during
        // that first step dynamicLoadingCoroutine still holds the previous show's coroutine, if
        // one is still running.
        dynamicLoadingCoroutine = StartCoroutine(dynamicLoading(scrollMissionList));
    }
    protected override void OnHide()
    {
        base.OnHide();

        // Runs after the popup closes so the reminder badges reflect any missions claimed here.
        NewContentReminder.Instance.checkDailyMission();
        NewContentReminder.Instance.checkMission();
        NewContentReminder.Instance.checkHero();
        NewContentReminder.Instance.checkItemListReminder();
    }

    public IEnumerator dynamicLoading (List<DorvimexTuple<MissionRecordDBEntity, bool>> scrollMissionList)
    {
        this.isDoneLoading = false;
        // Stops an earlier load so two loops never add rows to the same grid; a second Add of the
        // same mission id into missionTable would throw.
        if (dynamicLoadingCoroutine != null)
        {
            StopCoroutine(dynamicLoadingCoroutine);
        }
        // Old rows are destroyed, the grid is scrolled back to the top and the table is emptied
        // before rebuilding.
        MultiUIPanelBase.DestroyAllChildGameObject(missionGrid.gameObject);
        this.missionGrid.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
        this.missionTable.Clear();

        foreach (DorvimexTuple<MissionRecordDBEntity, bool> record in scrollMissionList)
        {

            GameObject gameObj = UI_PrefabLoader.Load(typeof(NewDailySItem).ToString(), missionGrid.gameObject, GetType());
            NewDailySItem sitem = gameObj.GetComponent<NewDailySItem>();
            sitem.init(record.item1, this.onClick_MissionMain, this.onClick_MissionNavigation);
            missionTable.Add(record.item1.missionId, sitem);

            // Spawns one row per frame, so a long list does not stall a single frame.
            yield return null;
        }
        if (dynamicLoadingCoroutine != null)
        {
            dynamicLoadingCoroutine = null;
        }
        this.isDoneLoading = true;
    }

    public void refreshAllMissions()
    {
        if (this.isDoneLoading)
        {
            List<int> idList = new List<int>(this.missionTable.Keys.ToList());
            this.resetSpecificMissions(idList);
            this.resetFinalMissions();
            this.sortPositions();
        }
    }

    /// <summary>
    /// Ids with no row are skipped, which covers the final mission ids that a claim response can
    /// carry.
    /// </summary>
    public void resetSpecificMissions(List<int> idList)
    {
        PlayerData playerData = DataManager.Instance.GetPlayerData;
        foreach (int id in idList)
        {
            if (this.missionTable.ContainsKey(id))
            {
                // The record is fetched again through the row's excel data, and the row is rebound
                // to whatever record the controller returns now.
                MissionRecordDBEntity mission = playerData.missionController.getOrCreateRecord(this.missionTable[id].missionRecord.excelData, playerData, 0);
                this.missionTable[id].resetRecord(mission);
            }
        }
    }

    /// <summary>
    /// Unlike OnShow, the bar keeps its last value when the normal final mission has no progress.
    /// </summary>
    public void resetFinalMissions()
    {
        PlayerData playerData = DataManager.Instance.GetPlayerData;
        MissionRecordDBEntity mission = playerData.missionController.getOrCreateRecord(normalFinalMission.missionRecord.excelData, playerData, 0);
        normalFinalMission.resetRecord(mission);
        if (normalFinalMission.progress != null)
        {
            float percentage =(float)normalFinalMission.progress.item1 / normalFinalMission.progress.item2;
            imgBar.fillAmount = Mathf.Clamp01(percentage);
        }
        MissionRecordDBEntity missionVip = playerData.missionController.getOrCreateRecord(vipFinalMission.missionRecord.excelData, playerData, 0);
        vipFinalMission.resetRecord(missionVip);
    }

    /// <summary>
    /// Sections are 1 for reached but unclaimed, 2 for in progress and 3 for finished, with ties
    /// broken by mission id. Example: finished id 5, claimable id 9 and in-progress id 2 sort as 9,
    /// 2, 5.
    /// </summary>
    private void sortData (List<DorvimexTuple<MissionRecordDBEntity, bool>> list)
    {
        list.Sort((x, y) =>
        {
            // sort by section
            int xSection = 0;
            if (x.item1.isFinished)
            {
                xSection = 3;
            }
            else if (x.item2)
            {
                xSection = 1;
            }
            else
            {
                xSection = 2;
            }
            int ySection = 0;
            if (y.item1.isFinished)
            {
                ySection = 3;
            }
            else if (y.item2)
            {
                ySection = 1;
            }
            else
            {
                ySection = 2;
            }
            int result = xSection.CompareTo(ySection);
            if (result != 0){
                return result;
            }

            // if section is the same, sort by mission id
            return x.item1.missionId.CompareTo(y.item1.missionId);
        });
    }

    /// <summary>
    /// Rebuilds the sort tuples from each row's current state and moves the rows to the end in
    /// sorted order, so their sibling order in the grid matches the sort.
    /// </summary>
    public void sortPositions()
    {
        if (this.isDoneLoading)
        {
            List<DorvimexTuple<MissionRecordDBEntity, bool>> scrollMissionList = new List<DorvimexTuple<MissionRecordDBEntity, bool>>();
            foreach (KeyValuePair<int, NewDailySItem> keyvalue in this.missionTable)
            {
                if (keyvalue.Value.missionRecord != null)
                {
                    // Finished rows are sorted into section 3 by isFinished whatever their bool
                    // is, and rows with no progress are treated as claimable.
                    if (keyvalue.Value.missionRecord.isFinished)
                    {
                        scrollMissionList.Add(new DorvimexTuple<MissionRecordDBEntity,bool>(keyvalue.Value.missionRecord, true));
                    }
                    else if (keyvalue.Value.progress != null)
                    {
                        if (keyvalue.Value.progress.item1 >= keyvalue.Value.progress.item2)
                        {
                            scrollMissionList.Add(new DorvimexTuple<MissionRecordDBEntity,bool>(keyvalue.Value.missionRecord, true));
                        }
                        else
                        {
                            scrollMissionList.Add(new DorvimexTuple<MissionRecordDBEntity,bool>(keyvalue.Value.missionRecord, false));
                        }
                    }
                    else
                    {
                        scrollMissionList.Add(new DorvimexTuple<MissionRecordDBEntity,bool>(keyvalue.Value.missionRecord, true));
                    }
                }
            }
            this.sortData(scrollMissionList);
            foreach (DorvimexTuple<MissionRecordDBEntity, bool> record in scrollMissionList)
            {
                if (this.missionTable.ContainsKey(record.item1.missionId))
                {
                    this.missionTable[record.item1.missionId].transform.SetAsLastSibling();
                }
            }
        }
        
    }

    /// <summary>
    /// Hides and then destroys the popup; OnDestroy then clears the singleton.
    /// </summary>
    public void BlackBackground_OnClick()
    {
        this.Hide();
        Destroy(gameObject);
    }

    /// <summary>
    /// Claims every mission, both final missions included, that has a record in recordTable[0], is
    /// not finished and has reached its target; each is paired with 0, where a single claim sends
    /// the mission's xopId.
    /// </summary>
    public void onClick_FinishAllMission()
    {
        if (!this.isDoneLoading)
        {
            return;
        }

        List<int> idList = new List<int>(this.missionTable.Keys.ToList());
        idList.Add(this.normalFinalMission.missionRecord.missionId);
        idList.Add(this.vipFinalMission.missionRecord.missionId);

        List<DorvimexTuple<int, int>> finishMissionIdList = new List<DorvimexTuple<int, int>>();
        foreach (int id in idList)
        {
            if (DataManager.Instance.GetPlayerData.missionController.recordTable[0].ContainsKey(id))
            {
                MissionRecordDBEntity record = DataManager.Instance.GetPlayerData.missionController.recordTable[0][id];
                DorvimexTuple<int, int> progress = record.getCurrentProgress(DataManager.Instance.GetPlayerData);
                if(record.isFinished == false && progress.item1 >= progress.item2)
                {
                    finishMissionIdList.Add(new DorvimexTuple<int,int>(id, 0));
                }
            }
        }

        // No request is sent when nothing can be claimed.
        if (finishMissionIdList.Count > 0)
        {
            // Claim-all is sent with isAllMission set, but a single claim is not.
            FinishMissionClientRequest request = new FinishMissionClientRequest(finishMissionIdList, onFinishMissionResponse, isAllMission: true);
            request.doGopSendRequest();
        }
    }

    public void onClick_MissionMain(NewDailySItem sitem)
    {
        if (!this.isDoneLoading)
        {
            return;
        }

        // Sends the row's mission id with its xopId; this method does not check progress before
        // sending.
        List <DorvimexTuple<int, int>> finishMissionIdList = new List<DorvimexTuple<int, int>>() { new DorvimexTuple<int,int>(sitem.missionRecord.missionId, sitem.missionRecord.xopId) };
        FinishMissionClientRequest request = new FinishMissionClientRequest(finishMissionIdList, this.onFinishMissionResponse);
        request.doGopSendRequest();
    }

    /// <summary>
    /// The rewards shown are the excel bonus items of every mission id in the response, added one
    /// by one, so two missions granting the same item show it twice.
    /// </summary>
    public void onFinishMissionResponse (FinishMissionResponse response)
    {
        if (response.result.IsGeneralSuccsess())
        {
            List<ItemDBEntity> itemList = new List<ItemDBEntity>();
            foreach (DorvimexTuple<int, int> t in response.missionId)
            {
                MissionExcelEntity excelMission = MissionExcelManager.Instance.GetDataByID(t.item1);
                if (excelMission != null)
                {
                    foreach (ItemDBEntity item in excelMission.bonusItemList)
                    {
                        itemList.Add(item);
                    }
                }
            }

            UI_ConfirmOnlyPopUp.Instance.Show(string.Empty, itemList, null);

            UI_MainUIManager.Instance.RenewResourcesPanelAction();

            // The level-up popup opens only when DataManager has queued levels.
            if (DataManager.Instance.levelQueue != null && DataManager.Instance.levelQueue.Count != 0)
            {
                UI_PlayerLevelUpPopUp.Instance.Show();
            }
            // After the shared panels are refreshed, only the returned missions are re-read, while
            // both final missions are always refreshed because claims change their progress.
            UI_PlayerRoughInfoPanel.Instance.RenewData();

            resetSpecificMissions(response.missionId.Select(t=>t.item1).ToList());
            this.resetFinalMissions();
            this.sortPositions();
        }
        else
        {
            // When the claim fails, the rows stay unchanged and only the result text is shown.
            TextAlertSystem.Instance.Show(response.result);
        }
    }

    /// <summary>
    /// Ignored while rows are loading or when the row has no record; otherwise NavigationHelper
    /// takes the player to the mission's target.
    /// </summary>
    public void onClick_MissionNavigation(NewDailySItem sitem)
    {
        if (!this.isDoneLoading)
        {
            return;
        }

        if (sitem != null && sitem.missionRecord != null)
        {
            NavigationHelper.navigateByMission(sitem.missionRecord);
        }
    }
}
