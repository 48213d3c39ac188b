using UnityEngine;

/// <summary>
/// Moves the hint up and down every frame.
/// </summary>
public class SampleUI_FloatingHint : MonoBehaviour {



	private RectTransform rectTransform;

	// Use this for initialization
	void Start () {

		rectTransform = gameObject.GetComponent<RectTransform> ();

	}

	// Update is called once per frame
	void Update () {
		
		float x = rectTransform.localPosition.x;
		// Adds an offset each frame rather than setting a position, so the object drifts; the
		// per-frame step is at most 1/1.5 units.
		float y = rectTransform.localPosition.y + Mathf.Sin(Time.time*10f)/1.5f;
		float z = rectTransform.localPosition.z;

		rectTransform.localPosition = new Vector3 (x, y, z);


	}
}
