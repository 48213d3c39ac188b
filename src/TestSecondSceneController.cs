using UnityEngine;
using UnityEngine.UI;

public class TestSecondSceneController : MonoBehaviour {
	public Image img;
	// Use this for initialization
	void Start () {
		// Loads sprite "Qpic5" through the editor path pattern or from the named bundle and
		// assigns it to img.
		Sprite tempSprite = DorvimexAssetBundleReader.LoadAsset<Sprite>("Qpic5", "Assets/Media/UI/{0}.png", "UI_bundle.unity3d");
		img.sprite=tempSprite;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
