/*
 * Turns the base mission row into an achievement group row. A group is a chain of mission
 * definitions that shows one representative record, star ratings and a first-reward preview.
 * SItemDataForSort is filled from outside with the group's definitions. computeData then scans the
 * player's mission records to count finished entries and pick the record to show, and
 * getSortingValue ranks the group. init must get data before the base init runs, because the
 * overridden resetRecord reads data.countFinish and data.countAll to fill the stars.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Dorvimex;
using Dorvimex.Core.DataStructures;
using Dorvimex.Game;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using UnityEngine.UI;
using DataStructures = Dorvimex.Core.DataStructures;

public class NewAchievementSItem : MissionSItemBase
{
	public List<Image> stars;
    public Image imgProgressBar;
	public Action<NewAchievementSItem> onClickCallback;
	public SItemDataForSort data;
    public ItemObject firstGainItemObject;
    /// <summary>
    /// Starts as true and is recomputed from the shown record's bonus list in init and in
    /// resetRecord.
    /// </summary>
    private bool hasFirstItemShow = true;

    public class SItemDataForSort
    {
        public int groupId;
        public int countFinish;
        public int countAll;
        public List<MissionExcelEntity> excelDatas = new List<MissionExcelEntity>();
        public MissionRecordDBEntity finalRecord;

        /// <summary>
        /// Returns 3 when the whole group or its shown record is finished, 1 when the shown record
        /// has reached its target, and 2 while it is still in progress.
        /// </summary>
        public int getSortingValue ()
        {
            //至成就都完成
            if (countFinish == countAll) {
                return 3;
            }
            //最後一個任務(記錄)是完成了，但領獎都按了。
            if (finalRecord.isFinished) {
                return 3;
            }
            //當前進度
            DataStructures.DorvimexTuple<int, int> currProgress = finalRecord.getCurrentProgress (DataManager.Instance.GetPlayerData);
            // For example, progress (10, 10) returns 1 and (7, 10) returns 2. finalRecord must be
            // set here, because computeData leaves it null when no definition in the group has a
            // record.
            if (currProgress.item1 >= currProgress.item2)
            {
                return 1;
            }

            //不是最後一個沒完成的任務(記錄)
            return 2;
        }

        /// <summary>
        /// Looks each definition up in record table 0. Records that exist and are finished are
        /// collected, and finalRecord ends up as the last unfinished record in list order.
        /// Definitions without a record count toward countAll but not toward countFinish.
        /// </summary>
        public bool computeData ()
        {
            finalRecord = null;
            List<MissionRecordDBEntity> finishedList = new List<MissionRecordDBEntity>();

            foreach (MissionExcelEntity excel in excelDatas) {
                //record是否存在
                if (DataManager.Instance.GetPlayerData.missionController.recordTable [0].ContainsKey (excel.id)) {
                    //是否已經被完成了
                    if (DataManager.Instance.GetPlayerData.missionController.recordTable [0] [excel.id].isFinished) {
                        finishedList.Add (DataManager.Instance.GetPlayerData.missionController.recordTable [0] [excel.id]);
                    } else {
                        finalRecord = DataManager.Instance.GetPlayerData.missionController.recordTable [0] [excel.id];
                    }
                }
            }

            countFinish = finishedList.Count;
            countAll = excelDatas.Count;

            //如果此record為空，且是全部完成的話
            if (countAll > 0 && countAll == countFinish) {
                finalRecord = finishedList.Last();
                return true;
            }

            return false;
        }
    }

	public void init (SItemDataForSort data, Action<NewAchievementSItem> onClickCallback = null)
	{
		// data has to be assigned before the base init, because that call reaches the overridden
		// resetRecord, which reads data.
		this.data = data;
		this.onClickCallback = onClickCallback;
		// This resolves to the base init taking a record, which runs the localization and then
		// resetRecord.
		init (data.finalRecord);
        if(data.finalRecord != null &&data.finalRecord.excelData !=null)
        {
            if(data.finalRecord.excelData.bonusItemList.Count ==0)
            {
                hasFirstItemShow = false;
            }else
            {
                
                firstGainItemObject.setItem(data.finalRecord.excelData.bonusItemList.First());
                hasFirstItemShow = true;
            }
        }
	}

	public override void resetRecord (MissionRecordDBEntity missionRecord)
	{
		base.resetRecord (missionRecord);
		// Spreads the finished fraction over the stars. With 3 stars and 2 of 4 finished,
		// starCount is 1.5, so star 0 fills 1, star 1 fills 0.5 and star 2 fills 0.
		float starCount = (float)stars.Count * data.countFinish;
		starCount /= data.countAll;
        for (int i = 0; i < stars.Count; i++)
        {
            float score = starCount - i;
            score = Mathf.Clamp01(score);
            stars[i].fillAmount = score;
        }
        // The display methods already ran inside base.resetRecord, so they saw the
        // hasFirstItemShow value from before this update. Only the first bonus item is previewed.
        if (data.finalRecord != null &&data.finalRecord.excelData !=null)
        {
            if(data.finalRecord.excelData.bonusItemList.Count ==0)
            {
                hasFirstItemShow = false;
            }else
            {
                 
                firstGainItemObject.setItem(data.finalRecord.excelData.bonusItemList.First());
                hasFirstItemShow = true;
            }
        }
	}

	public void Onclick ()
	{
		if (onClickCallback != null) {
			onClickCallback (this);
		}
	}
    public override void displayAbleToFinish()
    {
        base.displayAbleToFinish();
        // The first-reward preview stays visible while the reward is still to be claimed, but only
        // if the record has a bonus item.
        firstGainItemObject.gameObject.SetActive(hasFirstItemShow?true:false);
    }
    public override void displayFinish()
    {
        base.displayFinish();
        firstGainItemObject.gameObject.SetActive(false);
    }
    public override void displayNotYetFinfish()
    {
        base.displayNotYetFinfish();
        firstGainItemObject.gameObject.SetActive(hasFirstItemShow ? true : false);
        if (progress != null)
        {
            // The bar fills with current over target, clamped to 1. For example, (3, 10) gives 0.3
            // and (12, 10) gives 1. When progress is null, as for unavailable missions, the bar
            // keeps its earlier fill.
            float point = (float)progress.item1/progress.item2;
            imgProgressBar.fillAmount = Mathf.Clamp01(point);
        }
    }
}
