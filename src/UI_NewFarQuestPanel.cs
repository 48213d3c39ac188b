/*
 * Drives the far quest map, whose stages and chests alternate. FarQuestStatusCheck maps a 1-based
 * index to Clear, Current or NotCurrent by comparing it with the player's farQuestProgress for
 * stages and farQuestChestProgress for chests. A stage is current once chest progress has caught
 * up with it, and a chest is current once stage progress has moved past it. UI_NewFarQuestPanel
 * gathers enemy and box items from child transforms in Initialize. RenewData then places the
 * progress hint, scrolls to it, updates pictures and box states, sizes the fog, and shows the
 * reset quota. Clicks pass through the status check to popups or to a chest-open request, whose
 * reply re-renders the panel and queues hero popups. A reset area toggles a rank-selection panel
 * whose buttons are built from the rank table.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Collections.Generic;
using Dorvimex.Game.IngameData;
using Dorvimex.Core.Data;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using Dorvimex.Core;
using Dorvimex.Game.Photon.Operations;

public static class FarQuestStatusCheck
{
	/// <summary>
	/// With farQuestProgress 3 and farQuestChestProgress 3, index 2 is Clear, index 3 is Current
	/// because 3 &lt;= 3, and index 4 is NotCurrent. With chest progress 2, index 3 becomes
	/// NotCurrent because the chest before it is still pending.
	/// </summary>
	public static FarQuestStatus getStatusProgress(int index)
    {
        if (index < DataManager.Instance.GetPlayerData.playerDBEntity.farQuestProgress) {
			// already pass
			return FarQuestStatus.Clear;
		}
        if (index == DataManager.Instance.GetPlayerData.playerDBEntity.farQuestProgress) {
			// is the same progress
			if (DataManager.Instance.GetPlayerData.playerDBEntity.farQuestProgress <= DataManager.Instance.GetPlayerData.playerDBEntity.farQuestChestProgress) {
				// the same with box(wait to battle)
				return FarQuestStatus.Current;
			} else {
				// show quest already (wait to attack)
				return FarQuestStatus.NotCurrent;
			}
		}
        if (index > DataManager.Instance.GetPlayerData.playerDBEntity.farQuestProgress) {
			// not reached
			return FarQuestStatus.NotCurrent;
		}
		return FarQuestStatus.NotCurrent;
	}
	
	/// <summary>
	/// With farQuestProgress 3 and farQuestChestProgress 2, box 1 is Clear, box 2 is Current
	/// because 3 &gt; 2, and box 3 is NotCurrent. With both at 3, box 3 is NotCurrent.
	/// </summary>
	public static FarQuestStatus getStatusBox(int index)
    {
        if (index < DataManager.Instance.GetPlayerData.playerDBEntity.farQuestChestProgress) {
			// already pass
			return FarQuestStatus.Clear;
		}
        if (index == DataManager.Instance.GetPlayerData.playerDBEntity.farQuestChestProgress) {
			// is the same box progress
			if (DataManager.Instance.GetPlayerData.playerDBEntity.farQuestProgress > DataManager.Instance.GetPlayerData.playerDBEntity.farQuestChestProgress) {
				// the same with quest(wait to open)
				return FarQuestStatus.Current;
			} else {
				// show box already (wait to battle)
				return FarQuestStatus.NotCurrent;
			}

		}
        if (index > DataManager.Instance.GetPlayerData.playerDBEntity.farQuestChestProgress) {
			// not reached
			return FarQuestStatus.NotCurrent;
		}
		return FarQuestStatus.NotCurrent;
	}

    /// <summary>
    /// The wave is checked only when the stage itself is Current, and is compared with
    /// farQuestProgressWave. For example, with wave progress 2, wave 1 is Clear, wave 2 is Current
    /// and wave 3 is NotCurrent. Otherwise the stage status is returned as is.
    /// </summary>
    public static FarQuestStatus getStatusWave(int progress, int wave)
    {
        FarQuestStatus status = getStatusProgress(progress);
        if(status == FarQuestStatus.Current)
        {
            if (wave < DataManager.Instance.GetPlayerData.playerDBEntity.farQuestProgressWave)
            {
                return FarQuestStatus.Clear;
            }
            else if (wave == DataManager.Instance.GetPlayerData.playerDBEntity.farQuestProgressWave)
            {
                return FarQuestStatus.Current;
            }
            else if (wave > DataManager.Instance.GetPlayerData.playerDBEntity.farQuestProgressWave)
            {
                return FarQuestStatus.NotCurrent;
            }
            return FarQuestStatus.NotCurrent;
        }
        else
        {
            return status;
        }
    }
}

public class UI_NewFarQuestPanel : MonoBehaviour
{
    private static UI_NewFarQuestPanel m_instance;

    public GameObject progressHint;
    public float hintOffset;
    public Transform enemyParent;
    public Transform boxParent;
    public ItemObject itemObjectShopPrice;
    public Text txtResetCount;
    public Image imgResetButton;
    public ScrollRect scrollRect;
    public RectTransform gridStage;
    public RectTransform rectFog;
    public Image bg;
    public Text resetBtnText;
    public GameObject m_normalBg;
    
    private List<FarQuestEnemyItem> enemyList = new List<FarQuestEnemyItem>();
    private List<FarQuestBoxItem> boxList = new List<FarQuestBoxItem>();
    /// <summary>
    /// Horizontal padding added past the furthest reached item before the fog edge is rounded to
    /// whole slots in renewFog.
    /// </summary>
    public float ITEM_OFFSET_FOR_FOG = 100;
    /// <summary>
    /// Width of one fog step; the revealed width is always a whole multiple of this value.
    /// </summary>
    public float FOG_PER_SLOT = 500;

    /// <summary>
    /// Holds heroes from an opened chest; each popup pops one, so the last hero pushed is shown
    /// first.
    /// </summary>
    private Stack<HeroDBEntity> newHeroList = new Stack<HeroDBEntity>();

    private bool onShowReset = false;

    private Button btn;

    public static UI_NewFarQuestPanel Instance
    {
        get { return m_instance; }
    }

    /// <summary>
    /// Must run before RenewData, because the item lists are filled here. The child order gives
    /// each item the index that the click handlers later use to look it up in these lists.
    /// </summary>
    public void Initialize()
    {
        // Shows the far quest point item with zero quantity as the shop button; tapping it opens
        // the far quest shop.
        this.itemObjectShopPrice.setItem(new ItemDBEntity(GameDefinitions.Instance.ITEM_FARQUEST_POINT_ID, 0, 0));
        this.itemObjectShopPrice.setCallback(new Action<ItemObject>(item => { this.onClick_FarQuestShop(); }));
        
        enemyList = new List<FarQuestEnemyItem>();
        for(int i=0; i<this.enemyParent.childCount; i++){
            Transform parent = this.enemyParent.GetChild(i);
            FarQuestEnemyItem enemyItem = parent.GetComponent<FarQuestEnemyItem>();
            enemyList.Add(enemyItem);
            enemyItem.InitializeSItem(i, this.onClick_EnemySItem);
            enemyItem.SetClickable(true);
        }
        
        for(int i=0; i<this.boxParent.childCount; i++){
            Transform parent = this.boxParent.GetChild(i);
            FarQuestBoxItem boxItem = parent.GetComponent<FarQuestBoxItem>();
            boxList.Add(boxItem);
            boxItem.InitializeSItem(i, this.onClick_BoxSItem);
        }

        // When no background is assigned in the inspector, the child named "Normal" is used.
        if (m_normalBg == null)
        {
            m_normalBg = gameObject.transform.FindChild("Normal").gameObject;
        }

    }

    public void RenewData()
    {
        this.renewHint();
        this.renewEnemyAndBox();
        this.renewFog();
        int farQuestResetCount = DataManager.Instance.GetPlayerData.playerDBEntity.farQuestRefreshQuota;
        this.txtResetCount.text = farQuestResetCount.ToString();
        // The reset button is drawn in greyscale once no reset quota is left.
        if(farQuestResetCount > 0)
        {
            UI_Utility.ChangeImageMaterial(imgResetButton, MaterialName.GreyScaleMat_Normal);
        }
        else
        {
            UI_Utility.ChangeImageMaterial(imgResetButton, MaterialName.GreyScaleMat_GreyScale);
        }
    }

    private void renewHint()
    {
        bool isShow = DataManager.Instance.GetPlayerData.playerDBEntity.isFarQuestEnable;
        this.progressHint.SetActive(isShow);
        if (isShow)
        {
            int progress = DataManager.Instance.GetPlayerData.playerDBEntity.farQuestProgress;
            int chestProgress = DataManager.Instance.GetPlayerData.playerDBEntity.farQuestChestProgress;
            Vector3 position = new Vector3();
            // When stage progress is ahead, the chest at chestProgress is Current (see
            // getStatusBox), so the hint goes over box chestProgress-1; otherwise it goes over
            // enemy progress-1. An index past the list hides the hint.
            if (progress > chestProgress)
            {
                if (chestProgress-1 < this.boxList.Count)
                {
                    position = this.boxList[chestProgress-1].GetComponent<RectTransform>().anchoredPosition3D;
                }
                else
                {
                    this.progressHint.SetActive(false);
                }
            }
            else
            {
                if(progress-1 < this.enemyList.Count)
                {
                    position = this.enemyList[progress-1].GetComponent<RectTransform>().anchoredPosition3D;
                }
                else
                {
                    this.progressHint.SetActive(false);
                }
            }
            RectTransform hintRect = this.progressHint.GetComponent<RectTransform>();
            hintRect.anchoredPosition3D = new Vector3(position.x, position.y + this.hintOffset, 0);

            RectTransform scrollRectTransform = this.scrollRect.GetComponent<RectTransform>();
            RectTransform gridStageTransform = this.gridStage.GetComponent<RectTransform>();
            // Converts the hint's x, taken from grid centre, into a normalized scroll value. For
            // example, a grid width of 3000, a view width of 1000 and x = 500 give (1500 + 500 -
            // 500) / 2000 = 0.75, which is then clamped to 0..1.
            float anchor = gridStageTransform.rect.width * 0.5f + hintRect.anchoredPosition3D.x;
            anchor -= scrollRectTransform.rect.width * 0.5f;
            anchor /= (gridStageTransform.rect.width - scrollRectTransform.rect.width);
            anchor = Mathf.Clamp01(anchor);
            this.scrollRect.horizontalNormalizedPosition = anchor;
        }
        else
        {
            this.scrollRect.horizontalNormalizedPosition = 0.0f;
        }
    }

    private void renewEnemyAndBox()
    {
        bool isShow = DataManager.Instance.GetPlayerData.playerDBEntity.isFarQuestEnable;
        if (isShow)
        {
            int progress = DataManager.Instance.GetPlayerData.playerDBEntity.farQuestProgress;
            int chestProgress = DataManager.Instance.GetPlayerData.playerDBEntity.farQuestChestProgress;
            // farQuestEnemyTable is keyed from 1, while enemyList is zero-based. Enemies without
            // an entry keep their current picture.
            int index = 1;
            foreach (FarQuestEnemyItem eachEnemy in enemyList)
            {
                if (DataManager.Instance.GetPlayerData.farQuestEnemyTable.ContainsKey(index))
                {
                    Sprite picture = ImageLoader.LoadStagePic(DataManager.Instance.GetPlayerData.farQuestEnemyTable[index].stageExcelEntity.stagePic);
                    eachEnemy.SetParameter(picture);
                }
                index += 1;
            }

            foreach (FarQuestBoxItem eachBox in boxList)
            {
                // m_Index is the child position given in Initialize, so adding 1 gives the 1-based
                // chest number used by the status check.
                int boxIndex = eachBox.m_Index + 1;
                FarQuestStatus boxStatus = FarQuestStatusCheck.getStatusBox(boxIndex);
                eachBox.Renew(boxStatus);
            }
        }
        else
        {
            foreach (FarQuestBoxItem eachBox in boxList)
            {
                eachBox.Renew(FarQuestStatus.NotCurrent);
            }
        }
    }

    private void renewFog()
    {
        RectTransform gridStageRect = this.gridStage.GetComponent<RectTransform>();

        bool isShow = DataManager.Instance.GetPlayerData.playerDBEntity.isFarQuestEnable;
        if (isShow)
        {
            this.rectFog.gameObject.SetActive(true);

            // Finds the rightmost x among reached stages (1..farQuestProgress) and reached chests
            // (1..farQuestChestProgress). The large negative start value stays when neither loop
            // finds an item.
            float BiggestSize = -1000000;
            for (int i = 1; i <= DataManager.Instance.GetPlayerData.playerDBEntity.farQuestProgress; i++)
            {
                if (i - 1 < enemyList.Count)
                {
                    FarQuestEnemyItem eachEnemy = enemyList[i - 1];
                    float x =
                        eachEnemy.GetComponent<RectTransform>().anchoredPosition3D.x;
                    if (x > BiggestSize)
                    {
                        BiggestSize = x;
                    }
                }
            }

            for (int j = 1; j <= DataManager.Instance.GetPlayerData.playerDBEntity.farQuestChestProgress; j++)
            {
                if (j - 1 < boxList.Count)
                {
                    FarQuestBoxItem eachBox = boxList[j - 1];
                    float x =
                        eachBox.GetComponent<RectTransform>().anchoredPosition3D.x;
                    if (x > BiggestSize)
                    {
                        BiggestSize = x;
                    }
                }
            }

            RectTransform progressRectTransform = this.progressHint.GetComponent<RectTransform>();

            // Shifts x so it is measured from the grid's left edge, adds padding, rounds up to
            // whole slots, and lets the fog cover the rest. For example, a width of 4000 and x =
            // 300 give 2400, which is 4.8 slots rounded up to 5, so the fog is 4000 - 2500 = 1500.
            BiggestSize += gridStageRect.rect.width * 0.5f;


            BiggestSize += ITEM_OFFSET_FOR_FOG;
            float slot = Mathf.Ceil(BiggestSize / FOG_PER_SLOT);
            float fogSize = gridStageRect.rect.width - (slot)*FOG_PER_SLOT;
            this.rectFog.sizeDelta = new Vector2(fogSize, this.rectFog.rect.height);
        }
        else
        {
            // When far quest is disabled, the fog spans the full grid width.
            this.rectFog.gameObject.SetActive(true);
            this.rectFog.sizeDelta = new Vector2(gridStageRect.rect.width, this.rectFog.rect.height);
        }
        
        
    }

    public void onClick_CheckRule()
    {
        UI_RulePopUpPanel.Instance.Show(UI_RulePopUpPanel.ruleOwner.Farquest);
    }

    public void onClick_FarQuestShop()
    {
        UI_MainUIManager.Instance.switchPanels(PanelName.FarQuestShop, true, null, null, null, null, null, null);
    }

    public bool IsShowReset
    {
        get { return this.onShowReset; }
    }

    
    /// <summary>
    /// Flips the reset view on each tap; SwitchPanel also stores the new state.
    /// </summary>
    public void onClick_ResetFarQuest()
    {
        if (!onShowReset)
        {
            onShowReset = true;
            SwitchPanel(onShowReset);
        }
        else
        {
            this.onShowReset = false;
            SwitchPanel(onShowReset);
        }
            
    }

    /// <summary>
    /// Showing the reset view hides the normal background and labels the button as a way back;
    /// hiding it restores the background and the restart label.
    /// </summary>
    public void SwitchPanel(bool show)
    {
        if (show)
        {
            m_normalBg.SetActive(!show);
            ResetPanelShow();
            resetBtnText.text = PanelContentExcelManager.GetContentText("Farquest_BackToFarQuest");
        }
        else
        {
            m_normalBg.SetActive(!show);
            ResetPanelHide();
            resetBtnText.text = PanelContentExcelManager.GetContentText("Farquest_Restart");
        }
        onShowReset = show;
    }

    private void yesOrNoPopUpCancelAction()
    {
        UI_YesOrNoPopUp.Instance.Hide(true);
    }

    /// <summary>
    /// Clear and Current stages both open the enemy team popup, while NotCurrent stages show a
    /// not-reached alert. A stage missing from farQuestEnemyTable shows a not-enabled alert
    /// instead.
    /// </summary>
    private void onClick_EnemySItem(int index, GameObject item)
    {
        FarQuestEnemyItem enemyItem = this.enemyList[index];
        int questCount = index + 1;
        FarQuestStatus banner_Status = FarQuestStatusCheck.getStatusProgress(questCount);
        if (DataManager.Instance.GetPlayerData.farQuestEnemyTable.ContainsKey(questCount))
        {
            FarQuestEnemyDBEntity fqEnemyEntity = DataManager.Instance.GetPlayerData.farQuestEnemyTable[questCount];
            if(banner_Status == FarQuestStatus.Clear)
            {
                UI_FarQuestEnemyTeamInformationPopup.Instance.Show(fqEnemyEntity, questCount);
            }
            else if(banner_Status == FarQuestStatus.Current)
            {
                UI_FarQuestEnemyTeamInformationPopup.Instance.Show(fqEnemyEntity, questCount);
            }
            else if (banner_Status == FarQuestStatus.NotCurrent)
            {
                TextAlertSystem.Instance.Show(GameOPResultCode.FarQuestIsNotReach, 1.5f);
            }
        }
        else
        {
            TextAlertSystem.Instance.Show(GameOPResultCode.FarQuestIsNotEnable, 1.5f);
        }
        
    }

    /// <summary>
    /// Clicking a Clear chest does nothing, a Current chest sends the open request, and a
    /// NotCurrent chest previews its items.
    /// </summary>
    private void onClick_BoxSItem(int index, GameObject item)
    {
        FarQuestBoxItem boxItem = this.boxList[index];
        int chestCount = index + 1;
        FarQuestStatus chest_Status = FarQuestStatusCheck.getStatusBox(chestCount);
        if (DataManager.Instance.GetPlayerData.farQuestChestTable.ContainsKey(chestCount))
        {
            FarQuestChestDBEntity fqChestEntity = DataManager.Instance.GetPlayerData.farQuestChestTable[chestCount];
            if (chest_Status == FarQuestStatus.Clear)
            {
            }
            else if (chest_Status == FarQuestStatus.Current)
            {
                OpenFarQuestChest_ClientRequest ocfq = new OpenFarQuestChest_ClientRequest(chestCount, openBoxSuccessAction);
                ocfq.DoGop_AndSendRequest(false);
            }
            else if (chest_Status == FarQuestStatus.NotCurrent)
            {
                List<ItemDBEntity> itemList = fqChestEntity.chestItemList;
                UI_BoxInformationPopup.Instance.Show(itemList);
            }
        }
        else
        {
            TextAlertSystem.Instance.Show(GameOPResultCode.FarQuestIsNotEnable, 1.5f);
        }
    }
    
    /// <summary>
    /// Re-renders the panel and resources and shows the received items. Each FullHero item is then
    /// queued as a hero, using the baseValue of its ItemHero attribute as the hero ID, before the
    /// popup chain starts.
    /// </summary>
    private void openBoxSuccessAction(OpenFarQuestChestResponse response)
    {
        this.RenewData();
        UI_MainUIManager.Instance.RenewResourcesPanelAction();
        UI_ConfirmOnlyPopUp.Instance.Show(string.Empty, response.itemList);
        for (int i = 0; i < response.itemList.Count; i++ )
        {
            if(response.itemList[i].excelData.itemType == ItemType.FullHero)
            {
                ItemAttribute attribute = response.itemList[i].excelData.itemAttributes[AttributeType.ItemHero];
                HeroDBEntity heroEntity = new HeroDBEntity();
                heroEntity.heroId = attribute.baseValue;
                newHeroList.Push(heroEntity);
            }
        }
        showNewHero();
    }
    

    /// <summary>
    /// Does nothing when the queue is empty; otherwise it shows one hero and passes
    /// showNewHeroAction as the close callback.
    /// </summary>
    public void showNewHero()
    {
        if (newHeroList.Count > 0)
        {
            HeroDBEntity heroEntity = newHeroList.Pop();
            UI_HeroBigPicturePopUp.Instance.Show(heroEntity, this.showNewHeroAction);
        }
    }

    /// <summary>
    /// Closes with Hide(false) while more heroes remain and shows the next one; the last hero
    /// closes with Hide(true).
    /// </summary>
    public void showNewHeroAction()
    {
        if (newHeroList.Count > 0)
        {
            UI_HeroBigPicturePopUp.Instance.Hide(false);
            showNewHero();
        }
        else
        {
            UI_HeroBigPicturePopUp.Instance.Hide(true);
        }
    }

    // Use this for initialization
    void Awake()
    {
        // Instance returns only this field, so it stays null until Awake has run.
        m_instance = this;
    }

    // Use this for initialization
    void Start()
    {
        // The reset view starts hidden whatever its state in the scene.
        ResetPanelHide();
    }

    // Update is called once per frame
    void Update()
    {

    }

    #region 逆RESET

    [SerializeField]
    private GameObject resetPanel;

    private int m_iRankCount;
    public GameObject[] RankBtn;

    [SerializeField]
    private GameObject RankBtnParent;

    [SerializeField]
    private GameObject container;

    private bool m_bIsInit = false;

    int m_iCourrntRank;

    private PlayerData _playerData;

    /// <summary>
    /// The rank count is reread on each show. Buttons are created only on the first show with a
    /// non-empty table, and are rebound every time. Alpha is set to 0 before the "Show" trigger so
    /// the animator fades the container in.
    /// </summary>
    public void ResetPanelShow()
    {
        m_iRankCount = FarQuestRankExcelManager.Instance.GetList.Count;

        if (m_iRankCount != 0)
        {
            if (!m_bIsInit)
            {
                Init();
            }

            BtnInit();
        }

        resetPanel.SetActive(true);
        container.GetComponent<CanvasGroup>().alpha = 0;
        container.GetComponent<Animator>().SetTrigger("Show");
    }

    private void ResetPanelHide()
    {
        resetPanel.SetActive(false);
    }

    private void Init()
    {
        _playerData = DataManager.Instance.GetPlayerData;
        // The button array is sized from the rank count at the first Init and is not rebuilt by
        // later shows.
        RankBtn = new GameObject[m_iRankCount];

        for (int i = 0; i < m_iRankCount; i++)
        {
            RankBtn[i] = UI_PrefabLoader.Load(PrefabName.FarQuestRankBtn, RankBtnParent, GetType());
        }

        BtnInit();

        m_bIsInit = true;
    }

    public void BtnInit()
    {
        for (int i = 0; i < m_iRankCount; i++)
        {
            List<FarQuestRankExcelEntity> _list = new List<FarQuestRankExcelEntity>();
            // Each button is bound to the rank at the same list position, and clicks go to
            // OnShowCheck.
            _list = FarQuestRankExcelManager.Instance.GetList;
            string RankId = _list[i].rankId;

            FarQuestRankBtn _btn = RankBtn[i].GetComponent<FarQuestRankBtn>();
            _btn.Init(RankId);
            _btn.SetCallBack(OnShowCheck);
        }
    }

    /// <summary>
    /// The count and rank ID are set on the popup before Show, so it opens with this button's data.
    /// </summary>
    public void OnShowCheck(int num, string rankID)
    {
        UI_FarQuestRankPopup.Instance.setNum(num);
        UI_FarQuestRankPopup.Instance.setRankID(rankID);
        UI_FarQuestRankPopup.Instance.Show();
    }

    #endregion
}
