using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Placeholder test script whose checks have empty bodies.
/// </summary>
public class testAB_prefab : MonoBehaviour {

	public GameObject testGOBJ;
	public Image image;

	private  int counter;

	// Use this for initialization
	void Start () {
		if (testGOBJ != null) {
		}
		if (image != null) {
		}
	}

	// Update is called once per frame
	void Update () {
		if (counter < 10) {

		}
		// counter grows every frame and has no upper limit.
		counter++;
		if (counter < 50) {
			
		}

		if (counter < 60) {
			
		}
		
	}
}
