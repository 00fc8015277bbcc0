// The start: plays Unity's part for the first scene. Starts the game server's stand-in on 127.0.0.1,
// points the client at it (LUNCHBOX_SERVER) and at a fresh data folder (LUNCHBOX_DATA), creates the
// first scene's root objects and runs frames, printing each GlobalObject state, each server call and
// each scene asked for, until the game is initialised and the title is asked for, or an error shows.
using System;
using System.IO;
using System.Threading;
using ServerStandIn;
using UnityEngine;

public static class Program
{
	private const float FRAME_SEC = 1.0f / 30.0f;
	private const int FRAME_MAX = 30 * 60;

	public static int Main(string[] args)
	{
		using (GameServer server = new GameServer())
		{
			server.Start();
			server.Called += delegate(string path, string result) { Console.WriteLine("[server] " + path + " -> " + result); };
			Environment.SetEnvironmentVariable("LUNCHBOX_SERVER", server.Address);
			if (Environment.GetEnvironmentVariable("LUNCHBOX_DATA") == null)
			{
				string data = Path.Combine(Path.GetTempPath(), "lunchbox-" + Guid.NewGuid().ToString("N"));
				Directory.CreateDirectory(data);
				Environment.SetEnvironmentVariable("LUNCHBOX_DATA", data);
			}
			Console.WriteLine("[start] server " + server.Address + ", data " + Environment.GetEnvironmentVariable("LUNCHBOX_DATA"));

			FirstScene.Create();
			GlobalObject global = GameObject.Find("Global").GetComponent<GlobalObject>();

			GlobalObject.eState state = global.state;
			Console.WriteLine("[global] " + state);
			int scene_count = 0;
			for (int frame = 0; frame < FRAME_MAX; frame++)
			{
				Engine.RunFrame(FRAME_SEC);
				Thread.Sleep((int)(FRAME_SEC * 1000));

				if (global.state != state)
				{
					state = global.state;
					Console.WriteLine("[global] " + state);
				}
				while (scene_count < UnityEngine.SceneManagement.SceneManager.requestedScenes.Count)
				{
					Console.WriteLine("[scene] " + UnityEngine.SceneManagement.SceneManager.requestedScenes[scene_count]);
					scene_count++;
				}

				if (state == GlobalObject.eState.SERVER_ERROR || state == GlobalObject.eState.DATA_CLASH_ERROR)
				{
					Console.WriteLine("[start] error shown: " + state);
					return 1;
				}
				if (global.IsInitialized() && scene_count > 0)
				{
					Console.WriteLine("[start] initialised, user " + g2User.mGuid + ", title asked for");
					return 0;
				}
			}
			Console.WriteLine("[start] stopped after " + FRAME_MAX + " frames");
			return 1;
		}
	}
}
