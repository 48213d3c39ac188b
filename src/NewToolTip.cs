using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shows one tooltip content next to a pressed element, on the first side of the caller's list
/// that fits on the screen, until closeAll. Each content kind is made once and reused.
/// </summary>
public class NewToolTip : MonoBehaviour
{
	private static NewToolTip m_instance;
	public static NewToolTip instance
	{
		get
		{
			if (m_instance == null)
			{
				GameObject toolTipObject = new GameObject("NewToolTip");
				toolTipObject.AddComponent<RectTransform>();
				m_instance = toolTipObject.AddComponent<NewToolTip>();
			}
			return m_instance;
		}
	}

	private Dictionary<Type, NewToolTipContent> m_contents = new Dictionary<Type, NewToolTipContent>();
	private NewToolTipContent m_currentContent;

	public bool IsShow
	{
		get
		{
			return m_currentContent != null;
		}
	}

	void Awake()
	{
		m_instance = this;
	}

	public void initialize()
	{
		closeAll();
	}

	public T getContent<T>() where T : NewToolTipContent
	{
		NewToolTipContent content;
		if (m_contents.TryGetValue(typeof(T), out content) == false || content == null)
		{
			content = (T)UI_PrefabLoader.Build(typeof(T));
			content.transform.SetParent(transform);
			content.gameObject.SetActive(false);
			m_contents[typeof(T)] = content;
		}
		return (T)content;
	}

	public void Show(RectTransform target, NewToolTipContent content, List<ToolTipSide> sidePriority)
	{
		closeAll();
		m_currentContent = content;
		content.gameObject.SetActive(true);
		content.transform.position = placeBySide(target, content.GetComponent<RectTransform>(), sidePriority);
	}

	public void closeAll()
	{
		foreach (NewToolTipContent content in m_contents.Values)
		{
			if (content != null)
			{
				content.gameObject.SetActive(false);
			}
		}
		m_currentContent = null;
	}

	/// <summary>
	/// The first side whose placement keeps the content inside the screen; the screen centre and
	/// the target's centre always fit, and with no side fitting the target's centre is used.
	/// </summary>
	private Vector3 placeBySide(RectTransform target, RectTransform content, List<ToolTipSide> sidePriority)
	{
		Vector3 center = target.position;
		float halfWidth = (target.rect.width + content.rect.width) * 0.5f;
		float halfHeight = (target.rect.height + content.rect.height) * 0.5f;
		foreach (ToolTipSide side in sidePriority)
		{
			Vector3 position;
			switch (side)
			{
				case ToolTipSide.Right: position = center + new Vector3(halfWidth, 0f, 0f); break;
				case ToolTipSide.Left: position = center - new Vector3(halfWidth, 0f, 0f); break;
				case ToolTipSide.Top: position = center + new Vector3(0f, halfHeight, 0f); break;
				case ToolTipSide.Bottom: position = center - new Vector3(0f, halfHeight, 0f); break;
				case ToolTipSide.CenterOfScreen: return new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, center.z);
				default: return center;
			}
			if (position.x - content.rect.width * 0.5f >= 0f && position.x + content.rect.width * 0.5f <= Screen.width
				&& position.y - content.rect.height * 0.5f >= 0f && position.y + content.rect.height * 0.5f <= Screen.height)
			{
				return position;
			}
		}
		return center;
	}
}
