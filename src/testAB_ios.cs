/*
 * Loads an asset bundle at startup, and from the load callback instantiates the iosPrefab asset it
 * contains. Print appends text to a Text found by scene path. The reference is static so other
 * scripts can log through it, and Print does nothing when no Text was found.
 */
using UnityEngine;
using UnityEngine.UI;

public class testAB_ios : MonoBehaviour {

	public static string bundleName = "AB_ios_ScriptTest.unity3d";
	private static Text printText;
	// Use this for initialization
	void Start () {
		printText = GameObject.Find ("testAssetBundle/Text/Text").GetComponent<Text> ();
		StartCoroutine (DorvimexAssetBundleReader.LoadAssetBundle (bundleName, 1, 0, false, AB_callBack, null));
		Print ("startLoadAB");

	}

	public static void Print(string input){
		if (printText != null) {
			printText.text += "   ";
			printText.text += input;
		}
	}

	void AB_callBack(string bName){
		Print ("loadAB_finished");
		GameObject tempGOBJ = DorvimexAssetBundleReader.LoadAsset<GameObject> ("iosPrefab", string.Empty, bundleName);
		GameObject tempInstanceGOBJ = Instantiate (tempGOBJ) as GameObject;
	}
	// Update is called once per frame
	void Update () {
	
	}
}
