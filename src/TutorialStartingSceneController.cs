using UnityEngine;

/// <summary>
/// Controller of the tutorial starting scene. The login panel sets staticForceTutorial to send the
/// next start through the tutorial whatever the saved progress says.
/// </summary>
public class TutorialStartingSceneController : MonoBehaviour
{
    public static bool staticForceTutorial = false;
}
