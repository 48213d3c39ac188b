/*
 * Drives one mission entry in a list: it reads a mission record and switches the row between four
 * looks: finished, claimable, not yet finished, and finished but with a high monthly card bonus
 * still unclaimed. Callers go through init, which localizes the texts and then calls resetRecord.
 * resetRecord fills in the name, description and display item, chooses the state, and calls one of
 * the virtual display methods. Those methods swap sprites, turn the matching area on and the other
 * three off, and read the shared progress field. Subclasses override resetRecord and the display
 * methods to add their own widgets.
 */
using System.Collections.Generic;
using UnityEngine;
using Dorvimex;
using Dorvimex.Core.DataStructures;
using Dorvimex.Game;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using UnityEngine.UI;
using DataStructures = Dorvimex.Core.DataStructures;

public class MissionSItemBase : MonoBehaviour
{
    public enum MissionState
    {
        Finish,
        AbleFinish,
        NotFinish,
        HighMonthCard
    }

    public Image imgMain;
    public Image imgTitle;
    public Text txtTitle;
    public Text txtDesc;

    public ItemObject itemIcon;
    public GridLayoutGroup itemGrid;

    public GameObject areaFinish;
    public GameObject areaAbleFinish;
    public GameObject areaNotFinish;
    public GameObject areaHighMonthCard;
    public Text txtProgress;

    public Sprite sprMainFinish;
    public Sprite sprMainAbleFinish;
    public Sprite sprMainNotFinish;

    public Sprite sprTitleFinish;
    public Sprite sprTitleAbleFinish;
    public Sprite sprTitleNotFinish;

    public MissionRecordDBEntity missionRecord;
    /// <summary>
    /// Holds (current, target) progress. It is only filled when the mission is available and not
    /// finished, and it is null in every other state.
    /// </summary>
    public DataStructures.DorvimexTuple<int, int> progress;

    protected void init (MissionRecordDBEntity missionRecord)
    {
        // The localization pass runs before resetRecord, so the mission texts written there come
        // after the localized ones.
        LocalizationText.replaceAllTextUnderGameObject(this.gameObject);
        this.missionRecord = missionRecord;
        resetRecord (missionRecord);
    }

    public virtual void resetRecord (MissionRecordDBEntity missionRecord)
    {
        PlayerData playerData = DataManager.Instance.GetPlayerData;
        this.missionRecord = missionRecord;
        // Clearing this first keeps a previous record's progress from showing in the unavailable
        // or finished states.
        this.progress = null;
        if (txtTitle != null)
        {
            txtTitle.text = missionRecord.excelData.getName;
        }

        if (txtDesc != null)
        {
            txtDesc.text = missionRecord.excelData.getDescription;
        }

        if (itemIcon != null)
        {
            itemIcon.setItem(new ItemDBEntity(missionRecord.excelData.displayItemId, 0, 0f));
        }

        // A mission that fails its availability check is shown as not finished whatever its record
        // says, and its progress label gets the not-available text instead of a count.
        if (!missionRecord.excelData.checkAvalible(playerData, playerData.missionController, false, missionRecord.xopId))
        {
            // progress is still null at this point, so displayNotYetFinfish leaves txtProgress
            // alone and the line below fills it.
            displayNotYetFinfish();
            if (txtProgress != null)
            {
                txtProgress.text = missionRecord.excelData.getNotAvalibleText(playerData, playerData.missionController, missionRecord.xopId);
            }
        }
        else if (missionRecord.isFinished)
        {
            List<ItemDBEntity> highMonthBonus = missionRecord.excelData.getHighMonthlyCardBonusItemList;
            // A finished mission gets the high monthly card look only while that extra reward is
            // unclaimed and the mission actually lists bonus items. An empty bonus list falls
            // through to plain finished.
            if (!missionRecord.isHighMonthlyCardFinished && highMonthBonus.Count > 0)
            {
                displayHighMonthCard();
            }
            else
            {
                displayFinish();
            }
        }
        else
        {
            progress = missionRecord.getCurrentProgress (DataManager.Instance.GetPlayerData);
            bool isAvalible = missionRecord.excelData.checkAvalible(DataManager.Instance.GetPlayerData, DataManager.Instance.GetPlayerData.missionController, false, missionRecord.xopId);
            // The row becomes claimable once current progress reaches the target, for example 5/5
            // or 6/5, while 4/5 stays not finished.
            if (isAvalible && progress.item1 >= progress.item2)
            {
                displayAbleToFinish ();
            } else {
                displayNotYetFinfish ();
            }
        }
    }

    /// <summary>
    /// Each display method sets exactly one of the four areas active. Optional widgets left
    /// unassigned are skipped through the null-checking helpers.
    /// </summary>
    public virtual void displayFinish ()
    {
        setImageSprite(imgMain, sprMainFinish);
        setImageSprite(imgTitle, sprTitleFinish);
        setGameObjectActive(areaFinish, true);
        setGameObjectActive(areaAbleFinish, false);
        setGameObjectActive(areaNotFinish, false);
        setGameObjectActive(areaHighMonthCard, false);
    }

    public virtual void displayAbleToFinish ()
    {
        setImageSprite(imgMain, sprMainAbleFinish);
        setImageSprite(imgTitle, sprTitleAbleFinish);
        setGameObjectActive(areaFinish, false);
        setGameObjectActive(areaAbleFinish, true);
        setGameObjectActive(areaNotFinish, false);
        setGameObjectActive(areaHighMonthCard, false);
    }

    public virtual void displayNotYetFinfish ()
    {
        setImageSprite(imgMain, sprMainNotFinish);
        setImageSprite(imgTitle, sprTitleNotFinish);
        setGameObjectActive(areaFinish, false);
        setGameObjectActive(areaAbleFinish, false);
        setGameObjectActive(areaNotFinish, true);
        setGameObjectActive(areaHighMonthCard, false);
        // This only writes a count when progress was computed. For example, progress (3, 10) shows
        // "3/10".
        if (txtProgress != null && progress != null)
        {
            txtProgress.text = progress.item1 + "/" + progress.item2;
        }
    }

    //猴年月卡完成
    public virtual void displayHighMonthCard()
    {
        // This state reuses the claimable sprites, and only the active area differs from
        // displayAbleToFinish.
        setImageSprite(imgMain, sprMainAbleFinish);
        setImageSprite(imgTitle, sprTitleAbleFinish);
        setGameObjectActive(areaFinish, false);
        setGameObjectActive(areaAbleFinish, false);
        setGameObjectActive(areaNotFinish, false);
        setGameObjectActive(areaHighMonthCard, true);
    }

    /// <summary>
    /// An unassigned Image is skipped, so prefabs may leave out the main or title image.
    /// </summary>
    private void setImageSprite (Image img, Sprite spr)
    {
        if (img != null)
        {
            img.sprite = spr;
        }
    }

    public void setGameObjectActive (GameObject gameObj, bool isActive)
    {
        if (gameObj != null)
        {
            gameObj.SetActive (isActive);
        }
    }
}
