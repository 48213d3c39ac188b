using UnityEngine;

/// <summary>
/// A flying skill piece (an arrow): it goes along a line at an angle, speeding up by its
/// acceleration, hits the first opposing unit it meets and then goes inactive; it also goes
/// inactive after m_lifeTime seconds.
/// </summary>
public class BulletSkillUnit : SkillAttackCollider
{
	public float m_bulletDamageMultiple = 1.0f;
	public float m_bulletDamageAdd = 0.0f;
	public float m_lifeTime = 3.0f;

	private Vector2 m_direction = new Vector2(1f, 0f);
	private float m_speed;
	private float m_acce;
	private float m_aliveTime;

	public void LinePathInitialize(float angle, float speed, float acce)
	{
		double rad = angle * System.Math.PI / 180.0;
		m_direction = new Vector2((float)System.Math.Cos(rad), (float)System.Math.Sin(rad));
		m_speed = speed;
		m_acce = acce;
		m_aliveTime = 0;
	}

	protected override void Update()
	{
		m_aliveTime += Time.deltaTime;
		m_speed += m_acce * Time.deltaTime;
		transform.position += new Vector3(m_direction.x, m_direction.y, 0) * m_speed * Time.deltaTime;
		base.Update();
		if (m_hitList.Count > 0 || m_aliveTime >= m_lifeTime) {
			gameObject.SetActive(false);
		}
	}
}
