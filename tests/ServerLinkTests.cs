/*
 * Starts a game server for each test and swaps one request and its typed response with it through
 * the client and its callback wrapper. The constructor loads the server settings file beside the
 * test assembly and starts the server on port 0. Exchange builds a client aimed at the port the
 * started server reports, registers a callback for the response type and sends the request. It
 * then runs engine frames until the callback fires. Dispose releases any client an exchange left
 * in the shared instance before stopping the server.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using Dorvimex.Core.Photon.Operations;
using Dorvimex.Core.Utilities;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;
using Dorvimex.PhotonClient;
using StandInServer;
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class ServerLinkTests : IDisposable
{
    readonly GameServer m_server;

    public ServerLinkTests()
    {
        Engine.Reset();
        ServerSettings settings = ServerSettings.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "server.settings"));
        // With port 0 no fixed port is asked for; Exchange reads the port back from m_server.Port
        // once the server has started.
        settings.Port = 0;
        m_server = new GameServer(settings);
        m_server.Start();
    }

    public void Dispose()
    {
        // A test that never called Exchange leaves no client to release, so the release is
        // skipped.
        if (DorvimexPhotonClient.Instance != null)
        {
            DorvimexPhotonClient.Instance.Release();
            DorvimexPhotonClient.Instance = null;
        }
        m_server.Stop();
    }

    // A fresh client on the server's port sends the request; frames run until the callback has the answer.
    T Exchange<T>(RequestBase request) where T : ResponseBase
    {
        DorvimexPhotonClient.Instance = null;
        DorvimexPhotonClient client = DorvimexPhotonClient.GetPhotonClient(DorvimexDeviceType.Android);
        client.ServerAddress = "127.0.0.1:" + m_server.Port;
        client.Initialize();
        T received = null;
        // The callback is registered before the request goes out, so an answer that arrives on the
        // first frame is still caught; a false return fails the test here.
        Assert.True(DorvimexPhotonClientWrapper.Instance.registerCallback<T>(r => received = r));
        DorvimexPhotonClientWrapper.Instance.SendRequest(request);
        // At most 1000 frames with a 5 ms sleep each, so roughly five seconds plus frame time; if
        // nothing arrived, the NotNull assertion below fails rather than the loop hanging.
        for (int i = 0; i < 1000 && received == null; i++)
        {
            Engine.RunFrame();
            Thread.Sleep(5);
        }
        Assert.NotNull(received);
        return received;
    }

    [Fact]
    public void ARequestSentThroughTheClientIsAnsweredByTheServerWithItsTypedResponse()
    {
        GetServerStatusResponse response = Exchange<GetServerStatusResponse>(new GetServerStatusRequest(0));
        Assert.Equal(GameOPResultCode.Success, response.result);
        // serverStatus is read at key 1, and the server must report that entry as Normal.
        Assert.Equal(ServerStatus.Normal, response.serverStatus[1]);
    }

    [Fact]
    public void AResponseSplitIntoManyPartsIsJoinedBeforeItReachesTheCallback()
    {
        // With 64-length parts, the full player data crosses the link in many pieces. The nickname
        // and the quantity of item 1 only match the server's data if the client joined every part
        // in order.
        m_server.PartLength = 64;
        GetAllDataResponse response = Exchange<GetAllDataResponse>(new GetAllDataRequest(new HashSet<PlayerDataType>()));
        Assert.Equal("Aster", response.playerData.playerDBEntity.nickname);
        Assert.Equal(25000, response.playerData.itemDictionary[1].quantity);
    }
}
