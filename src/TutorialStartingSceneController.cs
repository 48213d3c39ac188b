using UnityEngine;

/// <summary>
/// Runs the tutorial's starting scene; the login panel sets staticForceTutorial before loading it
/// so that the tutorial plays even for a player who has seen it.
/// </summary>
public class TutorialStartingSceneController : MonoBehaviour
{
    public static bool staticForceTutorial;
}
