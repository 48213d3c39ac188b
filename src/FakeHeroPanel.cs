using Dorvimex.Game.Entity;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One hero slot of the fake-data test screens: the hero it holds (an ally or an enemy), shown by
/// icon, level and star after each change.
/// </summary>
public class FakeHeroPanel : MonoBehaviour
{
	public bool isAlly;
	public Image imgHeroIcon;
	public Text txtLevel;
	public Text txtStar;

	public HeroDBEntity heroData;

	/// <summary>
	/// Starts with a hero of no id, which the preparers then step to an allowed one.
	/// </summary>
	public void init()
	{
		heroData = new HeroDBEntity();
	}

	public void refreshData()
	{
		imgHeroIcon.sprite = ImageLoader.LoadHeroIcon("rheroicon_" + heroData.heroId.ToString("000"));
		txtLevel.text = heroData.levelData.level.ToString();
		txtStar.text = heroData.star.ToString();
	}
}
