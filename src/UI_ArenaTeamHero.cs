/*
 * Shows one hero in an arena team slot. Assigning heroData loads the icon and frame sprites
 * together and writes the level; assigning null clears all three.
 */
using UnityEngine;
using UnityEngine.UI;
using Dorvimex.Game.Entity;
using Dorvimex.Core.Data;

public class UI_ArenaTeamHero : MonoBehaviour {
    public Image imgHeroIcon;
    public Image imgHeroFrame;
    public Text txtHeroLevel;

    private HeroDBEntity _heroData; 

    public HeroDBEntity heroData
    {
        get
        {
            return _heroData;
        }
        set
        {
            _heroData = value;
            if(_heroData == null)
            {
                imgHeroIcon.sprite = null;
                imgHeroFrame.sprite = null;
                txtHeroLevel.text = string.Empty;
            }else{
                Sprite heroIconSprite; Sprite heroFrameSprite;
                // Loads both sprites in one call, returned through out parameters. The icon comes
                // from the hero's rank entry and the frame from its rank data entry.
                ImageLoader.LoadHeroIconAndFrame(_heroData.rankEntity.heroIcon, _heroData.rankDataEntity.framePic, out heroIconSprite, out heroFrameSprite);
                imgHeroIcon.sprite = heroIconSprite;
                imgHeroFrame.sprite = heroFrameSprite;
                txtHeroLevel.text = _heroData.levelData.level.ToString();
            }
        }
    }
}
