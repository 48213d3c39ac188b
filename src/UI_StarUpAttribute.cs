/*
 * Shows one attribute of a hero before and after a star gain, as floored total values. The name
 * comes from the fight power data, or from the enum's name when there is no entry.
 */
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One attribute of a hero before and after gaining a star.
/// </summary>
public class UI_StarUpAttribute : MonoBehaviour
{
	public AttributeType attributeType;
	public Text txtName;
	public Text txtBefore;
	public Text txtAfter;

	public void setData(HeroDBEntity oldHero, HeroDBEntity newHero)
	{
		FightPowerExcelEntity data = FightPowerExcelManager.Instance.GetDataByID(attributeType);
		txtName.text = data != null ? data.getName : attributeType.ToString();
		// Both heroes are read with the same arguments, so the two values can be compared.
		// Flooring shows 152.9 as 152.
		txtBefore.text = Mathf.FloorToInt(oldHero.getHeroAttributes(false, null, false).attributes[attributeType].totalValue).ToString();
		txtAfter.text = Mathf.FloorToInt(newHero.getHeroAttributes(false, null, false).attributes[attributeType].totalValue).ToString();
	}
}
