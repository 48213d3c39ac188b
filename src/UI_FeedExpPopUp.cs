/*
 * Lets the player choose a target level for a hero and feeds experience items to reach it.
 * RenewData collects every held item that gives hero experience, sums their total and picks a
 * default target. expCalc turns a target level into the experience still needed, and
 * expectQuantity greedily picks item counts, caches the pick in resultDic under that amount, shows
 * it and returns the level it would reach. The plus, minus and max buttons move the target through
 * expCalc, and confirm sends the cached pick for currentUsingExp.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;

public class UI_FeedExpPopUp : MultiUIPopUpPanel, IBlackGroundOnClick
{
	/// <summary>
	/// Keyed by the negative item id, so iteration runs from the highest item id down.
	/// </summary>
	private SortedList<int, ItemDBEntity> expItems = new SortedList<int, ItemDBEntity>();

	public Image icon;
	public Image frame;
	public Text targetLevelText;
	public Text level;
	public Text cancelButton;
	public Text levelupButton;
	public Text levelLebel;

	public GameObject itemArea;
	public GameObject confirmButton;
	public GameObject levelUpAnimationArea;

	public GameObject maximumText;

	private int m_level;
	private HeroDBEntity m_hero;

	private int maxHeroLevel;

	/// <summary>
	/// Cache of item picks keyed by the experience needed; cleared on every RenewData so picks
	/// match the items currently held.
	/// </summary>
	private Dictionary<int,List<ItemDBEntity>> resultDic = new Dictionary<int, List<ItemDBEntity>>();

	private int currentMaxExp;

	/// <summary>
	/// Experience amount of the last computed pick, used by confirm as the key into resultDic.
	/// </summary>
	private int currentUsingExp;

	List<GameObject> objectList = new List<GameObject>();

	private static UI_FeedExpPopUp m_instance;
	public static UI_FeedExpPopUp Instance
	{
		get
		{
			if (m_instance == null)
			{
				m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_FeedExpPopUp>();
			}

			return m_instance;
		}
	}

	private void Awake()
	{
		m_instance = this;
	}

	private void OnDestroy()
	{
		m_instance = null;
	}

	public override void Initialize()
	{
		base.Initialize();
	}

	public void Show(HeroDBEntity hero)
	{
		m_hero = hero;
		RenewData();
		base.Show(true);
	}

	public override void RenewData()
	{
		maximumText.SetActive(false);
		int additionLevel = 0; //額外一級
		currentMaxExp = 0;
		currentUsingExp = 0;
		resultDic.Clear();
		maxHeroLevel = PlayerLevelExcelManager.Instance.GetDataByID(DataManager.Instance.GetPlayerData.playerDBEntity.levelData.level).maximumHeroLevel;
		ListTool.resetList(objectList);
		Sprite icon;
		Sprite frame;
		ImageLoader.LoadHeroIconAndFrame(m_hero.rankEntity.heroIcon,m_hero.rankDataEntity.framePic,out icon,out frame);
		this.icon.sprite = icon;
		this.frame.sprite = frame;

		expItems.Clear();
		foreach (KeyValuePair<int,ItemDBEntity> each in DataManager.Instance.GetPlayerData.itemDictionary)
		{
			if(each.Value.excelData.itemAttributes.ContainsKey(AttributeType.ItemIncreaseHeroExp))
			{
				ItemDBEntity newItem = new ItemDBEntity(each.Value.itemId,each.Value.quantity,each.Value.quantityPoint);
				currentMaxExp += each.Value.quantity *each.Value.excelData.itemAttributes[AttributeType.ItemIncreaseHeroExp].baseValue;

				expItems.Add(-newItem.itemId,newItem);
			}
		}

		//根據角色等級判斷 角色升級按鈕 material 和 能否升級
		//①根據英雄等級 先判斷
		//②玩家擁有經驗材料搭配英雄等級 判斷按鈕material
		if(m_hero.levelData.level == maxHeroLevel)
		{
			maximumText.SetActive(true);
		}
		updateButton();
		levelLebel.text = m_hero.levelData.level.ToString();
		adjustLevelText();
	}
	
	public void adjustLevelText()
	{
		m_level = m_hero.levelData.level;
		if(m_level < maxHeroLevel)
		{
			// The default target is what one feed toward the next level reaches; if items fall
			// short, expCalc returns the current level.
			m_level = expCalc(m_level + 1);
		} 
		level.text = m_level.ToString();
	}

	public int expCalc(int level)
	{
		int levelExp = HeroLevelExcelManager.Instance.GetDataByID(level).totalExp;
		// Needed experience is the target level's total minus what the hero has: a total of 500
		// with the hero at 320 needs 180. With less item experience than that, or nothing needed,
		// the current level comes back and no pick is made.
		int usingExp = levelExp - m_hero.exp;
		if(currentMaxExp < usingExp)
		{
			return m_hero.levelData.level;
		}
		if(usingExp <= 0)
		{
			return m_hero.levelData.level;
		}
		return candidateCombination(usingExp);
	}

	public int candidateCombination(int totalExp)
	{
		int exp = totalExp;
		// Recorded so confirm sends the pick made for this amount.
		currentUsingExp = exp;

		return expectQuantity(expItems,exp);
	}

	//最佳組合 邊界 限定數量的時候
	public int expectQuantity(SortedList<int,ItemDBEntity> item, int exp)
	{
		if(!resultDic.ContainsKey(exp))
		{
			int useItem = 0;
			int expectExp = exp;

			int currentMaxExp = this.currentMaxExp;
			List<ItemDBEntity> candidateItem = new List<ItemDBEntity>();
			foreach(KeyValuePair<int,ItemDBEntity> itemEach in expItems)
			{
				// Each item, highest id first, is used as many times as fit in the remaining need,
				// capped at the held count.
				int numCal = expectExp/itemEach.Value.excelData.itemAttributes[AttributeType.ItemIncreaseHeroExp].baseValue;
				if(numCal > itemEach.Value.quantity) //持有量大於整除時
				{
					useItem = itemEach.Value.quantity; //用持有量
					
				}else //否則
				{
					useItem = numCal; //用整除數量
				}
				currentMaxExp -= itemEach.Value.excelData.itemAttributes[AttributeType.ItemIncreaseHeroExp].baseValue * useItem; 
				expectExp -= itemEach.Value.excelData.itemAttributes[AttributeType.ItemIncreaseHeroExp].baseValue * useItem;
				// After also taking off the unused rest of this item, the local total holds only
				// what later items can give; if that is below the remaining need, one more of this
				// item is taken. Example: need 250, five items worth 100, later items worth 30:
				// use 2, leaving 50; 30 < 50, so use 3 and the need drops to -50.
				currentMaxExp -= itemEach.Value.excelData.itemAttributes[AttributeType.ItemIncreaseHeroExp].baseValue * (itemEach.Value.quantity - useItem);
				if(currentMaxExp < expectExp)
				{
					useItem += 1;
					expectExp -= itemEach.Value.excelData.itemAttributes[AttributeType.ItemIncreaseHeroExp].baseValue;
				}
				// For the entry keyed -4042, one more is added whenever some need is still left.
				if(itemEach.Key == -4042 && expectExp > 0)
				{
					useItem += 1;
				}
				if(useItem > 0)
				{
					candidateItem.Add(new ItemDBEntity(itemEach.Value.itemId,useItem,itemEach.Value.quantityPoint));
				}
				if(expectExp <= 0)
				{
					break;
				}
			}
			resultDic.Add(exp,candidateItem);
		}

		showItem(exp);
		// The reached level is read from a scratch hero given the current exp plus all picked
		// items' exp, so it can lie above the target when the pick overshoots.
		HeroDBEntity sampleDB = new HeroDBEntity();
		sampleDB.exp = m_hero.exp;
		foreach(ItemDBEntity each in resultDic[exp])
		{
			sampleDB.exp += each.excelData.itemAttributes[AttributeType.ItemIncreaseHeroExp].baseValue * each.quantity;
		}
		return sampleDB.levelData.level;
	}

	public void showItem(int exp)
	{
		// Earlier item objects go to ListTool.resetList, and each new one is added to objectList
		// so the next reset covers it.
		ListTool.resetList(objectList);
		foreach ( ItemDBEntity each in resultDic[exp])
		{
			GameObject UIObject = UI_PrefabLoader.Load(PrefabName.FeedExpItem,itemArea,GetType());
			ExpItemObject itemScript = UIObject.GetComponent<ExpItemObject>();
			itemScript.setItem(each);
			itemScript.setCallback(null,onDown_Item,onUp_Item);
			objectList.Add(UIObject);
		}
	}

	//讓其顏色可以依照情況有所改變
	public void updateButton()
	{
		// Normal material first, then grey when the hero is at the highest level the player's
		// level allows.
		confirmButton.GetComponent<Image>().ChangeImageMaterial(MaterialName.GreyScaleMat_Normal);
		if(m_hero.levelData.level ==  maxHeroLevel)
		{
			confirmButton.GetComponent<Image>().ChangeImageMaterial(MaterialName.GreyScaleMat_GreyScale);
		}
	}

	protected override void OnShow()
	{
		base.OnShow();
	}
	
	protected override void OnHide()
	{
		base.OnHide();
	}

	public void onClickPlusLevel()
	{
		if (m_level < maxHeroLevel)
		{
			// Asks for one level above the shown target; because a pick can overshoot, the result
			// may jump several levels, and a result no higher than now means items are short.
			int compareLevel = expCalc(m_level + 1);
			if (compareLevel > m_level)
			{
				m_level = compareLevel;
				level.text = m_level.ToString();
			}
			else
			{
				TextAlertSystem.Instance.Show(GameOPResultCode.NoSufficentItems, 1.5f);
			}
		}
		else
		{
			TextAlertSystem.Instance.Show(GameOPResultCode.ReachMaxLevelByHeroLevel, 1.5f);
		}
	}
	
	public void onClickMinusLevel()
	{
		if (m_level - 1 > m_hero.levelData.level)
		{
			int noChangeExpLevel = m_level;
			m_level -= 1;
			int data = expCalc(m_level);
			// A lower target can need a pick that still reaches the same level, so the target
			// keeps dropping until the reached level changes.
			while (data == noChangeExpLevel)
			{
				m_level -= 1;
				data = expCalc(m_level);
			}
			level.text = m_level.ToString();
			if (m_level == m_hero.levelData.level)
			{
				ListTool.resetList(objectList);
				// Clearing currentUsingExp leaves confirm with no pick, since picks are only made
				// for a positive need.
				currentUsingExp = 0;
			}
		}
		else if(m_level - 1 == m_hero.levelData.level)
		{
			ListTool.resetList(objectList);
			currentUsingExp = 0;
			m_level -= 1;
			level.text = m_level.ToString();
		}
		else
		{
			ListTool.resetList(objectList);
			TextAlertSystem.Instance.Show(TextAlertMessageType.Alert,PanelContentExcelManager.GetContentText("ExpFeed_CannotLowerThanCurrentLevel"),1.5f);
		}
	}

	public void onClickMaxLevel()
	{
		int lv = 0;
		HeroDBEntity newLevel = new HeroDBEntity();
		newLevel.exp = m_hero.exp;
		// All item experience is added to a scratch hero to find the highest reachable level,
		// which is capped at the hero level limit; expCalc then builds the pick for it.
		newLevel.exp += currentMaxExp;
		if(newLevel.levelData.level > maxHeroLevel)
		{
			lv = maxHeroLevel;
		} else {
			lv = newLevel.levelData.level;
		}
		m_level = lv;
		level.text = m_level.ToString();
		levelLebel.text = m_hero.levelData.level.ToString();
		expCalc(m_level);
	}

	public void onClickConfirm()
	{
		if(!resultDic.ContainsKey(currentUsingExp))
		{
			return;
		}
		ConsumeItemsToHero_ClientRequest request = new ConsumeItemsToHero_ClientRequest(resultDic[currentUsingExp]);
		bool success = request.DoGOP_AndSendRequest(m_hero);
        if (success)
        {
            SetPlayerFlagClientRequest setFlagReq = new SetPlayerFlagClientRequest("FeedExp");
            setFlagReq.doGopSendRequest();
        }

		if(m_hero.levelData.level == m_level)
		{
			TextAlertSystem.Instance.Show(TextAlertMessageType.Alert,PanelContentExcelManager.GetContentText("ExpFeed_CannotLowerThanCurrentLevel"),1.5f);
		}
		// After sending, RenewData reloads held items and clears the cache, the hero panel
		// refreshes and the level-up animation is loaded.
		if(resultDic.Count > 0)
		{
			RenewData();
			UI_HeroDetailPanel.Instance.RenewDataCustom(true,true,true,false,false,false);
			TextAlertSystem.Instance.Show(TextAlertMessageType.SystemMessage,PanelContentExcelManager.GetContentText("ExpFeed_Success"),1.5f);
			GameObject levelUpAnimation = UI_PrefabLoader.Load(PrefabName.HeroLevelUpAnimator, levelUpAnimationArea, GetType());
		}
	}

	public void onClickCancel()
	{
		Hide(true);
	}

    public void BlackBackground_OnClick()
    {
        Hide(true);
    }

	public void onDown_Item(ItemObject itemObj)
	{
		RectTransform rectTrans = itemObj.GetComponent<RectTransform>();
		var toolTip = NewToolTip.instance.getContent<NewToolTipContent_Item>();
		toolTip.item = itemObj.item;
		// Tooltip for the pressed item, anchored at its rect, with the listed sides passed as
		// placement choices; onUp_Item closes all tooltips.
		NewToolTip.instance.Show(rectTrans, toolTip, new List<ToolTipSide>
             {
                 ToolTipSide.Top,
                 ToolTipSide.Right,
                 ToolTipSide.Left,
                 ToolTipSide.CenterOfRect,
                 ToolTipSide.CenterOfScreen
            });
	}

	public void onUp_Item(ItemObject itemObj)
	{
		NewToolTip.instance.closeAll();
	}

	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}
}
