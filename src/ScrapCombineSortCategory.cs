/*
 * Two sort categories; All is 0 and so is the default value.
 */
using UnityEngine;
using UnityEngine.UI;

public enum ScrapCombineSortCategory
{
	All,
	EquipmentScrap
}
