using System;
using System.IO;
using System.Reflection;
using System.Threading;
using Dorvimex.Core.Utilities;
using Dorvimex.PhotonClient;
using Dorvimex.Game.Entity;
using StandInServer;
using UnityEngine;
using Xunit;

/// <summary>
/// The program's own start to the game hall, against the game server stand-in run in-process; the job
/// tests play the screens' handlers from there and read both copies of the player.
/// </summary>
public sealed class Hall : IDisposable
{
	public readonly GameServer Server;

	public Hall()
	{
		Engine.Reset();
		ForgetDataServerAddress();
		ServerSettings settings = ServerSettings.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "server.settings"));
		settings.Port = 0;
		Server = new GameServer(settings);
		Server.Start();
		int code = global::Program.Run("127.0.0.1:" + Server.Port);
		if (code != 0)
		{
			// No using block disposes a hall that didn't start.
			Dispose();
		}
		Assert.Equal(0, code);
	}

	/// <summary>The server's copy of the player.</summary>
	public PlayerData ServerPlayer { get { return Server.Operations.Player; } }

	/// <summary>The client's copy of the player.</summary>
	public PlayerData ClientPlayer { get { return DataManager.Instance.GetPlayerData; } }

	/// <summary>Runs frames, the server's answers coming in between them.</summary>
	public void Frames(int count)
	{
		for (int i = 0; i < count; i++)
		{
			Engine.RunFrame();
			Thread.Sleep(2);
		}
	}

	/// <summary>Runs frames until done holds (fails past the limit).</summary>
	public void Until(Func<bool> done, int limit = 3000)
	{
		for (int i = 0; i < limit && done() == false; i++)
		{
			Frames(1);
		}
		Assert.True(done());
	}

	// Config keeps the data server's address from its first read; each run reads it from its own folder.
	public static void ForgetDataServerAddress()
	{
		typeof(Config).GetField("m_DataServerAddress", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
	}

	// The client's worker thread would reconnect, once this server is gone, and take the next test's client.
	public static void ReleaseClient()
	{
		if (DorvimexPhotonClient.Instance != null)
		{
			DorvimexPhotonClient.Instance.Release();
			DorvimexPhotonClient.Instance = null;
		}
	}

	public void Dispose()
	{
		ReleaseClient();
		Server.Stop();
		Engine.Reset();
		ForgetDataServerAddress();
	}
}
