/*
 * Forwards ShowVictoryPose calls to the shared hero-join popup instance.
 */
using UnityEngine;

public class JoinHeroObj : MonoBehaviour {

	public void ShowVictoryPose() {
		UI_NewHeroJoinPopUp.Instance.ShowVictoryPose();
	}
}
