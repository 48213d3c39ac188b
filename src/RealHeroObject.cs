/*
 * A hero slot widget that draws a hero entity. Each visual part (portrait, rank frame, level,
 * stars, element, selection mark, awaken sign, summit team tag) is drawn only when its display
 * type is in displayTypes. setData stores the hero and redraws it. setSelection and
 * setSummitTeamIndex can update their parts on their own, and refresh reapplies both from the
 * stored fields. Clicks go to an optional callback that receives the slot.
 */
using Dorvimex.Game.Entity;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;

public class RealHeroObject : MonoBehaviour {

	HeroDBEntity _hero = null;
	/// <summary>
	/// Stored even when NormalSelection is not displayed, so a later refresh can still apply it.
	/// </summary>
	public bool isSelect = false;
	private System.Action<RealHeroObject> callback = null;

	public Image HeroPic;
	public Image Frame;
	public Text Level;
	public Image Star;
	public Image elementType;
	public Image mask;
	public Image awakenSign;
	/// <summary>
	/// Zero or less means no team. Values of 1 and up select colorSummitPics[teamIndex - 1].
	/// </summary>
	public int summitTeamIndex = 0;
	public Image imgSummitPic;
	public Text txtSummitIndex;

	public GameObject normalSelectionMark;

	/// <summary>
	/// Undoes the awaken-sign shift applied by the previous refresh, so repeated refreshes do not
	/// drift.
	/// </summary>
	private float offset = 0;

	/// <summary>
	/// Acts as the switch list for every visual part. Parts that are not listed are skipped, and
	/// the level text and awaken sign are hidden.
	/// </summary>
	public List<RealHeroObjectDisplayType> displayTypes = new List<RealHeroObjectDisplayType>();
	public List<UnityEngine.Color> colorSummitPics = new List<UnityEngine.Color>();

	public static RealHeroObject replaceByPrefab(RealHeroObject itemObj) {
		if (itemObj == null) {
			return null;
		}
		return null;
	}

	public HeroDBEntity hero {
		get { return this._hero; }
	}

	public void setData(HeroDBEntity hero) {
		_hero = hero;
		refresh ();
	}

	public void setCallback(System.Action<RealHeroObject> callback) {
		this.callback = callback;
	}

	public void setSelection(bool isSelect) {
		this.isSelect = isSelect;
		if (displayTypes.Contains (RealHeroObjectDisplayType.NormalSelection) == true) {
			this.normalSelectionMark.SetActive(isSelect);
		}
	}

	public void setSummitTeamIndex(int teamIndex) {
		this.summitTeamIndex = teamIndex;
		if (displayTypes.Contains (RealHeroObjectDisplayType.SummitTeamSelection) == true) {
			bool active = false;
			// Team 1 takes the first colour in colorSummitPics, so that list needs at least
			// teamIndex entries.
			if (teamIndex > 0) {
				active = true;
				this.imgSummitPic.color = colorSummitPics[teamIndex - 1];

				var strTeam = PanelContentExcelManager.GetContentText("Summit_X_Team");
				this.txtSummitIndex.text = string.Format(strTeam, this.summitTeamIndex.ToString());
			}
			// The mask and team picture are hidden together when no team is set.
			this.mask.gameObject.SetActive(active);
			this.imgSummitPic.gameObject.SetActive(active);
		}
	}

	public void refresh() {
		// With no hero, or no table data for it, nothing is redrawn, including the summit tag.
		if(hero != null && hero.heroExcelEntity != null) {
			// 照片
			if (displayTypes.Contains (RealHeroObjectDisplayType.HeroPic) == true) {
				this.HeroPic.sprite = ImageLoader.LoadHeroIcon (hero.rankEntity.heroIcon);
			}
			
			// 品阶
			if (displayTypes.Contains (RealHeroObjectDisplayType.HeroFrame) == true) {
				this.Frame.sprite = ImageLoader.LoadHeroFrame (hero.rankDataEntity.framePic);
			}
			else {
				// Without HeroFrame the frame for rank 1 is loaded; the entity's own rank is
				// put back afterwards so only the display changes.
				var savedRank = hero.rank;
				hero.rank = 1;
				this.Frame.sprite = ImageLoader.LoadHeroFrame (hero.rankDataEntity.framePic);
				hero.rank = savedRank;
			}


			if(displayTypes.Contains(RealHeroObjectDisplayType.Level) == true) {
			var l = hero.levelData.level;
			// Levels below 10 get one extra space, "Lv.  5" against "Lv. 12", so the text keeps
			// roughly the same width.
			if (System.Convert.ToInt32 (l) < 10) {
				this.Level.text = "Lv.  " + l;
			}
			else {
				this.Level.text = "Lv. " + l;
			}
			this.Level.gameObject.SetActive (true);
			}
			else {
				this.Level.gameObject.SetActive (false);
			}
			
			// 星数
			if(displayTypes.Contains(RealHeroObjectDisplayType.Star) == true) {
			this.Star.sprite = ImageLoader.LoadHeroStar (hero.star, false);
			}
			
			// 英雄的属性，红绿蓝白
			if(displayTypes.Contains(RealHeroObjectDisplayType.ElementType) == true) {
			this.elementType.sprite = ImageLoader.LoadHeroAttributeIcon (hero.heroExcelEntity.elementType);
			}

			// 普通的遮罩，代表被选中
			if (displayTypes.Contains (RealHeroObjectDisplayType.NormalSelection) == true) {
				this.normalSelectionMark.SetActive(isSelect);
			}

			// 觉醒标记
			if (displayTypes.Contains (RealHeroObjectDisplayType.AwakenSign) == true) {
				if (awakenSign != null) {
					// The previous shift is removed first. The sign is then moved by 16 - 8 *
					// (tier - 1) and offset stores the negated shift. Tier 1 moves it +16 and
					// fills it 1/3. Tier 3 does not move it and fills it completely.
					awakenSign.gameObject.transform.localPosition = new Vector3 (awakenSign.gameObject.transform.localPosition.x + offset, awakenSign.gameObject.transform.localPosition.y, awakenSign.gameObject.transform.localPosition.z);
					float awakenSign_PosX = awakenSign.gameObject.transform.localPosition.x;
					awakenSign.fillAmount = hero.awakenTier / 3f;
					awakenSign.gameObject.transform.localPosition = new Vector3 (awakenSign_PosX + 16 - 8 * (hero.awakenTier - 1), awakenSign.gameObject.transform.localPosition.y, awakenSign.gameObject.transform.localPosition.z);
					offset = 8 * (hero.awakenTier - 1) - 16;
				}
			} else if (awakenSign != null) {
				this.awakenSign.gameObject.SetActive (false);
			}

			// Reapplies the stored team index, so the summit tag survives a redraw.
			setSummitTeamIndex(this.summitTeamIndex);
		}
	}

	public void onClick() {
		if (this.callback != null) {
			this.callback(this);
		}
	}
}
