using System.Collections.Generic;

/// <summary>
/// Everything one skill hit does: its damage, the knock, the buffs it applies and the buffs it
/// cleans.
/// </summary>
[System.Serializable]
public class OSkillFullData
{
	public OSkillDamageData damage = new OSkillDamageData();
	public OSkillForceData force = new OSkillForceData();
	public List<OSkillApplyBuffData> applyBuffList = new List<OSkillApplyBuffData>();
	public List<OSkillAlterBuffData> alterList = new List<OSkillAlterBuffData>();

	public void recieveRealSkillData(OSkillInput skillInput)
	{
		damage.recieveRealSkillData(skillInput);
		foreach (OSkillApplyBuffData applyData in applyBuffList) {
			applyData.recieveRealSkillData(skillInput);
		}
	}
}
