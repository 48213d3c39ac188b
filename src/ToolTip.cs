using UnityEngine;

/// <summary>
/// The older tooltip: shows one content object at a pressed element until told to hide.
/// </summary>
public class ToolTip : MonoBehaviour
{
	private static ToolTip m_instance;
	public static ToolTip Instance
	{
		get
		{
			if (m_instance == null)
			{
				GameObject toolTipObject = new GameObject("ToolTip");
				toolTipObject.AddComponent<RectTransform>();
				m_instance = toolTipObject.AddComponent<ToolTip>();
			}
			return m_instance;
		}
	}

	private GameObject m_content;

	void Awake()
	{
		m_instance = this;
	}

	/// <summary>
	/// Hiding removes the content shown; showing puts the content at the target.
	/// </summary>
	public void Show(bool isShow, RectTransform target = null, GameObject content = null)
	{
		if (m_content != null)
		{
			UI_PrefabLoader.DestroyGameObject(m_content);
			m_content = null;
		}
		if (isShow == false || content == null)
		{
			return;
		}
		m_content = content;
		content.transform.SetParent(transform);
		content.transform.position = target.position;
	}
}
