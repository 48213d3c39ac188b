/*
 * Drives one far-quest rank button. Init finds the rank's 1-based position in the rank table and
 * fills the texts from that rank's data. It then sets the locked, current, cleared or sweepable
 * look by comparing that position with the player's ranks, and spawns icons for the items the rank
 * can drop. OnClick reports the position and rank id to the callback given through SetCallBack.
 * Pressing a drop icon shows a tooltip until the press is released.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Dorvimex.Game.Entity;
using Dorvimex.Game.IngameData;
using Dorvimex.Game.Utilities;
using UnityEngine.UI;

public class FarQuestRankBtn : MonoBehaviour
{
    [SerializeField]
    public Text stageName;                 
    [SerializeField]
    private Text m_RankName;
    [SerializeField]
    private Text m_UnlockName;
    [SerializeField]
    private Text m_tUnlockText;           //回答的文字

    [SerializeField]
    private GameObject nowIcon;
    [SerializeField]
    private GameObject progress;
    [SerializeField]
    private Text m_tTotalProgress;         //關卡
    [SerializeField]
    private Text m_tNowProgress;           //怪物的數量         
    [SerializeField]
    private Text m_tMonster;               //怪物的文字
    [SerializeField]
    private Text m_tMosterLevel;           //怪物等級
    [SerializeField]
    private GameObject m_SweepImage;       //掃蕩圖示        
    [SerializeField]
    private Sprite[] bgImage;              //底板等級
    [SerializeField]
    private Image bg;                      //底板
    [SerializeField]
    private GameObject btnMask;             //按鈕遮罩
    [SerializeField]
    private Text btnNum;                   //關卡數字



    private System.Action<int, string> m_aCallBack;


    private List<FarQuestRankExcelEntity> m_rankExcelList = new List<FarQuestRankExcelEntity>();
    private int m_iMosterLv = 5;



    /// <summary>
    /// The 1-based index of this rank in the table; it stays 0 until Init finds a match.
    /// </summary>
    private int m_BtnRankLevel = 0;

    private string rankID;


    /// <summary>
    /// With duplicate rank ids the last match wins. With no match the level stays 0 and rankID is
    /// not set, so drops are looked up for rank "0".
    /// </summary>
    public void Init(string RankID)
    {
        m_rankExcelList = FarQuestRankExcelManager.Instance.GetList;

        // The current marker and progress start hidden; CheckRank turns them on only for the
        // player's opened rank.
        nowIcon.SetActive(false);
        progress.SetActive(false);

        for (int i = 0; i < m_rankExcelList.Count; i++)
        {
            if (m_rankExcelList[i].rankId == RankID)
            {
                rankID = m_rankExcelList[i].rankId;
                m_BtnRankLevel = i + 1;
            }
        }

        // These three read m_BtnRankLevel, so they must follow the loop above.
        InitInfo(RankID);

        CheckRank();
        
        InitGainItem();
    }

    public void InitInfo(string RankID)
    {
        stageName.text = PanelContentExcelManager.GetContentText("FarQuestRankBtn_StageName");                    //設定標題
        btnNum.text = m_BtnRankLevel.ToString();                                                                  //設定數字


        FarQuestRankExcelEntity playerFarQuestRank = FarQuestRankExcelManager.Instance.GetDataByID(RankID);

        m_RankName.text = playerFarQuestRank.getRankName;                                                         //Rank名稱
        m_tMonster.text = PanelContentExcelManager.GetContentText("Farquest_MosterRank");
        // Shows the rank's base monster level, so levelBase 12 gives "LV 12".
        m_tMosterLevel.text = "LV " + playerFarQuestRank.levelBase.ToString();

        string unlockStageID = FarQuestRankExcelManager.Instance.GetDataByID(RankID).unlockStageId;

        // "0" marks a rank with no unlocking stage, which leaves the unlock name empty.
        if (unlockStageID != "0")
        {
            CampaignStageExcelEntity stages = CampaignStageExcelManager.Instance.GetDataByID(unlockStageID);

            m_UnlockName.text = stages.getName;
        }
        else
        {
            m_UnlockName.text = string.Empty;
        }

       
        m_tUnlockText.text = PanelContentExcelManager.GetContentText("Farquest_UnlockStage");                   //回答遠征Rank開啟  

        // The sweep label and item title are fields declared at the end of the class.
        sweepButtonText.text = PanelContentExcelManager.GetContentText("FarQuestRankBtn_SweepButtonText");
        itemBgTitle.text = PanelContentExcelManager.GetContentText("FarQuestRankBtn_ItemBgTitle");
    }


    [SerializeField]
    private GameObject itemParent;
    /// <summary>
    /// Kept across calls, so running InitGainItem again skips items already spawned on this button.
    /// </summary>
    private List<int> gainItemId = new List<int>();

    public void InitGainItem()
    {
        // dropRank is stored as text, so the match uses the level's string form: level 3 matches
        // "3".
        List<FarQuestDropExcelEntity> DropList = FarQuestDropExcelManager.Instance.GetList.FindAll(f => f.dropRank == m_BtnRankLevel.ToString());

        for (int i = 0; i < DropList.Count; i++)
        {
            // Only drops flagged displayInChapter appear, and each item id appears once.
            if (!gainItemId.Contains(DropList[i].itemId) && DropList[i].displayInChapter)
            {
                gainItemId.Add(DropList[i].itemId);                                                                                  //記錄可獲得物品
                GameObject itemObject = UI_PrefabLoader.Load(PrefabName.ItemObject, itemParent, this.GetType());
                itemObject.GetComponent<RectTransform>().localScale = new Vector3(0.4f, 0.4f, 1f);                                   //縮放圖標

                // A new entity holding the drop's item id and zeros, used only to display the
                // item.
                ItemDBEntity newDBEntity = new ItemDBEntity(DropList[i].itemId, 0, 0.0f);
                itemObject.GetComponent<ItemObject>().setItem(newDBEntity);                                                          //放置物品
                itemObject.GetComponent<ItemObject>().setDisplayParameter(true, true, true, false);                                  //隱藏方塊和數量
                itemObject.GetComponent<ItemObject>().setCallback(null, DropItem_OnPointerDown, DropItem_OnPointerUp);               //調整PopUp位置

            }
        }
    }

    public void DropItem_OnPointerDown(ItemObject itemObj)
    {
        RectTransform rectTrans = itemObj.GetComponent<RectTransform>();

        // Reuses the tooltip's item content and points it at the pressed item before showing it
        // beside the icon.
        NewToolTipContent_Item content = NewToolTip.instance.getContent<NewToolTipContent_Item>();
        content.item = itemObj.item;

        NewToolTip.instance.Show(rectTrans, content, new List<ToolTipSide>() { ToolTipSide.Top, ToolTipSide.Right, ToolTipSide.Left, ToolTipSide.CenterOfRect, ToolTipSide.CenterOfScreen });
    }

    public void DropItem_OnPointerUp(ItemObject itemObj)
    {
        // Release closes every open tooltip, not only this one.
        NewToolTip.instance.closeAll();
    }

    //===============================
    public void SetCallBack(Action<int, string> callback)
    {
        m_aCallBack = callback;
    }

    public void OnClick()
    {
        if (m_aCallBack != null)
        {
            // Sends the 1-based position and rank id found by Init.
            m_aCallBack(m_BtnRankLevel,rankID);
        }
    }

    //===============================
    //按鈕過關等判定
    private void CheckRank()
    {
        PlayerData playerData = DataManager.Instance.GetPlayerData;

        // The challenged rank comes from the rank manager's reading of the whole player data. The
        // opened and finished ranks come from rank ids stored on the player record.
        FarQuestRankExcelEntity challengeRank = FarQuestRankExcelManager.Instance.GetDataByPlayerData(playerData);
        int playerRank = FarQuestRankExcelManager.Instance.GetRankLevelByRankID(challengeRank.rankId);            //目前挑戰到第幾號
        int allowRank = FarQuestRankExcelManager.Instance.GetRankLevelByRankID(playerData.playerDBEntity.farQuestRankId);       //最多開到第幾號
        int finishRank = FarQuestRankExcelManager.Instance.GetRankLevelByRankID(playerData.playerDBEntity.farQuestFinishRankId); //完成到第幾號

        // For example, with challenged 4, opened 4 and finished 3: button 2 gets bgImage[0] and
        // the sweep icon. Button 4 gets bgImage[1] with the current marker and progress. Button 5
        // gets bgImage[2], the mask and a non-interactable Button.
        if (m_BtnRankLevel <= playerRank)
        {

            bg.sprite = bgImage[1];
            btnMask.SetActive(false);
            
            m_tUnlockText.gameObject.SetActive(false);
            m_UnlockName.gameObject.SetActive(false);


            if (m_BtnRankLevel == allowRank)    //有開啟的寶箱
            {
                m_SweepImage.SetActive(false);  // 將掃蕩圖關閉

                nowIcon.SetActive(true);        //ICon出現
                progress.SetActive(true);       //進度出現

                InitNowProgress(playerData);   //更新進度的數值
            }

            // The opened rank never gets the sweep icon, even when it is also finished.
            if (m_BtnRankLevel <= finishRank && m_BtnRankLevel != allowRank)      //小於現在的關卡開啟掃蕩
            {
                bg.sprite = bgImage[0];
                m_SweepImage.SetActive(true);
            }
            else
            {
                m_SweepImage.SetActive(false);
            }
        }
        else
        {
            // Expects a Button on this object, and bgImage must hold at least three sprites for
            // the indexes used here.
            this.gameObject.GetComponent<Button>().interactable = false;        //無法點擊此關卡
            bg.sprite = bgImage[2];                                             //放上蓋住的底板
            btnMask.SetActive(true);

            m_SweepImage.SetActive(false);

        }
    }

    private void InitNowProgress(PlayerData _playerData)
    {
        // Shows stored progress minus one over the enemy table's size. For example, progress 3
        // with 5 enemies shows 2 and 5.
        m_tNowProgress.text = (_playerData.playerDBEntity.farQuestProgress - 1).ToString();
        m_tTotalProgress.text = _playerData.farQuestEnemyTable.Count.ToString();
    }

    public Text sweepButtonText;
    public Text itemBgTitle;
}
