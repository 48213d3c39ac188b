// Stand-in for the Photon Unity Networking plug-in's SceneManagerHelper: the build index of the active scene.
using UnityEngine.SceneManagement;

/// <summary>
/// Reads the scene that is active now; the Photon connection uses its build index in the game
/// version, so only clients in the same scene meet.
/// </summary>
public static class SceneManagerHelper
{
    public static int ActiveSceneBuildIndex
    {
        get { return SceneManager.GetActiveScene().buildIndex; }
    }
}
