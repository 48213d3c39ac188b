/// <summary>
/// Seven skill kinds valued 0 to 6; None is first and so is the default.
/// </summary>
public enum PSkillType
{
	None,
	Opening,
	EveryWave,
	EveryKSecond,
	OnCreate,
	TriggerKAttack,
	TriggerKAttackHit
}
