using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Put on a Text whose words come from the panel-content table: replaceText writes the entry of
/// its key into the Text.
/// </summary>
public class LocalizationText : MonoBehaviour, IReplaceTextByLocalization
{
	public string key;

	public void replaceText()
	{
		Text text = GetComponent<Text>();
		if (text != null && string.IsNullOrEmpty(key) == false)
		{
			text.text = PanelContentExcelManager.GetContentText(key);
		}
	}

	public static void replaceAllTextUnderGameObject(GameObject gameObject)
	{
		foreach (LocalizationText localizationText in gameObject.GetComponentsInChildren<LocalizationText>(true))
		{
			localizationText.replaceText();
		}
	}
}
