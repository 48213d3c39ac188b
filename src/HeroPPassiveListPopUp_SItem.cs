/*
 * Shows one passive skill of a hero as a scroll-list row and handles levelling it up.
 * SetInformation stores the hero and skill. It fills the icon, description, level, gold cost,
 * cost-item icon, unlock-rank label and star, then calls UpdateUIByType to set the lock panels,
 * the plus-button tint and the cost colour. SkillUp_OnClick sends a raise-level request. On
 * success, the callback plays an effect, refreshes the hero detail panel and reruns SetInformation
 * with the same objects. PanelOnClick opens the hero detail panel on its skill tab.
 */
using UnityEngine;
using UnityEngine.UI;
using Dorvimex.Game.Entity;
using Dorvimex.Core.Data;

public class HeroPPassiveListPopUp_SItem : ScrollViewSingleItem
{
	public Image Picture;
	public Image skillBack;
	public Text DescriptionText;
	public Text Level;
	public Text LevelUpCost;
	public Image LevelUpResourcePic;
	public GameObject LevelBlocker;
	public GameObject LockedPanel;
	public GameObject UnLockPanel;
	public Text LockCondition;
	public GameObject LevelUpPanel;
	public Image btnPlus_Image;
	public HeroObject heroObj;
	public Image Star;

	/// <summary>
	/// Set only by SetInformation and read by UpdateUIByType, the click handlers and the success
	/// callback, so SetInformation must run before any of them.
	/// </summary>
	private HeroSkillDBEntity skillData;
	private HeroDBEntity hero;
	
	public void SetInformation(HeroDBEntity hero,
	                                  HeroSkillDBEntity skillData)
	{
		this.hero = hero;
		this.skillData = skillData;
		
		heroObj.setHero (hero);
		Picture.sprite = ImageLoader.LoadSkillPicture(skillData.excelData.skillIcon);
		DescriptionText.text = skillData.getDescription ();
		
		//Level
		Level.text = skillData.level.ToString ();
		
		//Level up Resource
		LevelUpCost.text = skillData.excelData.getGoldVale(skillData.level).ToString();
		// The cost-item id is looked up in the item table here only for its picture;
		// UpdateUIByType uses the same id to count how many the player holds.
		var itemExcel = DataWithIDManager<ItemExcelEntity, int>.Instance.GetDataByID(skillData.excelData.levelUpCostItem);
		LevelUpResourcePic.sprite = ImageLoader.LoadItemPic(itemExcel.itemPic);
		
		//Lock
		int UnlockRank = skillData.excelData.unlockRank;
		// unlockRank serves twice: as the rank-table key for the lock label, and as the star level
		// passed to LoadHeroStar below.
		HeroRankDataExcelEntity RankExcel = DataWithIDManager<HeroRankDataExcelEntity, int>.Instance.GetDataByID(UnlockRank);
		LockCondition.text = RankExcel.getName;
		UpdateUIByType ();

		Star.sprite = ImageLoader.LoadHeroStar (UnlockRank, true);
	}
	
	public void UpdateUIByType ()
	{
		// When unlocked, only the unlock panel shows; when locked, the locked panel and the level
		// blocker show together.
		bool isSkillUnlock = skillData.excelData.isUnlock(hero);
		UnLockPanel.SetActive (isSkillUnlock);
		LockedPanel.SetActive (!isSkillUnlock);
		LevelBlocker.SetActive (!isSkillUnlock);
		
		// The level-up panel is shown in every state; at max level the plus button is greyed out
		// rather than hidden.
		LevelUpPanel.SetActive(true);
		if (skillData.isMaxLevel(hero))
		{
			UI_Utility.ChangeImageMaterial(btnPlus_Image, MaterialName.GreyScaleMat_GreyScale);
		}
		else
		{
			UI_Utility.ChangeImageMaterial(btnPlus_Image, MaterialName.GreyScaleMat_Normal);
		}
		// The cost is read back from LevelUpCost.text, so SetInformation must have written a
		// number there first, since int.Parse throws on anything else. Holding 500 of the cost
		// item against a cost of 300 passes true, and the text is coloured as affordable.
		UI_NewEquipmentPopUp.Instance.changeTextColorWithAvalible((DataManager.Instance.GetPlayerData.getItemQuantity(skillData.excelData.levelUpCostItem) >= int.Parse(LevelUpCost.text.ToString())), LevelUpCost);
	}
	
	//Main Function
	public void PanelOnClick ()
	{
		// Switches panels first so that the detail panel is open before its skill tab button is
		// pressed.
		UI_MainUIManager.Instance.switchPanels(PanelName.HeroDetail, true, hero);
		UI_HeroDetailPanel.Instance.skillTabButton.onClick();
	}
	
	public void SkillUp_OnClick ()
	{
		RaiseSkillLevel_ClientRequest request = new RaiseSkillLevel_ClientRequest(hero.heroId,
		                                                                           skillData.skillId);
		request.DoGop_AndSendRequest(skillUpSuccessAction);			
	}
	
	private void skillUpSuccessAction ()
	{
		//LevelUpAnimation
		GameObject LevelUpFX = UI_PrefabLoader.Load(PrefabName.HeroLevelUpAnimator, this.skillBack.gameObject, this.GetType());
		LevelUpFX.SetActive(true);
		//Refresh
		UI_HeroDetailPanel.Instance.RenewDataCustom (true, false, false, false, true, false);
		// Redraws from the same stored hero and skill objects, so the level, cost and lock state
		// show their current values after the request.
		this.SetInformation(hero, skillData);
	}

}
