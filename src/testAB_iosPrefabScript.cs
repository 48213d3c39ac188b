/*
 * Logs through testAB_ios.Print when it starts and on its first three frames, and sets a scene
 * image's sprite from the bundle that testAB_ios loads.
 */
using UnityEngine;
using UnityEngine.UI;

public class testAB_iosPrefabScript : MonoBehaviour {
	private int counter;
	// Use this for initialization
	void Start () {
		testAB_ios.Print ("script_start");
		GameObject tempGBJ = GameObject.Find("testAssetBundle/BG/BackGround/Front/ContentBackground").gameObject;
		Image tempImage = tempGBJ.GetComponent<Image>();
		tempImage.sprite = DorvimexAssetBundleReader.LoadAsset<Sprite>("rabbit", string.Empty, testAB_ios.bundleName);
	}
	
	// Update is called once per frame
	void Update () {
		// counter keeps rising after 2, so only updates 0, 1 and 2 are logged.
		if (counter < 3) {
			testAB_ios.Print("script_update" + counter);
		}
		counter++;
	}
}
