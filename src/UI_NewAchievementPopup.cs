/*
 * Builds the achievement list from the mission table's achievement groups. Each group gets a sort
 * record that computes its state, and groups without a final record are dropped. The rest are
 * ordered by sort value and then group id, and each gets a row. Claiming a row sends its mission
 * and xop id to the server; the answer shows the rewards in a confirm pop-up, refreshes the
 * resources panel and rebuilds the list. Closing asks the new-content reminder to check missions
 * again.
 */
using System.Collections.Generic;
using System.Linq;
using Dorvimex.Core.DataStructures;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Photon.Operations;

/// <summary>
/// The achievements, one row per group of missions with the group's progress; rows whose reward
/// waits come first, then those in progress, then those done. Clicking a row claims its mission.
/// </summary>
public class UI_NewAchievementPopup : MultiUIPopUpPanel, IBlackGroundOnClick
{
    private static UI_NewAchievementPopup m_instance;
    public static UI_NewAchievementPopup Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_NewAchievementPopup>();
            }
            return m_instance;
        }
    }

    public UnityEngine.GameObject achievementGrid;

    protected override void OnShow()
    {
        base.OnShow();
        RenewData();
    }

    public override void RenewData()
    {
        base.RenewData();
        DestroyAllChildGameObject(achievementGrid);
        List<NewAchievementSItem.SItemDataForSort> dataList = new List<NewAchievementSItem.SItemDataForSort>();
        foreach (KeyValuePair<int, List<MissionExcelEntity>> group in MissionExcelManager.Instance.dictByAchievementGroupTable)
        {
            NewAchievementSItem.SItemDataForSort data = new NewAchievementSItem.SItemDataForSort();
            data.groupId = group.Key;
            data.excelDatas = group.Value;
            data.computeData();
            // finalRecord is read only after computeData has run on the group's rows. When it
            // stays null, the group gets no row.
            if (data.finalRecord != null)
            {
                dataList.Add(data);
            }
        }
        // The group id breaks ties, so rows with equal sort values keep the same order across
        // rebuilds.
        foreach (NewAchievementSItem.SItemDataForSort data in dataList.OrderBy(data => data.getSortingValue()).ThenBy(data => data.groupId))
        {
            NewAchievementSItem item = UI_PrefabLoader.Load<NewAchievementSItem>(achievementGrid, GetType());
            item.init(data, onClick_Claim);
        }
    }

    /// <summary>
    /// Claims the row's mission; the server's answer gives its rewards and the list is made again.
    /// </summary>
    public void onClick_Claim(NewAchievementSItem item)
    {
        MissionRecordDBEntity record = item.data.finalRecord;
        // The request takes a list of (missionId, xopId) pairs, and a row claims only its own
        // record.
        new FinishMissionClientRequest(new List<DorvimexTuple<int, int>> { new DorvimexTuple<int, int>(record.missionId, record.xopId) }, onFinishMissionResponse).doGopSendRequest();
    }

    private void onFinishMissionResponse(FinishMissionResponse response)
    {
        UI_ConfirmOnlyPopUp.Instance.Show(string.Empty, response.rewardList, null);
        UI_MainUIManager.Instance.RenewResourcesPanelAction();
        RenewData();
    }

    protected override void OnHide()
    {
        base.OnHide();
        NewContentReminder.Instance.checkMission();
    }

    public void BlackBackground_OnClick()
    {
        Hide(true);
    }

    void Awake()
    {
        m_instance = this;
    }

    void OnDestroy()
    {
        m_instance = null;
    }
}
