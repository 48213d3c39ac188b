/*
 * Popup comparing a hero before and after a rank increase. Show opens the panel and builds two
 * temporary hero records that differ only in rank. It hands them to the before and after
 * HeroObject views and fills a life row and a battle-point row with the old value, the new value
 * and their difference. Awake and OnDestroy maintain the cached Instance, which is otherwise
 * fetched lazily from the main UI manager.
 */
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using System;
using UnityEngine;
using UnityEngine.UI;

public class UI_HeroRankUpPopUp : MultiUIPopUpPanel, IBlackGroundOnClick
{
	
	/// <summary>
	/// Groups the label texts for one compared attribute; being serializable lets the four Text
	/// fields of each row be assigned in the Inspector.
	/// </summary>
	[Serializable]
	public class RankUpAttributeText
	{
		public Text name;
		public Text attrFrom;
		public Text attrTo;
		public Text attrAdd;
	}
	private static UI_HeroRankUpPopUp m_instance;
	
	public HeroObject heroFrom;
	public HeroObject heroTo;
	
	public RankUpAttributeText lifeAttrText;
	public RankUpAttributeText battlePointAttrText;

	public GameObject skillPanel;
	public Image imgSkillPic;
	public Text imgSkillName;
	public Text imgSkillDesc;
	
	public static UI_HeroRankUpPopUp Instance
	{
		get { 
			if(m_instance == null)
			{
				m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_HeroRankUpPopUp>();
			}
			return m_instance; 
		}
	}
	
	public override void Initialize()
	{
		base.Initialize();
	}
	
	public void Show(HeroDBEntity hero, int beforeRank, int afterRank)
	{
		Show(true);
		
		// New records leave the caller's hero unchanged; only rank differs between the two, so
		// every stat difference comes from the rank step alone.
		HeroDBEntity oldHero = new HeroDBEntity()
		{
			heroId = hero.heroId,
			exp = hero.exp,
			rank = beforeRank,
			star = hero.star,
		};
		
		HeroDBEntity currentHero = new HeroDBEntity()
		{
			heroId = hero.heroId,
			exp = hero.exp,
			rank = afterRank,
			star = hero.star,
		};
		
		heroFrom.setHero(oldHero);
		heroTo.setHero(currentHero);
		
		FightPowerExcelEntity lifeAttrExcel = FightPowerExcelManager.Instance.GetDataByID(AttributeType.Life);
		lifeAttrText.name.text = lifeAttrExcel.getName;
		// Life is read from each copy's full attribute set and floored, so 1234.9 becomes 1234
		// before the comparison.
		int lifeAttrFrom = Mathf.FloorToInt(oldHero.getHeroAttributes( true, DataManager.Instance.GetPlayerData, false).attributes[AttributeType.Life].totalValue);
		int lifeAttrTo = Mathf.FloorToInt(currentHero.getHeroAttributes( true, DataManager.Instance.GetPlayerData, false).attributes[AttributeType.Life].totalValue);
		lifeAttrText.attrFrom.text = lifeAttrFrom.ToString();
		lifeAttrText.attrTo.text = lifeAttrTo.ToString();
		// The gain is the difference of the floored values: 1234 to 1310 shows 76, and a drop
		// would show as a negative number.
		lifeAttrText.attrAdd.text = (lifeAttrTo - lifeAttrFrom).ToString("0");
		
		battlePointAttrText.name.text = PanelContentExcelManager.GetContentText("HeroRank_BattlePoint");
		// Battle points go through the same flooring and difference steps as life.
		int battlePointAttrFrom = Mathf.FloorToInt(oldHero.getFightPower(DataManager.Instance.GetPlayerData, false));
		int battlePointAttrTo = Mathf.FloorToInt(currentHero.getFightPower(DataManager.Instance.GetPlayerData, false));
		battlePointAttrText.attrFrom.text = battlePointAttrFrom.ToString();
		battlePointAttrText.attrTo.text = battlePointAttrTo.ToString();
		battlePointAttrText.attrAdd.text = (battlePointAttrTo - battlePointAttrFrom).ToString("0");
		HeroSkillDBEntity skillData = null;
		
		if(skillData == null)
		{
			// With no skill record, the skill panel is hidden.
			skillPanel.SetActive(false);
		}
		else
		{
			skillPanel.SetActive(true);
			
			skillData = new HeroSkillDBEntity()
			{
				heroId = hero.heroId,
				skillId = skillData.skillId,
				level = 1,
			};
			imgSkillPic.sprite = ImageLoader.LoadSkillPicture(skillData.excelData.skillIcon);
			imgSkillName.text = skillData.excelData.getName;
			imgSkillDesc.text = skillData.getDescription();
		}
	}

	protected override void OnShow()
	{
		base.OnShow();
	}
	
	public override void RenewData()
	{
		base.RenewData();
	}
	
	public void BlackBackground_OnClick()
	{
		Hide(true);
	}
	
	void Awake()
	{
		// Registers this object so Instance doesn't need the UI manager lookup while it exists.
		m_instance = this;
	}
	
	void OnDestroy()
	{
		m_instance = null;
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
