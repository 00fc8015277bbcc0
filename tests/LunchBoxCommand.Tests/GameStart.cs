using System;
using System.IO;
using System.Linq;
using System.Threading;
using ServerStandIn;
using UnityEngine;

/// <summary>
/// The first scene run by frames, as the start runs it, against the game server's stand-in, for the
/// tests that go on from the start through the client's own classes.
/// </summary>
public static class GameStart
{
	public static GameServer Server { get { return TestSettings.Server; } }

	/// <summary>Loads the first scene anew and runs frames until the condition holds (or a frame cap).</summary>
	public static GlobalObject RunFirstScene(Func<GlobalObject, bool> until)
	{
		Engine.Reset();
		// A new run of the app: none of its pure-ad interstitials asked for yet.
		DataPureAd.AddPureAdReqCount(-DataPureAd.GetPureAdReqCount());
		FirstScene.Create();
		return RunFrames(GameObject.Find("Global").GetComponent<GlobalObject>(), until);
	}

	/// <summary>A started game on this device: the first scene run until the title is asked for.</summary>
	public static GlobalObject Start()
	{
		return RunFirstScene(TitleAsked);
	}

	public static GlobalObject RunFrames(GlobalObject global, Func<GlobalObject, bool> until)
	{
		for (int frame = 0; frame < 3000 && !until(global); frame++)
		{
			Engine.RunFrame(1.0f / 30.0f);
			Thread.Sleep(2);
		}
		return global;
	}

	/// <summary>Runs frames until the condition holds (or a frame cap); whether it holds.</summary>
	public static bool RunUntil(Func<bool> until)
	{
		for (int frame = 0; frame < 3000 && !until(); frame++)
		{
			Engine.RunFrame(1.0f / 30.0f);
			Thread.Sleep(2);
		}
		return until();
	}

	/// <summary>Sends a request through a client's server class and runs frames until it answers; the reply.</summary>
	public static string Request(Action<BaseServer.OnFinished> send)
	{
		string res = null;
		send(r => res = r);
		RunUntil(() => res != null);
		return res;
	}

	/// <summary>A present the server gives after the start (UserPresent.eCONTENT_TYPE), received by the client; the reply.</summary>
	public static string ReceivePresent(int content_type, int content_id, int content_num)
	{
		int id = Server.GivePresent(g2User.mGuid, "届いたもの", content_type, content_id, content_num);
		return Request(done => PresentServer.RequestRecievePresent(id, PresentServer.eREQUEST_TYPE.DEFAULT, done));
	}

	/// <summary>
	/// The root of a scene loaded in place of the one standing, as Unity loads it: the scene before
	/// gone, the new root tagged SceneRoot and named after the scene, for the caller to build on.
	/// </summary>
	public static GameObject LoadScene(string name)
	{
		GameObject before = GameObject.FindGameObjectWithTag("SceneRoot");
		UnityEngine.Object.Destroy(before);
		RunUntil(() => before == null);
		GameObject root = new GameObject(name);
		root.tag = "SceneRoot";
		return root;
	}

	/// <summary>
	/// A scene changed to and loaded (LoadScene), its root holding its manager at manager_path, for
	/// the caller to build on.
	/// </summary>
	public static GameObject Scene(string name, string manager_path, out GameObject manager)
	{
		SceneManager.Search().ChangeScene(name);
		GameObject root = LoadScene(name);
		manager = FirstScene.child(root, manager_path);
		return root;
	}

	public static bool TitleAsked(GlobalObject global)
	{
		return UnityEngine.SceneManagement.SceneManager.requestedScenes.Contains("Title");
	}

	public static int CallCount(string path, int from)
	{
		return Server.Calls.Skip(from).Count(p => p == path);
	}

	/// <summary>A device that has never run the game: its data folder emptied.</summary>
	public static void NewDevice()
	{
		if (Directory.Exists(Constants.BackUpDataPath)) Directory.Delete(Constants.BackUpDataPath, true);
	}
}
