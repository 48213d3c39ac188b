/*
 * Shows the co-op disconnect reason stored in DataPass, falling back to a default key, and
 * resolves it to display text through PanelContentExcelManager. The next scene read from
 * SceneToLoad chooses where the button goes.
 */
using UnityEngine;
using UnityEngine.UI;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;

public class CoopDisconnectManager : MonoBehaviour
{
    public Text txtReason;

    private SceneName nextScene = SceneName.GameHall;

    void Start()
    {
        string reason = string.Empty;
        if (DataPass.GetParameter<string>(SceneLoadingSystem.COOP_DISCONNECT_REASON, out reason) == false)
        {
            // Used when no reason was stored, for example when the scene is opened without
            // changeToCoopDisconnectScene running first.
            reason = "CoopDis_DefaultError";
        }

        DataPass.GetParameter<SceneName>(SceneLoadingSystem.SceneToLoad, out this.nextScene);
        txtReason.text = PanelContentExcelManager.GetContentText(reason);
    }

    public void onClick_GoToGameHall()
    {
        // Only GameHall and StartingSceneNew lead anywhere. Any other value leaves the button doing
        // nothing.
        if (this.nextScene == SceneName.GameHall)
        {
            ChangeSceneHelper.gotoUIGameHall();
        }
        else if (this.nextScene == SceneName.StartingSceneNew)
        {
            ChangeSceneHelper.gotoStartingScene();
        }
    }
}
