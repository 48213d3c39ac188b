/*
 * The online path is a chain of callbacks: the login button fills LoginManager and starts login,
 * the login response asks for all data, and the data response stores it and changes scene, with
 * state marking how far it got.
 */
using System.Collections.Generic;
using Dorvimex.Core.Data;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;
using Dorvimex.PhotonClient;
using UnityEngine;

/// <summary>
/// Starting scene of the mode selection panels. The panels set nextScene and then go offline
/// straight to it, or online: quick login to the chosen server with this device's machine code,
/// then all player data, then the scene.
/// </summary>
public class StartingSceneController : MultiUIManager
{
    private static StartingSceneController m_instance;
    public static StartingSceneController Instance
    {
        get { return m_instance; }
    }

    public StartingSceneControllerState state = StartingSceneControllerState.Starting;

    /// <summary>
    /// Name of the scene the mode buttons lead to.
    /// </summary>
    public string nextScene = SceneName.GameHall.ToString();

    void Awake()
    {
        m_instance = this;
    }

    void OnDestroy()
    {
        m_instance = null;
    }

    public void onOfflineUIButton_Click()
    {
        state = StartingSceneControllerState.GoingOfflineUI;
        goToNextScene();
    }

    public void onOnLineUIButton_Click()
    {
        state = StartingSceneControllerState.GoingOnlineUI;

        // The code is kept in PlayerPrefs, so every later quick login uses the same account; only
        // when none is stored is the device identifier taken and saved.
        string machineCode = PlayerPrefs.GetString("machineCode", string.Empty);
        if (machineCode == string.Empty)
        {
            machineCode = SystemInfo.deviceUniqueIdentifier;
            PlayerPrefs.SetString("machineCode", machineCode);
        }

        MemberDBEntity memData = new MemberDBEntity();
        memData.isQuickLogin = true;
        memData.machineCode = machineCode;
        memData.account = machineCode;
        memData.session = string.Empty;
        memData.fromType = LoginType.Quick.ToString();

        // The target server is the one whose id the client cache holds.
        LoginManager.Instance.targetServer = DataWithIDManager<ServerDataExcelEntity, int>.Instance.GetDataByID(DataManager.Instance.clientCacheData.serverId);
        LoginManager.Instance.memberData = memData;
        LoginManager.Instance.legacyCode = string.Empty;
        // These handlers carry the chain on, so they are set before login() is called.
        LoginManager.Instance.HandleLogInResponseEvents = HandleLogInResponseEvents;
        LoginManager.Instance.HandleGetAllResponseEvents = HandleGetAllResponseEvents;
        LoginManager.Instance.HandleThirdPartyLoginFail = HandleLoginFail;

        // A login that fails to start only marks the error state.
        if (!LoginManager.Instance.login().IsGeneralSuccsess())
        {
            state = StartingSceneControllerState.ErrorHandleing;
        }
    }

    private void HandleLogInResponseEvents(LogInResponse response)
    {
        if (response.Result.IsGeneralSuccsess())
        {
            state = StartingSceneControllerState.OnlineServerLoginDone;
            DorvimexPhotonClient.Instance.SendRequest(new GetAllDataRequest(new HashSet<PlayerDataType>()));
        }
        else
        {
            // A refused login ends the same way as a failed third-party login.
            HandleLoginFail(response.Result.ToString());
        }
    }

    private void HandleGetAllResponseEvents(GetAllDataResponse response)
    {
        // Player data is stored before the scene change, so the next scene finds it.
        DataManager.Instance.setPlayerData(response.playerData);
        DataManager.Instance.friendList = response.friendList;
        goToNextScene();
    }

    private void HandleLoginFail(string error)
    {
        Debug.LogWarning("Login failed: " + error);
        LoginManager.Instance.unregisterAllResponseCallback();
        state = StartingSceneControllerState.ErrorHandleing;
    }

    private void goToNextScene()
    {
        // Unregistering keeps later responses from reaching these handlers, on success as on
        // failure.
        LoginManager.Instance.unregisterAllResponseCallback();
        state = StartingSceneControllerState.Done;

        // Any name other than GameHall is opened as a fake mode scene.
        if (nextScene == SceneName.GameHall.ToString())
        {
            ChangeSceneHelper.gotoUIGameHall();
        }
        else
        {
            ChangeSceneHelper.gotoFakeMode(nextScene);
        }
    }
}
