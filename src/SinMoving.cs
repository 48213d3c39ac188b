/*
 * Moves the object along local x at Xspeed per second of game time while it bobs on a sine wave.
 * The same offset is applied to local y and z.
 */
using UnityEngine;

public class SinMoving : MonoBehaviour {

	public float multiY;
	public float Xspeed = 1;
	public float ySpeed = 1;
	public float yChange = 1;

	void Start()
	{
		// At time 0, sin(0) is 0, so Start places the object at the local origin.
		float yOffset = ySpeed * Mathf.Sin (0 * yChange) * multiY;
		float xOffset = Xspeed * 0;
		transform.localPosition = new Vector3 (xOffset, yOffset, yOffset);
	}

	void Update () {
		float yOffset = ySpeed * Mathf.Sin (Time.time * yChange) * multiY;
		float xOffset = Xspeed * Time.time;
		transform.localPosition = new Vector3 (xOffset, yOffset, yOffset);
	}
}
