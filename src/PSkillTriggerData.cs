/*
 * Skill trigger settings whose three numbers are OSkillValue entries. They are resolved from a
 * skill input by recieveRealSkillData, then read through properties that expose realValue.
 */
using UnityEngine;

[System.Serializable]
public class PSkillTriggerData {
	public PSkillType skillType;
	public PSkillEffectTarget effectTarget;

	[SerializeField]
	protected OSkillValue m_param1 = new OSkillValue();
	public float param1 {
		get { return m_param1.realValue; }
	}
	[SerializeField]
	protected OSkillValue m_param2 = new OSkillValue();
	public float param2 {
		get { return m_param2.realValue; }
	}
	[SerializeField]
	protected OSkillValue m_chance = new OSkillValue();
	public float chance
	{
		get { return m_chance.realValue; }
	}
	
	/// <summary>
	/// Call this before reading param1, param2 or chance. Each value resolves with default 0, so a
	/// missing input or entity sets all three to 0.
	/// </summary>
	public void recieveRealSkillData(OSkillInput skillInput)
	{
		HandleOSkillValue.handleValue(m_param1, skillInput);
		HandleOSkillValue.handleValue(m_param2, skillInput);
		HandleOSkillValue.handleValue(m_chance, skillInput);
	}
}
