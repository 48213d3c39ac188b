using System;
using UnityEngine;

/// <summary>
/// A switch that is on or off: a click turns it over and tells the callback the new state.
/// </summary>
public class On_Off_Switcher : MonoBehaviour
{
	public GameObject onState;
	public GameObject offState;

	private bool m_status;
	private Action<bool> m_onSwitch;

	/// <summary>
	/// Setting the state only shows it; the callback hears of clicks alone.
	/// </summary>
	public bool status
	{
		get
		{
			return m_status;
		}
		set
		{
			m_status = value;
			onState.SetActive(m_status);
			offState.SetActive(!m_status);
		}
	}

	public void init(bool status, Action<bool> onSwitch)
	{
		this.status = status;
		m_onSwitch = onSwitch;
	}

	public void OnClick()
	{
		status = !status;
		if (m_onSwitch != null)
		{
			m_onSwitch(status);
		}
	}
}
