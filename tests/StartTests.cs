using System;
using System.IO;
using System.Reflection;
using Dorvimex.Core.Utilities;
using Dorvimex.Game.Entity;
using StandInServer;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[Collection("Engine")]
public class StartTests : IDisposable
{
    readonly ServerSettings m_settings;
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
        m_settings.Port = 0;
    }

    public void Dispose()
    {
        Hall.ReleaseClient();
        m_server.Stop();
        Engine.Reset();
        ForgetDataServerAddress();
    }

    int RunFromTheStartScene()
    {
        m_server = new GameServer(m_settings);
        m_server.Start();
        return global::Program.Run("127.0.0.1:" + m_server.Port);
    }

    [Fact]
    public void TheStartSceneLogsInAndTheGameHallShowsThePlayersData()
    {
        Assert.Equal(0, RunFromTheStartScene());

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
        m_settings.Version = new Version(CoreDefinitions.DorvimexCoreVersionNumber.Major + 1, 0);

        Assert.Equal(1, RunFromTheStartScene());

        Assert.Equal("StartingSceneNew", SceneManager.GetActiveScene().name);
        Assert.Equal(SUI_ErrorType.Version, SUI_Manager_New.Instance.errorType);
        Assert.True(UI_RealConfirmOnlyPopUp.Instance.m_isShow);
    }
}
