using UnityEngine;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Plays both sides of an arena fight (the fight has no gem board): every castInterval seconds each living unit casts
/// its gem skill with a link of minGems to maxGems gems, and its ultimate once its energy is full.
/// </summary>
public class PVPAutoSkillController : MonoBehaviour
{
	private static PVPAutoSkillController m_instance;
	public static PVPAutoSkillController Instance { get { return m_instance; } }

	public float castInterval = 3f;
	public int minGems = 3;
	public int maxGems = 5;

	private List<BattleUnitController> m_allies = new List<BattleUnitController>();
	private List<BattleUnitController> m_enemies = new List<BattleUnitController>();
	private float m_timer;

	void Awake()
	{
		m_instance = this;
	}

	void OnDestroy()
	{
		if (m_instance == this) {
			m_instance = null;
		}
	}

	public void Initialize(List<BattleUnitController> allies, List<BattleUnitController> enemies)
	{
		m_allies = allies;
		m_enemies = enemies;
		m_timer = 0;
	}

	void Update()
	{
		if (BattleContorller.Instance == null || BattleContorller.Instance.IsPause || BattleContorller.Instance.IsEndGame) {
			return;
		}
		m_timer += Time.deltaTime;
		if (m_timer < castInterval) {
			return;
		}
		m_timer -= castInterval;
		foreach (BattleUnitController unit in m_allies.Concat(m_enemies)) {
			if (unit == null || unit.IsDead || unit.Unit == null || !unit.isUnitAbleToCastSkill) {
				continue;
			}
			if (unit.Unit.Energy >= unit.Unit.MaxEnergy) {
				unit.PublicCastSkillByType(OSkillTriggerType.Ultimate);
			} else {
				unit.PublicCastSkillByType(OSkillTriggerType.GemConnection, Random.Range(minGems, maxGems + 1));
			}
		}
	}
}
