using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The buff name shown over a unit's head; it follows the unit's top point.
/// </summary>
[RequireComponent(typeof(TargetFollow))]
public class BuffTextControl : MonoBehaviour
{
	public Text m_text;

	public TargetFollow targetFollow {
		get { return GetComponent<TargetFollow>(); }
	}
}
