/*
 * Pages through VIP levels in an InsideMovingPanel whose left, middle and right areas show the
 * level before, the centered level and the level after. Initialize takes the VIP list once and
 * sorts it by level, which then supplies the lowest and highest levels. On show, the level after
 * the player's is centered, capped at the highest level, and the back and next buttons appear only
 * when a neighbor level exists. Each move is queued on the panel and allowed only when the target
 * level is in range. When a move finishes, the rect that scrolled off is refilled with the new far
 * neighbor.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

using Dorvimex.Game.Entity;
using System.Linq;

public class UI_PaymentPopUp_VIP : MultiUIPanelBase {

    private static UI_PaymentPopUp_VIP m_instance;
    public static UI_PaymentPopUp_VIP Instance { get { return m_instance; } }

    public Button btnBack;
    public Button btnNext;

    public InsideMovingPanel insideMovingPanel;

    //有排序到第几项的记录
    public int currentVIPLevel = 1;

    //将排序好的项目放在这里
    List<VIPExcelEntity> sortedVIPExcel = new List<VIPExcelEntity>();

    #region UI작업
    #region 页面显示相关的函数
    public override void Initialize()
    {
        if (m_isInitialized == false)
        {
            base.Initialize();

            //存储数据后进行排序
            sortedVIPExcel = VIPExcelManager.Instance.GetList;
            // Sorted ascending by level, so First and Last below give the lowest and highest
            // levels.
            sortedVIPExcel.Sort((x, y) => x.level.CompareTo(y.level));
        }
    }

    protected override void OnShow()
    {
        base.OnShow();
        Initialize();
        setLevelData();
    }

    public void setLevelData()
    {
        // Centers the level after the player's. For example, a player at level 3 sees 4 in the
        // middle with 3 and 5 beside it.
        currentVIPLevel = DataManager.Instance.GetPlayerData.playerDBEntity.VIPLevelData.level + 1;
        if (currentVIPLevel > sortedVIPExcel.Last().level)
            currentVIPLevel = sortedVIPExcel.Last().level;

        // The panel is reset before the three areas are filled so each area gets the matching
        // level.
        insideMovingPanel.reset();
        VIPExcelEntity data = VIPExcelManager.Instance.GetDataByID(currentVIPLevel - 1);
        insideMovingPanel.realLeftArea.GetComponent<VIP_Rule_SItem>().SetParameter((currentVIPLevel - 1).ToString(), data);
        VIPExcelEntity data2 = VIPExcelManager.Instance.GetDataByID(currentVIPLevel);
        insideMovingPanel.realMiddleArea.GetComponent<VIP_Rule_SItem>().SetParameter(currentVIPLevel.ToString(), data2);
        VIPExcelEntity data3 = VIPExcelManager.Instance.GetDataByID(currentVIPLevel + 1);
        insideMovingPanel.realRightArea.GetComponent<VIP_Rule_SItem>().SetParameter((currentVIPLevel + 1).ToString(), data3);

        checkMovingButtons();
    }

    /// <summary>
    /// 주어진 vip레벨이 없으면 데이터를 불러오지 않게 처리함 (데이터가 아무것도 없어 보이는 현상 수정)
    /// </summary>
    private void checkMovingButtons()
    {
        btnBack.gameObject.SetActive(checkVIPLevel(currentVIPLevel - 1));
        btnNext.gameObject.SetActive(checkVIPLevel(currentVIPLevel + 1));
    }

    private bool checkVIPLevel(int vipLevel)
    {
        // Inclusive range check against the lowest and highest levels. For example, with levels 1
        // to 10, both 0 and 11 are rejected.
        if (vipLevel >= sortedVIPExcel.First().level && vipLevel <= sortedVIPExcel.Last().level)
        {
            return true;
        }
        return false;
    }

    private void setVIP_ruleSItem()
    {
        List<VIPExcelEntity> vipExcels = VIPExcelManager.Instance.GetList;
    }
    public void gotoAnotherVIPLevel(bool isRight)
    {
        // Hands the range check and the refill callback to the panel's queue instead of moving
        // directly.
        insideMovingPanel.enqueueFunction(isRight, startMovementCheck, finishMovementCallback);
    }

    /// <summary>
    /// 이동중에 어떤 버튼을 클릭하더라도 문제 없이 이동하게 수정함
    /// </summary>
    /// <param name="movement">isLeft: true(왼쪽), false(오른쪽)</param>
    private bool startMovementCheck(InsideMovement movement)
    {
        // Checks the level one step in the direction of the move; for example, moving left from 4
        // checks 3.
        int level = movement.isLeft ? currentVIPLevel - 1 : currentVIPLevel + 1;
        return (checkVIPLevel(level));
    }

    private void finishMovementCallback(InsideMovement movement, RectTransform changeRect)
    {
        // After a left move, the recycled rect gets the new left neighbor; after a right move, it
        // gets the new right neighbor.
        if (movement.isLeft)
        {
            currentVIPLevel--;
            VIPExcelEntity firstData = VIPExcelManager.Instance.GetDataByID(currentVIPLevel - 1);
            changeRect.GetComponent<VIP_Rule_SItem>().SetParameter((currentVIPLevel - 1).ToString(), firstData);
        }
        else
        {
            currentVIPLevel++;
            VIPExcelEntity thirdData = VIPExcelManager.Instance.GetDataByID(currentVIPLevel + 1);
            changeRect.GetComponent<VIP_Rule_SItem>().SetParameter((currentVIPLevel + 1).ToString(), thirdData);
        }
        // Re-evaluates both buttons because the centered level has changed.
        checkMovingButtons();
    }
    #endregion 

    #endregion

    #region Button Events
    public void OnSaleButton_OnClick()
    {
        UI_PaymentPopUp.Instance.ShowSubPanel(UI_PaymentPopUp.SubPanelName.OnSale);
    }
    #endregion
    #region MonoBehaviour START
    void Awake()
    {
        m_instance = this;
    }

    void OnDestroy()
    {
        m_instance = null;
    }

    void Start()
    {
    }

    void Update()
    {

    }
    #endregion
}
