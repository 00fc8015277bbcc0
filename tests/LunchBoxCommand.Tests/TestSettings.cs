using System;
using System.IO;
using System.Runtime.CompilerServices;
using ServerStandIn;

/// <summary>
/// The client reads its two settings once (Constants), so they are set before any test runs, as the
/// start sets them: a fresh data folder, and the game server's stand-in on this machine.
/// </summary>
public static class TestSettings
{
	public static GameServer Server;

	[ModuleInitializer]
	internal static void Init()
	{
		string data = Path.Combine(Path.GetTempPath(), "lunchbox-test-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(data);
		Environment.SetEnvironmentVariable("LUNCHBOX_DATA", data);
		Server = new GameServer();
		Server.Start();
		Environment.SetEnvironmentVariable("LUNCHBOX_SERVER", Server.Address);
	}
}
