using UnityEngine;
using UnityEngine.UI;
using Dorvimex.Game.Entity;

/// <summary>
/// One hero slot of the test scenes that set up a fight by hand: the hero it holds, on which side,
/// shown by id and name.
/// </summary>
public class FakeHeroPanel : MonoBehaviour
{
	public bool isAlly = true;
	public Text txtHeroId;
	public Text txtHeroName;

	public HeroDBEntity heroData;

	public void init()
	{
		heroData = new HeroDBEntity();
		heroData.exp = 0;
		heroData.rank = 1;
		heroData.star = 1;
	}

	public void refreshData()
	{
		if (txtHeroId != null) {
			txtHeroId.text = heroData.heroId.ToString();
		}
		if (txtHeroName != null) {
			txtHeroName.text = (heroData.heroExcelEntity != null) ? heroData.heroExcelEntity.getName : string.Empty;
		}
	}
}
