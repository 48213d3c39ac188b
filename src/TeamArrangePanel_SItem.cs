/*
 * A hero slot in the team-arrangement UI. The public SetInformation loads the hero's icon, frame
 * and element sprites, sets the awaken sign and fight power, then forwards to a private overload.
 * That overload applies the sprites, a rarity material, level text and star, and toggles the
 * FarQuest panel. In FarQuest mode it also shows HP from singleFightData, or full HP when none is
 * given. OnClick passes the slot to the callback set through setCallback.
 */
using UnityEngine;
using UnityEngine.UI;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using System;
using Dorvimex;

public class TeamArrangePanel_SItem : MonoBehaviour {

	public Image HeroPic;
	public Image Frame;
	public Text  Level;
	public Image Star;
    public Image SelectHint;
    public Image SelectMask;
    public Text  IsDeadText;
	public Image HP_bar;
	public Image HP_back;
	public GameObject FarQuestPanel;
    public Image    elementType;
    public Text      fightPowerText;
    public Image awakenSign;
    public Material blingMaterial;
    public Material rainbowMaterial;

    /// <summary>
    /// Stays -1 until a non-null hero is shown; a null hero leaves the slot unchanged.
    /// </summary>
    public int heroId = -1;

    public enum ShowType
    {
        Common,
        FarQuest
    }

    ShowType m_type;

    public Action<TeamArrangePanel_SItem> callback;

    void SetInformation(Sprite _heroPic , Sprite _frame , string _level, int _star, ShowType _type, Sprite element, HeroRarity rarity)
    {
        // Without fight data the slot shows 100% HP and 0 mana.
        SetInformation(_heroPic, _frame, _level, _star, _type, 100, 0, element, rarity);
    }

    void SetInformation(Sprite _heroPic, Sprite _frame, string _level, int _star, ShowType _type, float _hpPercentage, float _manaPercentage, Sprite element, HeroRarity rarity)
	{

		if (HeroPic != null)
        {
			HeroPic.sprite = _heroPic;
            // Added only when missing, so repeated calls don't stack components.
            if (HeroPic.gameObject.GetComponent<VertIndexAsUV1>() == null)
                HeroPic.gameObject.AddComponent<VertIndexAsUV1>();
            // N and R clear the material, SR uses blingMaterial and UR uses rainbowMaterial; any
            // other rarity keeps the previous material.
            switch (rarity)
            {
                case HeroRarity.N:
                case HeroRarity.R:
                    HeroPic.material = null;
                    break;
                case HeroRarity.SR:
                    HeroPic.material = blingMaterial;
                    break;
                case HeroRarity.UR:
                    HeroPic.material = rainbowMaterial;
                    break;
            }
        }

		if (Frame != null)
        {
			Frame.sprite = _frame;
		}

		if (Level != null)
        {
            // Single-digit levels get an extra space, giving "Lv.  5" versus "Lv. 12".
            if (System.Convert.ToInt32(_level) < 10)
            {
                Level.text = "Lv.  "+ _level;
            }
            else
            {
                Level.text = "Lv. " + _level;
            }
        }
        
		if (Star != null)
        {
			Star.sprite = ImageLoader.LoadHeroStar(_star);
		}

        m_type = _type;
        ModifyUIByType(m_type);

        // HP is refreshed only in FarQuest mode; Common mode hides that panel.
        if (m_type == ShowType.FarQuest)
        {
            UpdateHP_Bar(_hpPercentage);
            UpdateMana_Bar(_manaPercentage);
        }

        elementType.sprite = element;
	}

    public virtual void SetInformation(HeroDBEntity hero, ShowType showType, SingleHeroFightData singleFightData = null)
    {
        if (hero != null)
        {
            heroId = hero.heroId;
            Sprite heroIcon = null;
            Sprite heroFrame = null;
            string heroResource = hero.rankEntity.heroIcon;
            string heroFrameResource = hero.rankDataEntity.framePic;
            ImageLoader.LoadHeroIconAndFrame(heroResource, heroFrameResource, out heroIcon, out heroFrame);
            Sprite element = ImageLoader.LoadHeroAttributeIcon(hero.heroExcelEntity.elementType);

            if (awakenSign != null)
            {
                // Fill is tier/3 and x is 18 - 9*(tier-1): tier 1 gives x 18, tier 2 gives 9, tier
                // 3 gives 0.
                awakenSign.fillAmount = hero.awakenTier / 3.0f;
                awakenSign.gameObject.transform.localPosition = new Vector3(
                        (18 - (9) * (hero.awakenTier - 1)),
                        awakenSign.gameObject.transform.localPosition.y,
                        awakenSign.gameObject.transform.localPosition.z);
            }

            if (fightPowerText != null)
            {
                fightPowerText.text = Mathf.RoundToInt(hero.getFightPower(DataManager.Instance.GetPlayerData)).ToString();
            }

            //新出現的英雄也是用全滿模式
            if (singleFightData != null)
            {
                SetInformation(heroIcon, heroFrame, hero.levelData.level.ToString(), hero.star, showType, singleFightData.lifePercentage, singleFightData.manaPercentage, element, hero.heroExcelEntity.heroRarity);
            }
            else
            {
                SetInformation(heroIcon, heroFrame, hero.levelData.level.ToString(), hero.star, showType, element, hero.heroExcelEntity.heroRarity);
            }
        }
    }

    public void setCallback(Action<TeamArrangePanel_SItem> callback = null)
    {
        this.callback = callback;
    }

    public void OnClick()
    {
        if (callback != null)
        {
            callback(this);
        }
    }

    public void ModifyUIByType(ShowType type)
    {
        if (FarQuestPanel == null)
        {
            return;
        }
        switch (type)
        {
            case ShowType.Common:
                FarQuestPanel.SetActive(false);
                break;
            case ShowType.FarQuest:
                FarQuestPanel.SetActive(true);
                break;
        }
    }

    public void ChangeHeroPicAndFrameColor(Color color)
    {
        if (HeroPic != null)
        {
            HeroPic.color = color;
        }
        if (Frame != null)
        {
            Frame.color = color;
        }
    }

    public void ActiveSelectHint(bool isActive)
    {
        if (SelectHint == null)
            return;
        SelectHint.gameObject.SetActive(isActive);

        if (SelectMask == null)
            return;
        SelectMask.gameObject.SetActive(isActive);
    }

    public void UpdateHP_Bar(float hpPercentage)
    {
        if (HP_bar == null)
            return;
        // Takes a 0–100 percentage, so 45 fills 0.45. At or below 0, the hero is tinted with the
        // panel's dead color, IsDeadText shows and both bars hide.
        HP_bar.fillAmount = Mathf.Clamp01(hpPercentage/100.0f);

        bool isActive = false;
        if (hpPercentage <= 0)
        {
            isActive = false ;
            ChangeHeroPicAndFrameColor(UI_TeamArrangePanel.Instance.HeroIsDeadColor);
        }
        else
        {
            isActive = true;
            ChangeHeroPicAndFrameColor(Color.white);
        }
        IsDeadText.gameObject.SetActive(!isActive);
        HP_bar.gameObject.SetActive(isActive);
        HP_back.gameObject.SetActive(isActive);
    }

    public void UpdateMana_Bar(float manaPercentage)
    {
    }
}
