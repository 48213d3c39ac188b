/*
 * Shows a popup for one hero's soul gems: icon, frame, type, how many gems the player holds
 * against the amount needed next, and a list of where the gems can be obtained. A caller passes
 * the hero's table entry to Show, which stores it and opens the panel. OnShow then resets the list
 * scroll and calls RenewData, which fills the hero fields and rebuilds the source list from the
 * stored entry. The static Instance is set in Awake, cleared in OnDestroy, and otherwise fetched
 * lazily from the main UI manager.
 */
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using Dorvimex.Core.Data;
using UnityEngine;
using UnityEngine.UI;

public class UI_HeroGetFromPopUp : MultiUIPopUpPanel, IBlackGroundOnClick
{
	public Text HeroName;
	public Image HeroPicture;
	public Image HeroFrame;
	public Text SoulChipCurrentAmount;
	public ScrollRect GetFromScrollView;
	public GridLayoutGroup grid;
	public Image imgHeroSoulgemBar;
	public Image imgHeroType;
	private static UI_HeroGetFromPopUp m_instance;
	/// <summary>
	/// Returns the cached panel and asks the main UI manager for it only while none is registered;
	/// Awake and OnDestroy keep the cache in step with the live object.
	/// </summary>
	public static UI_HeroGetFromPopUp Instance
	{
		get { 
			if(m_instance == null)
			{
				m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_HeroGetFromPopUp>();
			}
			return m_instance; 
		}
	}
	
	/// <summary>
	/// Table entry of the hero being shown, set by Show(heroData) and read by renewHeroData and
	/// setStageList; while it is null, renewHeroData does nothing.
	/// </summary>
	private HeroExcelEntity m_heroData;
	
	public override void Initialize()
	{
		base.Initialize();
	}
	

	
	public void Show(HeroExcelEntity heroData)
	{
		// Set before Show(true) so the hero is already in place for any refresh that opening the
		// panel triggers.
		this.m_heroData = heroData;
		
		Show(true);
	}

	protected override void OnShow()
	{
		base.OnShow();
		resetGrid();
		RenewData();
	}
	
	private void resetGrid()
	{
		if(GetFromScrollView == null)
		{
			return;
		}
		if(GetFromScrollView.content != null)
		{
			// Moves the list content back to its origin, so a reopened panel starts from that
			// position rather than where the last scroll left it.
			GetFromScrollView.content.anchoredPosition3D = Vector3.zero;
		}
	}
	
	public override void RenewData()
	{
		base.RenewData();
		renewHeroData();
	}

	protected override void OnHide()
	{
		base.OnHide();
		if(GetFromScrollView != null)
		{
			StopScrollView(GetFromScrollView);
		}
	}
	
	private void renewHeroData()
	{
		if(m_heroData == null)
		{
			return;
		}
		
		// Soul gems the player owns now; this is the numerator of both the label and the fill bar
		// below.
		int amount = DataManager.Instance.GetPlayerData.getItemQuantity(m_heroData.soulGemItemId);
		
		// A hero record built from the table entry supplies rank icon, frame and star-price data
		// even when the player doesn't own the hero.
		HeroDBEntity hero = UI_Utility.CreateFakeHeroFromExcel(m_heroData);
		
		string name = m_heroData.getName;

		Sprite awakeIconSprite = null;
		Sprite awakeFrameSprite = null;
		string awakeIcon = hero.rankEntity.heroIcon;
		string awakeFrame = hero.rankDataEntity.framePic;
		ImageLoader.LoadHeroIconAndFrame(awakeIcon, awakeFrame, out awakeIconSprite, out awakeFrameSprite);

		HeroName.text = name;
		HeroPicture.sprite = awakeIconSprite;
		HeroFrame.sprite = awakeFrameSprite;

		imgHeroType.sprite = ImageLoader.LoadHeroAttributeIcon(hero.heroExcelEntity.heroType);

		// The label starts as the bare amount; the branches below append "/needed" unless the
		// owned hero is at max star.
		SoulChipCurrentAmount.text = amount.ToString();
		
		HeroDBEntity heroData;
		if(DataManager.Instance.GetPlayerData.heroDictionary.ContainsKey(m_heroData.id))
		{
			//拿如果有
			heroData = DataManager.Instance.GetPlayerData.heroDictionary[m_heroData.id];

			// At max star there is no next cost, so the bar is full and the label keeps only the
			// owned amount.
			if(heroData.star >= GameDefinitions.Instance.MAX_STAR_OF_HERO)
			{
				imgHeroSoulgemBar.fillAmount = 1;
			}else{
				SoulChipCurrentAmount.text += "/" + heroData.starPriceEntity.addStarPrice;
				// Clamp01 caps the ratio: 45 gems against a price of 30 gives 1.5, shown as a full
				// bar, while 15 of 30 gives 0.5.
				imgHeroSoulgemBar.fillAmount = Mathf.Clamp01(((float)amount)/((float)heroData.starPriceEntity.addStarPrice));
			}
		}
		else
		{
			//拿如果沒有
			int firstSummonSoulGemAmount = hero.getHeroFirstSummonSoulGemAmount();
			// For a hero not yet owned, the label shows the summon price while the bar divides by
			// the first-summon amount from the hero record.
			SoulChipCurrentAmount.text += "/" + hero.starPriceEntity.summonPrice;
			imgHeroSoulgemBar.fillAmount = Mathf.Clamp01(((float)amount)/((float)firstSummonSoulGemAmount));
		}
		// Rebuilt on every refresh after the hero fields, and it also reads m_heroData.
		setStageList();
	}
	
	private void setStageList()
	{
		// Old source entries are removed first so repeated refreshes don't pile up items.
		MultiUIPanelBase.DestroyAllChildGameObject(grid.gameObject);
		
		ItemExcelEntity soulGemData = DataWithIDManager<ItemExcelEntity, int>.Instance.GetDataByID(m_heroData.soulGemItemId);

		// Without a table entry for the soul gem item, the grid stays empty.
		if(soulGemData == null)
			return;

		// Fills the grid with EquipMaterialGetFromItem prefabs built from the soul gem's source
		// data and passes onClick_MaterialStage as their click handler.
		Utility.fillItemComeFromData<EquipMaterialGetFromItem>(soulGemData, grid.gameObject,onClick_MaterialStage,PrefabName.EquipMaterialGetFromItem);

	}

	public void BlackBackground_OnClick()
	{
		// Background taps and the back button close the panel the same way.
		Hide(true);
	}
	
	public void BackButton_OnClick()
	{
		Hide(true);
	}
	
	void Awake()
	{
		// Registers this object as soon as it loads, so Instance doesn't need the UI manager
		// lookup.
		m_instance = this;
	}
	
	void OnDestroy()
	{
		// Clearing the cache makes the next Instance access look the panel up again instead of
		// returning a destroyed object.
		m_instance = null;
	}

	private void onClick_MaterialStage(EquipMaterialGetFromItem eqmgi)
	{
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
