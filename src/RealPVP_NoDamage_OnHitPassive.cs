/*
 * No-damage passive that, while active, shows a defence effect under the receiving unit's middle
 * point. It hides the effect when the passive finishes.
 */
using UnityEngine;

public class RealPVP_NoDamage_OnHitPassive : NoDamage_OnHitPassive {
	public GameObject SpeicalParticle;

	public override string GetString ()
	{
		return string.Empty;
	}

	public override void onStartPassive (BattleUnitController recieveUnit)
	{
		base.onStartPassive (recieveUnit);
		// The effect is looked up by the child name "PVPDefenceObj". This lets an existing
		// instance under the unit be reused instead of duplicated.
		if (SpeicalParticle == null) {
			Transform objTrans = recieveUnit.m_middlePoint.Find("PVPDefenceObj");
			if (objTrans != null) {
				SpeicalParticle = objTrans.gameObject;
			}
		}

		// Only ALLY and ENEMY camps have a prefab chosen here.
		if (SpeicalParticle == null)
		{
			GameObject prefab = null;
			if (recieveUnit.BattleUnitCamp == BattleUnitController.UnitCamp.ALLY) {
				prefab = GameplayPrefabHandler.Instance.RealPVP_NoDamage_AllyParticle;
			} else if (recieveUnit.BattleUnitCamp == BattleUnitController.UnitCamp.ENEMY) {
				prefab = GameplayPrefabHandler.Instance.RealPVP_NoDamage_EnemyParticle;
			}
			SpeicalParticle = Object.Instantiate (prefab);
			// The new instance gets the same name that the lookup above searches for, so later
			// starts find it.
			SpeicalParticle.name = "PVPDefenceObj";
			SpeicalParticle.transform.parent = recieveUnit.m_middlePoint;
			SpeicalParticle.transform.localPosition = Vector3.zero;
		}
						
		if(SpeicalParticle != null) {
			Debug.Log ("S recieveUnit = " + recieveUnit.Unit.Data.m_id);
			SpeicalParticle.SetActive (true);
		}
	}

	public override void onFinishPassive (BattleUnitController recieveUnit)
	{
		base.onFinishPassive (recieveUnit);
		// The effect is only deactivated, not destroyed, so the next start reuses it.
		if (SpeicalParticle != null) {
			Debug.Log ("F recieveUnit = " + recieveUnit.Unit.Data.m_id);
			SpeicalParticle.SetActive (false);
		}
	}
}
