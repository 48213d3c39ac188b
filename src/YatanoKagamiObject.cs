/*
 * Skill object that keeps its collider inactive until activeColliderTime, then enables it. At a
 * fixed frame interval it casts a ray from lineStart toward lineEnd onto the ground layer, and
 * spawns hitGroundEffect at each hit point.
 */
using UnityEngine;

public class YatanoKagamiObject : OSkillLeafBase {
	public OSkillBase YatanoKagamiCollider;
	public Transform lineStart;
	public Transform lineEnd;
	private int nextEffectFrame;
	public float activeColliderTime = 0.5f;
	public int colliderEffectInterval = 10;
	public OSkillChildInput hitGroundEffect = new OSkillChildInput ();

	public override void init (BattleUnitController caster, OSkillInput skillInput, OSkillBase parent, FullOSkill skillRoot)
	{
		base.init (caster, skillInput, parent, skillRoot);
		// The collider is parented to this object in init and hidden, so it cannot hit before the
		// delay.
		YatanoKagamiCollider.init (caster, skillInput, this, skillRoot);
		YatanoKagamiCollider.gameObject.SetActive (false);
	}

	public override void Update () {
		base.Update ();

		// Once the delay passes, the collider is re-enabled every frame.
		if (aliveTime > activeColliderTime) {
			YatanoKagamiCollider.gameObject.SetActive (true);
			nextEffectFrame += 1;
			// Counting frames, not seconds, fires the raycast every colliderEffectInterval + 1
			// frames, so the rate depends on frame rate.
			if (nextEffectFrame > colliderEffectInterval) {
				nextEffectFrame = 0;
				Vector2 direction = new Vector2 (lineEnd.position.x - lineStart.position.x, lineEnd.position.y - lineStart.position.y);
				// The ray has unlimited length and is masked to the "Ground" layer only. A miss
				// spawns nothing.
				RaycastHit2D hit = Physics2D.Raycast (new Vector2(lineStart.position.x, lineStart.position.y ),
					                   direction, Mathf.Infinity, 1 << LayerMask.NameToLayer ("Ground"));

				if (hit.collider != null) {
					hitGroundEffect.nonSerial.targetPosition = hit.point;
					createChilds (hitGroundEffect);
				}
			}
		}
	}
}
