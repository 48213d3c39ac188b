/*
 * Shows a campaign stage's chapter background and difficulty text. When the stage's first clear
 * bonus item grants a hero, it also previews that hero.
 */
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using UnityEngine;
using UnityEngine.UI;

public class CampaignBonusItem : MonoBehaviour
{
	public Text powerRange;

	public Image stageImage;

	public RealHeroObject heroObject;

	public void init(CampaignStageExcelEntity data)
	{
		stageImage.sprite = ImageLoader.LoadChapterBackground(data.getChapterExcelEntity.bgPic);
		powerRange.text = data.getChapterExcelEntity.difficulty;
		// Only the first clear bonus item is checked for a hero grant.
		if (data.clearBonusItems[0].excelData.itemAttributes.ContainsKey(AttributeType.ItemHero))
		{
			// The ItemHero attribute's baseValue is used as the hero id.
			int baseValue = data.clearBonusItems[0].excelData.itemAttributes[AttributeType.ItemHero].baseValue;
			HeroExcelEntity dataByID = HeroExcelManager.Instance.GetDataByID(baseValue);
			// A temporary hero is built at rank 1, 0 exp and the table's starting star, not read
			// from the player's data.
			HeroDBEntity heroDBEntity = new HeroDBEntity();
			heroDBEntity.heroId = baseValue;
			heroDBEntity.exp = 0;
			heroDBEntity.rank = 1;
			heroDBEntity.star = dataByID.startingStar;
			heroObject.setData(heroDBEntity);
		}
	}
}
