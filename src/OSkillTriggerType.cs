/// <summary>
/// Four trigger kinds with explicit values 0 to 3; GemConnection is the default.
/// </summary>
public enum OSkillTriggerType
{
    GemConnection = 0,
    Ultimate = 1,
    NormalAttack = 2,
    PassiveSkill = 3
}
