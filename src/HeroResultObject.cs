/*
 * Animates one hero's row on the battle result screen, with its icon, level label, element and
 * star icons, and an experience bar that fills toward the stage's hero exp. init resets the row.
 * calcExpAndFillAmount then stores the hero and fight data, writes the gained exp, sets the
 * starting fill and calls calcExpFillSpeed, which sets startFill. Update grows the bar each frame,
 * and each time the bar fills it credits the hero's exp and calls setLevelUp.
 */
using UnityEngine;
using UnityEngine.UI;

using System.Collections.Generic;

using Dorvimex.Game.Entity;
using Dorvimex.Game.IngameData;

public class HeroResultObject : MonoBehaviour {

	/// <summary>
	/// Seconds the whole fill animation is meant to take; calcExpFillSpeed divides the total fill
	/// distance by it.
	/// </summary>
	private static readonly float levelUpTimes = 3f;
	
	//변수
	public Image		m_icon, 
						m_frame;
	public Text			m_exp;
	public GameObject	levelUp;
	public Text			level;
	public Image		expFill;
	public Image		elementType;
	public Image		star;

	private NormalFightData			normalFightData;
	private HeroDBEntity 			hero;
	private float					speed;
	private float					targetHeroExp;
	private float					fightDataSeparateExp;

	private bool					startFill;
	
	public void init(HeroDBEntity hero) {
		levelUp.SetActive(false);
		setLevel(hero.levelData.level);
		startFill = false;
		elementType.sprite = ImageLoader.LoadHeroAttributeIcon(hero.heroExcelEntity.elementType);
		star.sprite = ImageLoader.LoadHeroStar(hero.star, false);
	}
	
	public void setIcon (Sprite icon, Sprite frame) {
		m_icon.sprite = icon;
		m_frame.sprite = frame;
	}
	
	public void setLevelUp() {
		GameObject go = UI_PrefabLoader.Load(PrefabName.HeroLevelUpAnimator, gameObject, GetType());
		go.transform.localPosition = Vector3.zero;
		// Strips the three-character "Lv." prefix and the spaces around the number, so "Lv.  9"
		// parses as 9 and the label becomes "Lv. 10".
		setLevel(int.Parse(level.text.Remove(0, 3).Trim()) + 1);
	}

	public void calcExpAndFillAmount(NormalFightData data, HeroDBEntity heroData) {
		hero = heroData;
		normalFightData = data;

		if(UI_NewBattleResultWin.Instance.m_ingameMode == BattleContorller.GameMode.NormalFight) {
			m_exp.text += data.stageData.heroExp.ToString();

			if(heroData.levelData.hasNextLevel) {
				float FillAmount = (float)heroData.levelData.currentExp / (float)heroData.levelData.nextLevelExp;
				expFill.fillAmount = FillAmount;
			}
		}
		else if(UI_NewBattleResultWin.Instance.m_ingameMode == BattleContorller.GameMode.FarQuest) {
			m_exp.text +=  "0";
		}
		else if(UI_NewBattleResultWin.Instance.m_ingameMode == BattleContorller.GameMode.PVP
		        || UI_NewBattleResultWin.Instance.m_ingameMode == BattleContorller.GameMode.RealPVP) {
			m_exp.text +=  "0";
		}

		calcExpFillSpeed ();
	}

	public void calcExpFillSpeed() {
		if (UI_NewBattleResultWin.Instance.m_ingameMode == BattleContorller.GameMode.NormalFight 
		    || UI_NewBattleResultWin.Instance.m_ingameMode == BattleContorller.GameMode.GuildDungeon) {
			speed = 0;
			fightDataSeparateExp = 0;
			List<HeroDBEntity> list = new List<HeroDBEntity>();
			// A fresh entity that is given the hero's exp, so its levelData can be read before and
			// after adding the stage exp without touching the real hero.
			HeroDBEntity tempBeforeStarHero = new HeroDBEntity ();
			tempBeforeStarHero.exp += hero.exp;
			int beforelv = tempBeforeStarHero.levelData.level;
			float pFill = (float)tempBeforeStarHero.levelData.currentExp / (float)tempBeforeStarHero.levelData.nextLevelExp;
			tempBeforeStarHero.exp += normalFightData.stageData.heroExp;
			float lvGap = tempBeforeStarHero.levelData.level - beforelv;
			float afterFill = (float)tempBeforeStarHero.levelData.currentExp / (float)tempBeforeStarHero.levelData.nextLevelExp;
			// Worked example of the fill distance in bar units: a start fraction of 0.5, one level
			// gained and an end fraction of 0.25 give 1.75, so speed is 1.75 / 3 ≈ 0.58 per
			// second.
			float totalFillGap = pFill + lvGap + afterFill;
			speed = totalFillGap / levelUpTimes;
			targetHeroExp = hero.levelData.totalExp + normalFightData.stageData.heroExp; 
			fightDataSeparateExp = normalFightData.stageData.heroExp;
			startFill = true;
		}
	}
	
	public void setLevel(int iLv) {
		// Numbers under 10 get an extra space, and setLevelUp's Trim accepts both label forms.
		if (iLv < 10) {
			level.text = "Lv.  " + iLv.ToString();
		} else {
			level.text = "Lv. " + iLv.ToString();
		}
	}

	void Start () {
	}	
	void Update () {	
		if(startFill) {
			if(hero.levelData.hasNextLevel) {
				// Filling stops once the hero's total exp reaches the target or the bar reaches
				// the fraction the pending exp allows.
				if(hero.levelData.totalExp < targetHeroExp) {
					float FillAmount = (float) (hero.levelData.currentExp + fightDataSeparateExp) / hero.levelData.nextLevelExp;
					if(expFill.fillAmount < FillAmount) {
						expFill.fillAmount += Time.deltaTime * speed;
						
						// On a full bar, the exp still missing for this level moves from the
						// pending amount into hero.exp, so the next level's target fraction is
						// computed from what remains.
						if(expFill.fillAmount >= 1f) {
							expFill.fillAmount = 0f;
							fightDataSeparateExp -= hero.levelData.nextLevelExp - hero.levelData.currentExp;
							hero.exp += hero.levelData.nextLevelExp - hero.levelData.currentExp;
							setLevelUp();
						}
					}
				}
			}
		}

	}
}
