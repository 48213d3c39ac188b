/*
 * Drives the game's start scene and hall end to end against a local GameServer, and checks what
 * the screens show against the server's own player records. The constructor clears the static
 * Engine and Config state and loads the server settings. Each test then starts a server, either
 * through RunFromTheStartScene or through a Hall. Dispose releases the client, stops any server,
 * logs out and clears the same static state again, so the next test begins from the state the
 * constructor sets up.
 */
using System;
using System.IO;
using System.Reflection;
using Dorvimex.Core.Utilities;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using Facebook.Unity;
using StandInServer;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// xUnit does not run tests of one collection in parallel, which these tests need because they
/// share static engine state, singletons and PlayerPrefs.
/// </summary>
[Collection("Engine")]
public class StartTests : IDisposable
{
    readonly ServerSettings m_settings;
    /// <summary>
    /// Set only by RunFromTheStartScene; tests that use a Hall leave it null, which is why Dispose
    /// checks it before stopping.
    /// </summary>
    GameServer m_server;

    // Config keeps the data server's address from its first read; each run here (and the other tests) reads
    // it from its own folder.
    static void ForgetDataServerAddress()
    {
        typeof(Config).GetField("m_DataServerAddress", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
    }

    public StartTests()
    {
        Engine.Reset();
        ForgetDataServerAddress();
        m_settings = ServerSettings.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "server.settings"));
        // Port 0 leaves the choice of port to the server; callers read m_server.Port after Start
        // to get the port actually used.
        m_settings.Port = 0;
    }

    public void Dispose()
    {
        Hall.ReleaseClient();
        if (m_server != null)
        {
            m_server.Stop();
        }
        FB.LogOut();
        Engine.Reset();
        ForgetDataServerAddress();
    }

    int RunFromTheStartScene()
    {
        m_server = new GameServer(m_settings);
        m_server.Start();
        // The client's exit code is the test's outcome: 0 when it reaches the hall, 1 when the
        // start scene stops at an error.
        return global::Program.Run("127.0.0.1:" + m_server.Port);
    }

    [Fact]
    public void TheStartSceneLogsInAndTheGameHallShowsThePlayersData()
    {
        Assert.Equal(0, RunFromTheStartScene());

        // The server's record of the player who logged in is the reference the hall's panels are
        // compared against.
        PlayerData player = m_server.Operations.Player;
        Assert.Equal("GameHall", SceneManager.GetActiveScene().name);
        Assert.Equal(player.playerDBEntity.nickname, UI_PlayerRoughInfoPanel.Instance.PlayerName.text);
        Assert.Equal(player.playerDBEntity.levelData.level.ToString(), UI_PlayerRoughInfoPanel.Instance.PlayerLevel.text);
        Assert.Equal(player.getGoldValue().ToString(), UI_ResourcesPanel.Instance.MoneyAmount.text);
        Assert.Equal(player.getDiamondValue().ToString(), UI_ResourcesPanel.Instance.DiamondAmount.text);
    }

    [Fact]
    public void AVersionTheServerRejectsStopsTheStartSceneAtTheVersionError()
    {
        // A version one major above the client's core, for example 4.0 against a 3.x core, makes
        // the server refuse the client.
        m_settings.Version = new Version(CoreDefinitions.DorvimexCoreVersionNumber.Major + 1, 0);

        Assert.Equal(1, RunFromTheStartScene());

        Assert.Equal("StartingSceneNew", SceneManager.GetActiveScene().name);
        Assert.Equal(SUI_ErrorType.Version, SUI_Manager_New.Instance.errorType);
        Assert.True(UI_RealConfirmOnlyPopUp.Instance.m_isShow);
    }

    // From the hall back to the start screen (the player settings' return), at its login panel; the start
    // screen reads the tables anew, and its servers are the hall's server, as the start program gives them.
    static void ReturnToTheLoginPanel(Hall hall)
    {
        UI_MainPagePanel.Instance.onClickSystemSetting();
        // Five frames give the settings panel time to open before its return button is pressed.
        hall.Frames(5);
        UI_PlayerSettingPanel.Instance.OnClick_ReturnToLoginPage();
        // Once the patcher starts loading, the tables have been read anew, so the server addresses
        // are rewritten before the login panel uses them.
        hall.Until(() => DorvimexAssetBundlePatcher_New.Instance.patcherState == AssetBundlePatcherState_New.AssetBundleStartLoading);
        foreach (ServerDataExcelEntity server in ServerDataExcelEntity.Instance.GetList)
        {
            server.serverIP = "127.0.0.1:" + hall.Server.Port;
        }
        hall.Until(() => SUI_Manager_New.Instance.state == SUI_Manager_State.LoginPanel);
    }

    static bool InTheHall()
    {
        return UI_MainUIManager.Instance != null && UI_MainUIManager.Instance.uiManagerState == UIManagerState.Done;
    }

    [Fact]
    public void AGuestSignedInThroughTheSocialSignInBindsTheAccountAndItsSignInReachesThePlayer()
    {
        using (var hall = new Hall())
        {
            PlayerPrefs.SetString(SUI_Manager_New.CLIENT_LOGIN_TYPE, SUI_ClientLoginType.QuickLogin_FBNotSeen.ToString());
            ReturnToTheLoginPanel(hall);
            SUI_BindAccountToFBPopup bind = SUI_BindAccountToFBPopup.Instance;
            Assert.True(bind.m_isShow);
            bind.onClick_FBLogin();
            // After the social sign-in, the popup shows the social account's user id as the
            // account to bind.
            Assert.Equal(FacebookManager.Instance.UserId, bind.txtCurrentFBAccount.text);

            bind.onClick_FBBind();
            hall.Until(() => bind.m_isShow == false);
            // The bind succeeded when the confirm popup shows the success text, and the server's
            // member record now has the social login type and that user id.
            Assert.Equal(GameOPResultCode.Success.getDisplayString(), UI_RealConfirmOnlyPopUp.Instance.txtContent.text);
            Assert.Equal(SUI_ClientLoginType.FBLogin, SUI_Manager_New.Instance.clientLoginType);
            MemberDBEntity member = hall.ServerPlayer.memberDBEntity;
            Assert.Equal(LoginType.Facebook.ToString(), member.fromType);
            Assert.Equal(FacebookManager.Instance.UserId, member.account);

            UI_RealConfirmOnlyPopUp.Instance.Confirm_OnClick();
            // Signed out (change account) and in again through the social start, a new sign-in of the same account.
            AccessToken bound = AccessToken.CurrentAccessToken;
            SUI_MainLoginPanel.Instance.onClick_ChangeAccount();
            SUI_MainLoginPanel.Instance.NewPlayerUI_OnFbStart();
            SUI_LoginMethodPopup.Instance.onClick_FBStart();
            SUI_LoginMethodPopup.Instance.onClick_FBStart();
            // A different token object shows that the sign-in really happened again rather than
            // reusing the bound token.
            Assert.NotSame(bound, AccessToken.CurrentAccessToken);
            Assert.Equal(SUI_ClientLoginType.FBLogin, SUI_Manager_New.Instance.clientLoginType);
            SUI_MainLoginPanel.Instance.onClick_StartGame();
            hall.Until(InTheHall);
            Assert.Equal(member.account, hall.ClientPlayer.memberDBEntity.account);
            Assert.Equal(hall.ServerPlayer.playerDBEntity.nickname, UI_PlayerRoughInfoPanel.Instance.PlayerName.text);
        }
    }

    [Fact]
    public void AWrongTransferCodeIsRefusedWithItsAlertAndThePlayersCodeLogsIn()
    {
        using (var hall = new Hall())
        {
            UI_MainPagePanel.Instance.onClickSystemSetting();
            hall.Frames(5);
            UI_PlayerSettingPanel.Instance.OnClick_SystemSetting();
            UI_SystemSettingPanel.Instance.onClick_LegacyCode();
            // The legacy code appears after a delay, so the test waits until it equals the
            // server's code before leaving.
            hall.Until(() => UI_SystemSettingPanel.Instance.txtLegacyCode.text == hall.ServerPlayer.playerDBEntity.legacyCode);
            ReturnToTheLoginPanel(hall);
            SUI_MainLoginPanel.Instance.onClick_LegacyLogin();
            SUI_LegacyLoginPopup popup = SUI_LegacyLoginPopup.Instance;
            popup.inputLegacyCode.text = "WRONG-999";
            popup.onClick_LegacyLogin();
            // A code the server does not know keeps the client in the start scene and shows the
            // "legacy code does not exist" alert.
            hall.Until(() => UI_RealConfirmOnlyPopUp.Instance.txtContent.text == GameOPResultCode.Login_LegacyNotExist.getDisplayString());
            Assert.Equal("StartingSceneNew", SceneManager.GetActiveScene().name);

            UI_RealConfirmOnlyPopUp.Instance.Confirm_OnClick();
            popup.inputLegacyCode.text = hall.ServerPlayer.playerDBEntity.legacyCode;
            popup.onClick_LegacyLogin();
            hall.Until(InTheHall);
            // Logging in by the player's code must not leave a machineCode key behind in
            // PlayerPrefs.
            Assert.False(PlayerPrefs.HasKey("machineCode"));
            Assert.Equal(hall.ServerPlayer.playerDBEntity.nickname, UI_PlayerRoughInfoPanel.Instance.PlayerName.text);
        }
    }
}
