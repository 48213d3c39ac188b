/*
 * While the component is enabled, it hides the listed buttons and objects and shows copies of them
 * under fakeObjParent; when it is disabled, the originals are shown again. Each copy takes its
 * source's world position, rotation and local scale.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UI_TutorialContentController : MonoBehaviour {
	public List<Button> buttonToCopyList;
	public List<GameObject> otherToCopyList;
	public Transform fakeObjParent;

	
	private List<Button> fakeBtnList = new List<Button>();
	private List<GameObject> fakeObjList = new List<GameObject>();

	void OnEnable()
	{
		// Makes copies only when the copy count differs from the list count. Enabling again with
		// the same list reuses the earlier copies instead of making new ones.
		if (buttonToCopyList != null && fakeBtnList.Count != buttonToCopyList.Count) {
			foreach (Button btn in buttonToCopyList) {
				Button tmp = GameObject.Instantiate (btn);
				// Reparents the copy first and then sets its world position and rotation from the
				// source, so it lines up over the original.
				tmp.transform.SetParent (fakeObjParent);
				tmp.transform.position = btn.transform.position;
				tmp.transform.localScale = btn.transform.localScale;
				tmp.transform.rotation = btn.transform.rotation;
				fakeBtnList.Add(tmp);
			}
		}
		
		if (otherToCopyList != null && fakeObjList.Count != otherToCopyList.Count) {
			foreach (GameObject obj in otherToCopyList) {
				GameObject tmp = GameObject.Instantiate(obj);
				tmp.transform.SetParent (fakeObjParent);
				tmp.transform.position = obj.transform.position;
				tmp.transform.localScale = obj.transform.localScale;
				tmp.transform.rotation = obj.transform.rotation;
				fakeObjList.Add(tmp);
			}
		}
		
		// Hides the originals after copying, so the copies stand in for them while the component
		// is enabled.
		foreach (Button btn in buttonToCopyList) {
			btn.gameObject.SetActive (false);
		}
		foreach (GameObject obj in otherToCopyList) {
			obj.SetActive (false);
		}
	}
	
	void OnDisable()
	{
		foreach (Button btn in buttonToCopyList) {
			btn.gameObject.SetActive (true);
		}
		foreach (GameObject obj in otherToCopyList) {
			obj.SetActive (true);
		}
	}
}
