using UnityEngine;

/// <summary>
/// A part that a skill piece spawns: the prefab, and where it goes (nonSerial is filled at run
/// time; a zero target position puts the child on its parent).
/// </summary>
[System.Serializable]
public class OSkillChildInput
{
	[System.Serializable]
	public class NonSerialData
	{
		public Vector2 targetPosition = Vector2.zero;
	}

	public OSkillBase prefab;
	public float delay;
	[System.NonSerialized]
	public NonSerialData nonSerial = new NonSerialData();
}
