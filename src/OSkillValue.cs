/*
 * Resolves a skill value authored in the inspector into realValue. It either uses the inspector
 * number directly or treats that number as an index into the skill entity's parameters. A zero
 * result falls back to the caller's default.
 */
using UnityEngine;
using System;
using ProtoBuf;

public enum OSkillDamageReplaceType {
	None,
	FromParams
}

public static class HandleOSkillValue {

	/// <summary>
	/// A missing input or skill entity leaves realValue at defaultValue. Because zero means "use
	/// the default", a resolved 0 can never be stored unless the default is also 0.
	/// </summary>
	public static void handleValue (OSkillValue oValue, OSkillInput skillInput, float defaultValue = 0) {
		if (skillInput == null || skillInput.skillEntity == null) {
			oValue.realValue = defaultValue;
			return;
		}


		if (oValue.replaceType == OSkillDamageReplaceType.None) {
			if (oValue.inspectorValue == 0) {
				oValue.realValue = defaultValue;
			} else {
				oValue.realValue = oValue.inspectorValue;
			}
		} else if (oValue.replaceType == OSkillDamageReplaceType.FromParams) {
			// In FromParams mode the inspector value is floored to a parameter index, so 2.7 reads
			// parameter 2.
			int index = Mathf.FloorToInt (oValue.inspectorValue);

			oValue.realValue = skillInput.skillEntity.getSkillParam (index);
			if (oValue.realValue == 0) {
				oValue.realValue = defaultValue;
			}
		}
	}
}

[System.Serializable]
[ProtoContract]
public class OSkillValue {
	[SerializeField]
	[ProtoMember(10)]
	public OSkillDamageReplaceType replaceType;

	/// <summary>
	/// In FromParams mode this holds the parameter index; otherwise it holds the literal value.
	/// </summary>
	[ProtoMember(20)]
	[SerializeField]
	public float inspectorValue;

	/// <summary>
	/// while initialize, vallue = inspectorvalue / calclated value
	/// </summary>
	[NonSerialized]
	[ProtoMember(30)]
	public float realValue;
}
