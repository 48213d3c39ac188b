using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A battle unit that fights by itself: its attack time fills up, it walks to the nearest living
/// opponent (or to the place it was sent), and attacks it once it is within its attack range and
/// its attack is ready, until the fight is over. A knocked unit waits until it has stopped.
/// </summary>
public class BattleUnitAI : BattleUnitController
{
	public override void Update()
	{
		base.Update();
		if (m_unit == null || m_isDead || m_isPause || BattleContorller.Instance == null) {
			return;
		}
		if (m_atkTimeCounter < m_atkSpeed) {
			m_atkTimeCounter += Time.deltaTime;
		}
		if (m_isKnocked) {
			if (m_rigid == null || m_rigid.velocity.sqrMagnitude < 0.01f) {
				m_isKnocked = false;
				m_moveEnable = true;
			}
			return;
		}
		if (m_mode != AIMode.AI || !isUnitActive) {
			return;
		}

		m_move = 0;
		if (m_moveMode == ActionMode.TARGET_MOVE) {
			TargetMoveUpdate();
		} else {
			BattleUnitController target = nearestOpponent();
			if (target != null) {
				float distance = Mathf.Abs(target.transform.position.x - transform.position.x) - target.Width * 0.5f;
				bool targetOnRight = target.transform.position.x >= transform.position.x;
				if (distance <= Mathf.Abs(AtkCheckRange)) {
					setFacingRight(targetOnRight);
					if (IsNextAtkReady && isUnitAbleToCastSkill && !BattleContorller.Instance.IsEndGame && attack()) {
						m_atkTimeCounter = 0;
					}
				} else if (m_moveMode == ActionMode.NORMAL) {
					m_move = targetOnRight ? 1.0f : -1.0f;
				}
			}
		}

		if (m_move != 0 && m_moveEnable && !m_isAtking && !m_isSkilling) {
			setFacingRight(m_move > 0);
			transform.position += new Vector3(m_move * m_maxSpeed * BattleContorller.Instance.RUN_SPEED_RATIO * Time.deltaTime, 0, 0);
		}
		m_animator.SetFloat("Speed", Mathf.Abs(m_move));
	}

	private BattleUnitController nearestOpponent()
	{
		List<BattleUnitController> opponents = (m_unitCamp == UnitCamp.PLAYER) ? BattleContorller.Instance.BattleEnemyList : BattleContorller.Instance.BattleHeroList;
		BattleUnitController nearest = null;
		foreach (BattleUnitController opponent in opponents) {
			if (nearest == null || Mathf.Abs(opponent.transform.position.x - transform.position.x) < Mathf.Abs(nearest.transform.position.x - transform.position.x)) {
				nearest = opponent;
			}
		}
		return nearest;
	}
}
