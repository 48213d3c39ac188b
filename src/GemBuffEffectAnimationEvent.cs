using System;
using UnityEngine;

/// <summary>
/// Sits on a gem buff's effect; its animation calls OnSpecialEvent at the moment the buff strikes.
/// </summary>
public class GemBuffEffectAnimationEvent : MonoBehaviour
{
	public Action m_specialEvent;

	public void OnSpecialEvent()
	{
		if (m_specialEvent != null)
		{
			m_specialEvent();
		}
	}
}
