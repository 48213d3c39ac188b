using System.Collections.Generic;

/// <summary>
/// A hit that cleans buffs: with cleanBuffChance percent, cleanBuffCount buffs of the given
/// categories are taken off the target.
/// </summary>
[System.Serializable]
public class OSkillAlterBuffData
{
	public List<BuffCategory> buffCategory = new List<BuffCategory>();
	public float cleanBuffChance;
	public int cleanBuffCount = 1;
}
