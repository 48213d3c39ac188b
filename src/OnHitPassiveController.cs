/*
 * Builds an on-hit passive from a name string. Numeric settings follow the prefix after
 * underscores. A null is returned for unknown names and for malformed numbers.
 */
using UnityEngine;
using System;
using Dorvimex.Game.Utilities;

public static class OnHitPassiveController {
	public static OnHitPassiveBase createPassive(string onHitPassiveName)
	{
		OnHitPassiveBase passiveBase = null;
		// Prefix checks come first, so "AnyUlt_3" maps to AnyUlt_OnHitPassive with count 3. The
		// name must not be null.
		if (onHitPassiveName.StartsWith ("AnyUlt")) {
			string[] names = onHitPassiveName.Split ('_');
			// A missing part raises IndexOutOfRangeException, and non-numeric text raises
			// FormatException. Both are swallowed, leaving passiveBase null.
			try {
				int count = Convert.ToInt32(names[1]);
				passiveBase = new AnyUlt_OnHitPassive (count);
			} catch (Exception) {
			}
		} else if (onHitPassiveName.StartsWith ("UniqueUlt")) {
			string[] names = onHitPassiveName.Split ('_');
			try {
				int count = Convert.ToInt32(names[1]);
				passiveBase = new UniqueUlt_OnHitPassive (count);
			} catch (Exception) {
			}
		} else if (onHitPassiveName == "FeverOnly") {
			passiveBase = new FeverOnly_OnHitPassive ();
		} else if (onHitPassiveName.StartsWith("GemConnectContinous")) {
			// Two numbers in order gem count, then time count: "GemConnectContinous_5_4" gives
			// gemCount 5 and timeCount 4.
			string[] names = onHitPassiveName.Split ('_');
			try {
				int gemCount = Convert.ToInt32(names[1]);
				int timeCount = Convert.ToInt32(names[2]);
				passiveBase = new GemConnectContinous_OnHitPassive (gemCount, timeCount);
			} catch (Exception) {
			}
		} else if (onHitPassiveName == "RestraintElementOnly") {
			passiveBase = new RestraintElementOnly_OnHitPassive ();
		}
		return passiveBase;
	}
}
