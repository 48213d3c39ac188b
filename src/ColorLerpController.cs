/*
 * Colours the MaskableGraphic on the same object with a blend of color0 and color1 at value, where
 * 0 gives color0 and 0.5 the midpoint. Start applies it once, or disables the component if no
 * graphic exists. Update reapplies it only while keepUpdate is set.
 */
using UnityEngine;
using UnityEngine.UI;

public class ColorLerpController : MonoBehaviour {

    public Color color0;
    public Color color1;

    [Range(0,1)]
    public float value;

    public bool keepUpdate;

    public Color currentColor {
        get {
            return Color.Lerp(color0, color1, value);
        }
    }

    MaskableGraphic graphic;

    // Use this for initialization
    void Start () {
        graphic = GetComponent<MaskableGraphic>();
        if(graphic == null) {
            this.enabled = false;
            return;
        }
        graphic.color = currentColor;
    }
	
	// Update is called once per frame
	void Update () {
        if(graphic != null && keepUpdate) {
            graphic.color = currentColor;
        }
	}
}
