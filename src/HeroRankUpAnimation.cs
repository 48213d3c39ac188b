using UnityEngine;

/// <summary>
/// The rank-up effect of a hero: every equipment slot under the equipment area flashes its
/// equipped effect, placed in the pool the detail panel clears after the animation.
/// </summary>
public static class HeroRankUpAnimation
{
	public static void PlayWithEquipment(GameObject equipments, GameObject destroyPool)
	{
		foreach (SingleEquipment equipment in equipments.GetComponentsInChildren<SingleEquipment>())
		{
			GameObject effect = UI_PrefabLoader.Load(PrefabName.GetEquippedEffect, destroyPool, typeof(UI_HeroDetailPanel));
			effect.transform.position = equipment.transform.position;
			effect.GetComponent<Animator>().SetTrigger("Show");
		}
	}
}
