/*
 * Fits the whole reference layout of a canvas onto screens whose aspect ratio differs from the
 * CanvasScaler's reference resolution. adjust compares the reference width/height ratio with the
 * screen's ratio and acts by Canvas render mode; Awake runs it once when adjustOnAwake is set.
 */
using UnityEngine;

using UnityEngine.UI;

[RequireComponent (typeof(Canvas))]
[RequireComponent (typeof(CanvasScaler))]
public class CanvasAutoAdjust : MonoBehaviour {



	public bool adjustOnAwake = true;

	void Awake () {
		if(adjustOnAwake){
			adjust();
		}
	}

	void Start () {
	
	}

	void Update () {
	
	}

		//高寬比(ReferenceX / ReferenceY)小於螢幕尺寸比(ScreenWidth / ScreenHeight)

		//改變CanvasScaler.matchWidthOrHeight之地方

			// 1.在Screen Space Overlay裡，須要依照高寬比小於螢幕尺寸比，將 Width 拉寬(被程式return)

			// 2.在Screen Space Overlay裡，當高寬比大等於螢幕尺寸比，Panel本身長寬比會跟著改變(被程式return)

			// 3.在Screen Space Camera裡，經由scale資訊將事件物件變小(有作用)

		//結論：Screen Space Overlay變化是直接非比例式，Screen Space Camera是比例式
	
	//強制讓畫面能縮小，以達成完整顯示
	public void adjust(){
		Canvas canvas = GetComponent<Canvas>();
		
		if(canvas.renderMode == RenderMode.ScreenSpaceCamera){
			CanvasScaler canvasScaler = GetComponent<CanvasScaler>();
			
			float referenceRatio = canvasScaler.referenceResolution.x / canvasScaler.referenceResolution.y;
			
			float screenRatio = ((float)Screen.width) / ((float)Screen.height);
			
			if(screenRatio > referenceRatio) {
				return ;
			}
			else if(screenRatio < referenceRatio) {
				// Worked example: a 1920x1080 reference gives 1.778 and a 1024x768 screen gives
				// 1.333, so localScale is multiplied by 0.75. The factor multiplies the current
				// scale, so each further call shrinks the canvas again.
				transform.localScale = transform.localScale * (screenRatio / referenceRatio);
			}
		}
		else if(canvas.renderMode == RenderMode.ScreenSpaceOverlay){
			CanvasScaler canvasScaler = GetComponent<CanvasScaler>();
			
			float referenceRatio = canvasScaler.referenceResolution.x / canvasScaler.referenceResolution.y;
			
			float screenRatio = ((float)Screen.width) / ((float)Screen.height);
			
			if(screenRatio > referenceRatio) {
				// A wider screen matches height (1) and a narrower one matches width (0). Equal
				// ratios leave matchWidthOrHeight unchanged.
				canvasScaler.matchWidthOrHeight = 1;
			}
			else if(screenRatio < referenceRatio) {
				canvasScaler.matchWidthOrHeight = 0;
			}
		}
	}
}
