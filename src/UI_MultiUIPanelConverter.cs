using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Turns the registered screens into their class names and back, so that saved screen configs can
/// name their panels.
/// </summary>
public static class UI_MultiUIPanelConverter
{
	private static Dictionary<string, MultiUIPanelBase> m_classNameToPanel = new Dictionary<string, MultiUIPanelBase>();

	/// <summary>
	/// A null panel is skipped; a later panel of the same class replaces the earlier one.
	/// </summary>
	public static void AddMultiUIPanelBaseClassName(MultiUIPanelBase panel)
	{
		if (panel == null)
		{
			return;
		}
		m_classNameToPanel[panel.GetType().ToString()] = panel;
	}

	/// <summary>
	/// Drops the panels destroyed since they were added (those of an earlier scene).
	/// </summary>
	public static void Initialize()
	{
		foreach (string className in m_classNameToPanel.Where(pair => pair.Value == null).Select(pair => pair.Key).ToList())
		{
			m_classNameToPanel.Remove(className);
		}
	}

	/// <summary>
	/// Empty for no panel.
	/// </summary>
	public static string ConvertToClassName(MultiUIPanelBase panel)
	{
		if (panel == null)
		{
			return string.Empty;
		}
		return panel.GetType().ToString();
	}

	/// <summary>
	/// Null when no panel of the class was added.
	/// </summary>
	public static MultiUIPanelBase GetMultiUIPanelBase(string className)
	{
		MultiUIPanelBase panel;
		if (className != null && m_classNameToPanel.TryGetValue(className, out panel) && panel != null)
		{
			return panel;
		}
		return null;
	}
}
