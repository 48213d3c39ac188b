/*
 * One frame after data is set, grows the panel by the description's height; for example, 100 + 40
 * gives 140.
 */
using UnityEngine;

public class UI_XOperationSubPanel_Message : UI_XOperationSubPanelBase
{
	protected override void afterSetData(Dorvimex.Game.XOperation.XOperationBase data)
	{
		CoroutineRunner.Instance.StartCoroutine(afterSetData_WaitOneFrame(data));
	}

	System.Collections.IEnumerator afterSetData_WaitOneFrame(Dorvimex.Game.XOperation.XOperationBase data)
	{
		yield return null;

		float descHeight = txtDesc.GetComponent<RectTransform>().sizeDelta.y;
		float newHeight = rectTransform.sizeDelta.y + descHeight;

		rectTransform.sizeDelta = new Vector2(rectTransform.sizeDelta.x, newHeight);
	}
}
