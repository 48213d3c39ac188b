/*
 * Four sort categories; All comes first, so it is the default value 0.
 */
using UnityEngine;
using UnityEngine.UI;

public enum ItemListSortCategory
{
	All,
	Equipment,
	HeroSoulGem,
	Consumable
}
