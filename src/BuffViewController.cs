using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Shows the buffs on its unit: the name of the newest over the head, and for a buff with a head
/// icon the icon, which the unit rotates with the others.
/// </summary>
public class BuffViewController : MonoBehaviour
{
	private Dictionary<BuffBase, BuffIconOnHead> m_icons = new Dictionary<BuffBase, BuffIconOnHead>();

	public void addBuff(BuffBase buff)
	{
		BattleUnitController unit = GetComponent<BattleUnitController>();
		if (unit == null) {
			return;
		}
		if (unit.BuffText != null && unit.BuffText.m_text != null) {
			unit.BuffText.m_text.text = buff.buffName;
		}
		if (!string.IsNullOrEmpty(buff.headIconName) && OSkillController.Instance != null) {
			BuffIconOnHead prefab = OSkillController.Instance.getCommonHeadEffectPrefab<BuffIconOnHead>(buff.headIconName);
			BuffIconOnHead icon = Instantiate(prefab) as BuffIconOnHead;
			icon.transform.SetParent(unit.m_topPoint, false);
			unit.registerHeadIcon(icon);
			m_icons[buff] = icon;
		}
	}

	public void removeBuff(BuffBase buff)
	{
		BuffIconOnHead icon;
		if (m_icons.TryGetValue(buff, out icon)) {
			m_icons.Remove(buff);
			BattleUnitController unit = GetComponent<BattleUnitController>();
			if (unit != null) {
				unit.unRegisterHeadIcon(icon);
			}
			if (icon != null) {
				Destroy(icon.gameObject);
			}
		}
	}
}
