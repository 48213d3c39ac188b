using UnityEngine;

/// <summary>
/// Test harness that sends one empty attack to a bare unit at Start.
/// </summary>
public class UnitTester : MonoBehaviour {
	void Start () {
		BattleUnitController unit = new BattleUnitController ();
		OFullAttackData attackData = new OFullAttackData ();
		unit.recieveHit (attackData);
	}
	
	// Update is called once per frame
	void Update () {
	}
}
