using UnityEngine;
using Dorvimex.Game.Entity;

/// <summary>
/// Gives units their triggered passive skills: the passive's prefab (named after the skill's
/// function) is put on the unit, set up from the skill.
/// </summary>
public class PSkillController : MonoBehaviour
{
	private static PSkillController m_instance;
	public static PSkillController Instance { get { return m_instance; } }

	void Awake()
	{
		m_instance = this;
	}

	void OnDestroy()
	{
		if (m_instance == this) {
			m_instance = null;
		}
	}

	public void applyPassive(BattleUnitController unit, HeroSkillDBEntity skill)
	{
		string skillName = skill.excelData.skillFunctionName;
		GameObject prefab = (GameplayPrefabHandler.Instance != null) ? GameplayPrefabHandler.Instance.GetPreloadPrefab(skillName) : null;
		if (prefab == null) {
			prefab = DorvimexAssetBundleReader.LoadAsset<GameObject>("00_" + skillName, "Assets/Media/Ingame/PSkill/" + skillName + "/{0}.prefab", skillName + ".unity3d");
		}
		if (prefab == null || prefab.GetComponent<PSkillBase>() == null) {
			return;
		}
		GameObject pSkillObject = Instantiate(prefab) as GameObject;
		pSkillObject.transform.SetParent(unit.transform, false);
		PSkillBase pSkill = pSkillObject.GetComponent<PSkillBase>();
		pSkill.init(unit, new OSkillInput() { triggerType = OSkillTriggerType.PassiveSkill, skillEntity = skill });
		unit.addPassive(pSkill);
	}
}
