/*
 * Keeps this object following the battle's main camera, and can scale it by the camera's current
 * relative size against the scale it had at Start.
 */
using UnityEngine;

[RequireComponent(typeof (TargetFollow))]
public class FollowingCamera : MonoBehaviour {

	public bool isFollowingCameraSize;

	private IngameCameraSizeAdjust mCameraSizeAdjust;
	private Vector3 originScale;

	void Start () {
		TargetFollow follow = GetComponent<TargetFollow> ();
		follow.m_followTarget = BattleContorller.Instance.m_mainCamera.transform;
		// The starting scale is stored once, so the scaling in Update never compounds across
		// frames.
		originScale = transform.localScale;
		mCameraSizeAdjust = BattleContorller.Instance.m_mainCamera.GetComponent<IngameCameraSizeAdjust>();
	}

	void Update () {
		if (isFollowingCameraSize && mCameraSizeAdjust != null) {
			transform.localScale = originScale * mCameraSizeAdjust.GetNowRelativeSize ();
		}
	}
}
