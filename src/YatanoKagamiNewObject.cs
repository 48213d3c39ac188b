/*
 * Skill object that rotates from fromDegree to toDegree, spins a halo and sways its preparing
 * lines on sine waves. After a delay it enables its collider. Every few frames it raycasts along
 * its line to the ground and spawns a hit effect there. init must run before Update, since it sets
 * the rotation range and the per-line sine settings.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class YatanoKagamiNewObject : OSkillLeafBase
{
	public SpriteRenderer objSunHalo;
	public float haloSpinSpeed;
	public OSkillBase yatanoKagamiCollider;
	public Transform lineStart;
	public Transform lineEnd;

	/// <summary>
	/// Counts frames between ground raycasts; it resets to 0 after each one.
	/// </summary>
	private int nextEffectFrame;

	[Range(-360, 360)]
	public float fromDegree = -60;
	private float realFromDegree = 120;
	[Range(-360, 360)]
	public float toDegree = 120;
	private float realToDegree = 120;

	public float beginSpinTime = 1;
	public float spinTime = 2;

	public List<SpriteRenderer> prepareingLines = new List<SpriteRenderer>();
	public Vector2 sinSpeedRange = new Vector2();
	public Vector2 sinDistanceRange = new Vector2();
	/// <summary>
	/// Per-line sine settings are filled in init, one entry for each non-null preparing line.
	/// </summary>
	private List<float> sinOffsetRange = new List<float>();
	private List<float> sinSpeed = new List<float>();
	private List<float> sinDistance = new List<float>();

	public float activeColliderTime = 0.7f;
	public int colliderEffectInterval = 10;
	public OSkillChildInput hitGroundEffect = new OSkillChildInput();

	public override void init (BattleUnitController caster, OSkillInput skillInput, OSkillBase parent, FullOSkill skillRoot)
	{
		base.init (caster, skillInput, parent, skillRoot);
		// The collider is initialised with this object as parent and kept inactive until
		// activeColliderTime.
		yatanoKagamiCollider.init (caster, skillInput, this, skillRoot);
		yatanoKagamiCollider.gameObject.SetActive (false);
		// Casting left negates both angles. For example, -60 to 120 becomes 60 to -120.
		realToDegree = toDegree * (skillInput.isCastingRight ? 1 : -1);
		realFromDegree = fromDegree * (skillInput.isCastingRight ? 1 : -1);
		transform.rotation = Quaternion.Euler (0, 0, realFromDegree);

		// Entries are added only for non-null renderers. A null in the list shifts later indices,
		// and Update guards each index against the list counts.
		foreach (SpriteRenderer sr in prepareingLines) {
			if (sr != null) {
				sinSpeed.Add (UnityEngine.Random.Range (sinSpeedRange.x, sinSpeedRange.y));
				sinDistance.Add (UnityEngine.Random.Range (sinDistanceRange.x, sinDistanceRange.y));
				// Random.Range(0, 1) uses the int overload, whose maximum is exclusive, so each
				// phase offset is 0.
				sinOffsetRange.Add (UnityEngine.Random.Range (0, 1));
			}
		}
	}

	public override void Update ()
	{
		base.Update ();

		if (aliveTime > beginSpinTime) {
			// Lerp clamps t, so the rotation stops at realToDegree once spinTime has passed after
			// beginSpinTime.
			float offset = Mathf.Lerp (realFromDegree, realToDegree, (aliveTime - beginSpinTime) / spinTime);
			transform.rotation = Quaternion.Euler (0, 0, offset);
		}

		// haloSpinSpeed is the period of one full turn in seconds. With 2, an aliveTime of 3 gives
		// 1 / 2 = 0.5, which is 180 degrees.
		float haloOffset = Mathf.Lerp (0, 360, (aliveTime % haloSpinSpeed) / haloSpinSpeed);
		objSunHalo.transform.localRotation = Quaternion.Euler (0, 0, haloOffset);

		for (int i = 0; i < prepareingLines.Count; i++) {
			SpriteRenderer item = prepareingLines [i];
			if (item != null && i < sinSpeed.Count && i < sinDistance.Count && i < sinOffsetRange.Count) {
				float yOffset = sinDistance [i] * Mathf.Sin (sinOffsetRange [i] + (sinSpeed [i] * aliveTime));
				// The sine offset is written to local x, while local y is kept.
				item.transform.localPosition = new Vector3 (yOffset, item.transform.localPosition.y);
			}
		}

		// After activeColliderTime the collider is re-enabled every frame.
		if (aliveTime > activeColliderTime) {
			yatanoKagamiCollider.gameObject.SetActive (true);
			nextEffectFrame += 1;
			// The raycast fires once every colliderEffectInterval + 1 frames: with 10, every 11th
			// frame.
			if (nextEffectFrame > colliderEffectInterval) {
				nextEffectFrame = 0;
				Vector2 direction = new Vector2 (lineEnd.position.x - lineStart.position.x, lineEnd.position.y - lineStart.position.y);
				// The ray starts at lineStart and points toward lineEnd, with unlimited length. It
				// only tests the "Ground" layer.
				RaycastHit2D hit = Physics2D.Raycast (new Vector2 (lineStart.position.x, lineStart.position.y),
					                   direction, Mathf.Infinity, 1 << LayerMask.NameToLayer ("Ground"));

				if (hit.collider != null) {
					// The hit point becomes the child's target position before the child is
					// created.
					hitGroundEffect.nonSerial.targetPosition = hit.point;
					createChilds (hitGroundEffect);
				}
			}
		}
	}
}
