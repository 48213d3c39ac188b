using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A skill piece that lives for a while: it counts its alive time, makes child pieces, and goes
/// away after lifeTime seconds (0 keeps it).
/// </summary>
public class OSkillLeafBase : OSkillBase
{
	public float lifeTime = 2.0f;
	protected float aliveTime;

	public override void init(BattleUnitController caster, OSkillInput skillInput, OSkillBase parent, FullOSkill skillRoot)
	{
		base.init(caster, skillInput, parent, skillRoot);
		aliveTime = 0;
	}

	public virtual void Update()
	{
		aliveTime += Time.deltaTime;
		if (lifeTime > 0 && aliveTime >= lifeTime) {
			Destroy(gameObject);
		}
	}

	/// <summary>
	/// Makes the child piece at its target position (or here when none is set).
	/// </summary>
	protected OSkillBase createChilds(OSkillChildInput childInput)
	{
		if (childInput.prefab == null) {
			return null;
		}
		Vector2 target = childInput.nonSerial.targetPosition;
		Vector3 position = (target == Vector2.zero) ? transform.position : new Vector3(target.x, target.y, transform.position.z);
		OSkillBase child = Instantiate(childInput.prefab, position, Quaternion.identity) as OSkillBase;
		child.init(m_caster, m_skillInput, this, m_skillRoot);
		return child;
	}
}
