// Test helpers: a fresh game world built by the player's own builders, and the game server stand-in.
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class World
{
	// a new data folder and a fresh engine; the player's start runs until the title (or the update notice)
	public static Player Start(string server = null, bool settle = true)
	{
		string dir = Path.Combine(Path.GetTempPath(), "sg-tests-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dir);
		Environment.SetEnvironmentVariable("GAME_DATA_PATH", dir);
		return Restart(server, settle);
	}

	// the same data folder, as a new start of the game
	public static Player Restart(string server = null, bool settle = true)
	{
		Environment.SetEnvironmentVariable("GAME_SERVER", server);
		Engine.Reset();
		DCFileManager.clearCache();
		Screen.SetResolution(800, 1280, false);
		Scenes.Register();
		Engine.LoadScene("loading");
		Player player = new Player();
		player.FrameSleepMs = 0;
		player.Output = new StringWriter();
		if(settle)
		{
			player.Settle();
		}
		return player;
	}

	// a loopback port that no one listens on
	public static int FreePort()
	{
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		return port;
	}

	public static string Run(Player player, params string[] lines)
	{
		StringWriter output = new StringWriter();
		player.Output = output;
		foreach(string line in lines)
		{
			player.Execute(line);
		}
		return output.ToString();
	}
}

// the game server stand-in (stubs/GameServer) as its own process on a free loopback port
public sealed class GameServer : IDisposable
{
	Process process;
	public string Address;

	public GameServer(string version = "6", string date = null)
	{
		int port = World.FreePort();
		ProcessStartInfo info = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "GameServer.dll") + " " + port);
		info.RedirectStandardOutput = true;
		info.UseShellExecute = false;
		info.Environment["GAME_SERVER_VERSION"] = version;
		if(date != null)
		{
			info.Environment["GAME_SERVER_DATE"] = date;
		}
		process = Process.Start(info);
		process.StandardOutput.ReadLine();
		Address = "127.0.0.1:" + port;
	}

	public void Dispose()
	{
		process.Kill();
		process.WaitForExit();
	}
}
