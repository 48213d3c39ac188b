using System.Collections.Generic;

/// <summary>
/// Who asked for the battle's black mask: the skill and the units drawn over it.
/// </summary>
public class MaskCaller
{
	public BaseSkill m_skill;
	public List<BattleUnitController> m_units = new List<BattleUnitController>();
}
