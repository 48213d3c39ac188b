/*
 * Shows one awakening condition's title and text, with the check mark visible only when the
 * condition is accomplished.
 */
using UnityEngine;
using UnityEngine.UI;

public class AwakenConditionObject : MonoBehaviour
{
	public Text title;

	public Text content;

	public GameObject check;

	public void setData(string title, string content, bool isAccomplished)
	{
		this.title.text = title;
		this.content.text = content;
		if (isAccomplished)
		{
			check.SetActive(value: true);
		}
		else
		{
			check.SetActive(value: false);
		}
	}
}
