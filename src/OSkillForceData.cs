using UnityEngine;

/// <summary>
/// The knock a hit gives: a chance in percent and a force drawn between min and max, pushed the
/// way the caster faces.
/// </summary>
[System.Serializable]
public class OSkillForceData
{
	public float forceChance;
	public Vector2 minForce = Vector2.zero;
	public Vector2 maxForce = Vector2.zero;

	public Vector2 getRandomForce(bool isRight)
	{
		Vector2 force = new Vector2(Random.Range(minForce.x, maxForce.x), Random.Range(minForce.y, maxForce.y));
		if (!isRight) {
			force.x = -force.x;
		}
		return force;
	}
}
