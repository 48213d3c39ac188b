using Dorvimex.Game.Entity;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A hero's small card: picture, rank frame, level, stars and element.
/// </summary>
public class HeroObject : MonoBehaviour
{
	public Image HeroPic;
	public Image Frame;
	public Text Level;
	public Image Star;
	public Image elementType;

	public void setHero(HeroDBEntity hero)
	{
		HeroPic.sprite = ImageLoader.LoadHeroIcon(hero.rankEntity.heroIcon);
		Frame.sprite = ImageLoader.LoadHeroFrame(hero.rankDataEntity.framePic);
		Level.text = "Lv. " + hero.levelData.level;
		Star.sprite = ImageLoader.LoadHeroStar(hero.star, false);
		elementType.sprite = ImageLoader.LoadHeroAttributeIcon(hero.heroExcelEntity.elementType);
	}
}
