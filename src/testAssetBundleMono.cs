/*
 * Exercises asset loading by polling every frame until assets are available. Start begins loading
 * one bundle in a coroutine. Update then retries two independent steps, each guarded by its own
 * flag so that it completes once and is never repeated.
 */
using UnityEngine;

public class testAssetBundleMono : MonoBehaviour {
	uint crc = 0;
	bool isD;
	bool isD2;
	string bundleName = "UI_Canvas_HeroList.unity3d";
	int bundleVersion = 1;
	string editorFormat = "Assets/GameData/testBundle/shero3";
	AssetBundle ab;
	void Start(){

		
		StartCoroutine(DorvimexAssetBundleReader.LoadAssetBundle("UI_Canvas_ResourcePanel.unity3d",bundleVersion,crc,false,null,null));

	}

	// Update is called once per frame
	void Update () {
		if (!isD)
		{
			// The first step waits until both probe sprites load; until then nothing else in this
			// block runs and isD stays false, so the attempt repeats next frame.
			Sprite tempSprite = DorvimexAssetBundleReader.LoadAsset<Sprite>("shero6", editorFormat, "UI_Others.unity3d");	//Test unity editor loading
			Sprite tempSprite2 = DorvimexAssetBundleReader.LoadAsset<Sprite>("shero4", editorFormat, this.bundleName);	//Test Asset Bundle Loading
			if (tempSprite != null && tempSprite2 != null) {
				Sprite testGetBackGround = DorvimexAssetBundleReader.LoadAsset<Sprite>("sHeroList_BG" , editorFormat, this.bundleName);
				Sprite testGet2 = DorvimexAssetBundleReader.LoadAsset<Sprite>("shero6", editorFormat, this.bundleName);
				Sprite testLayer01 = DorvimexAssetBundleReader.LoadAsset<Sprite>("layer05" , editorFormat, this.bundleName);
				Sprite testLayer02 = DorvimexAssetBundleReader.LoadAsset<Sprite>("layer01_02" , editorFormat, this.bundleName);
				GameObject testCanvas1 = DorvimexAssetBundleReader.LoadAsset<GameObject>("Canvas_HeroList" , editorFormat, this.bundleName);
				GameObject testCanvas2 = DorvimexAssetBundleReader.LoadAsset<GameObject>("Canvas_GameHall" , editorFormat, this.bundleName);
				GameObject testCanvas3 = DorvimexAssetBundleReader.LoadAsset<GameObject>("Canvas_ExtendPanel" , editorFormat, this.bundleName);
				GameObject testCanvas4 = DorvimexAssetBundleReader.LoadAsset<GameObject>("Canvas_HeroDetail" , editorFormat, this.bundleName);
				// Each canvas prefab is instantiated only if it loaded; a missing one is skipped
				// without a retry, because isD is set regardless.
				if (testCanvas1 != null || testCanvas1 != null) {
					GameObject tempC = Instantiate(testCanvas1) as GameObject;
				}
				if (testCanvas2 != null || testCanvas2 != null) {
					GameObject tempC2 = Instantiate(testCanvas2) as GameObject;
				}
				if(testCanvas3 != null ||testCanvas3 != null) {
					GameObject tempC3 = Instantiate(testCanvas3) as GameObject;
				}
				if(testCanvas4 != null ||testCanvas4 != null) {
					GameObject tempC4 = Instantiate(testCanvas4) as GameObject;
				}
				
				this.isD = true;
			}
		}
		if (!isD2) {
			// Start began loading this bundle, and the step retries each frame until LoadAsset
			// returns the prefab.
			GameObject o = DorvimexAssetBundleReader.LoadAsset<GameObject>("Canvas_ResourcePanel" , editorFormat, "UI_Canvas_ResourcePanel.unity3d");	
			if(o != null) {
				GameObject  tempC = Instantiate(o) as GameObject;
				// Requires an active object at this path once the prefab is instantiated, since
				// GameObject.Find returns null when nothing matches.
				GameObject.Find("Canvas_ChatSystem/Text").GetComponent<UnityEngine.UI.Text>().text = "QQQQQQQQQQ";
				this.isD2 = true;
			}
		}

	}
}
