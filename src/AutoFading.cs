/*
 * Drives the alpha of every listed sprite over time: hidden until startAppearTime, rising from 0
 * to 1 over appearTime, then falling to 0 over fadingTime once startFadingTime passes.
 */
using UnityEngine;
using System.Collections.Generic;

public class AutoFading : MonoBehaviour {
	private float aliveTime;
	public float startAppearTime;
	public float appearTime;
	public float startFadingTime = 1;
	public float fadingTime = 0.2f;

	public List<SpriteRenderer> renderers = new List<SpriteRenderer>();

	// Use this for initialization
	void Start () {
		// Hides the sprites on the first frame so they never flash at their authored alpha.
		setAlpha (0);
	}
	
	// Update is called once per frame
	void Update () {
		aliveTime += Time.deltaTime;
		if (aliveTime <= startAppearTime) {
			setAlpha (0);
		} else if (aliveTime > startAppearTime && aliveTime <= startFadingTime) {
			// Mathf.Lerp clamps t to 0..1, so alpha stays at 1 if appearTime ends before
			// startFadingTime.
			float time = (aliveTime - startAppearTime) / appearTime;
			float a = Mathf.Lerp (0, 1, time);
			setAlpha (a);
		} else if (aliveTime > startFadingTime ) {
			// Example with the defaults: at aliveTime 1.1, t = 0.1 / 0.2 = 0.5, so alpha is 0.5.
			// After the fade ends, alpha stays 0.
			float time = (aliveTime - startFadingTime) / fadingTime;
			float a = Mathf.Lerp (1, 0, time);
			setAlpha (a);
		} else {
			setAlpha (1);
		}
	}

	private void setAlpha(float alpha){
		foreach(SpriteRenderer sr in renderers){
			sr.color = new Color (sr.color.r, sr.color.g, sr.color.b, alpha);
		}
	}
}
