using System;
using System.IO;
using System.Linq;
using System.Threading;
using ServerStandIn;
using UnityEngine;
using Xunit;

/// <summary>
/// The first scene run by frames, as the start runs it, against the game server's stand-in.
/// </summary>
public class StartTests
{
	private static readonly GameServer sServer = TestSettings.Server;

	/// <summary>Loads the first scene anew and runs frames until the condition holds (or a frame cap).</summary>
	private static GlobalObject runFirstScene(Func<GlobalObject, bool> until)
	{
		Engine.Reset();
		FirstScene.Create();
		return runFrames(GameObject.Find("Global").GetComponent<GlobalObject>(), until);
	}

	private static GlobalObject runFrames(GlobalObject global, Func<GlobalObject, bool> until)
	{
		for (int frame = 0; frame < 3000 && !until(global); frame++)
		{
			Engine.RunFrame(1.0f / 30.0f);
			Thread.Sleep(2);
		}
		return global;
	}

	private static bool titleAsked(GlobalObject global)
	{
		return UnityEngine.SceneManagement.SceneManager.requestedScenes.Contains("Title");
	}

	private static int callCount(string path, int from)
	{
		return sServer.Calls.Skip(from).Count(p => p == path);
	}

	private static void newDevice()
	{
		if (Directory.Exists(Constants.BackUpDataPath)) Directory.Delete(Constants.BackUpDataPath, true);
	}

	[Fact]
	public void FirstStartCreatesUserAndAsksForTitleAndNextStartLoadsThatUser()
	{
		Assert.Equal(sServer.Address, Constants.SERVER_NAME);
		newDevice();

		int from = sServer.Calls.Count;
		GlobalObject global = runFirstScene(titleAsked);

		Assert.True(global.IsInitialized());
		Assert.Contains("Title", UnityEngine.SceneManagement.SceneManager.requestedScenes);
		Assert.Equal(1, callCount("user/initialize", from));
		Assert.Equal(0, callCount("user/get_user_datas", from));
		Assert.Equal(1, callCount("user/get_game_data", from));
		string uid = g2User.mGuid;
		Assert.True(sServer.HasUser(uid));
		Assert.True(g2User.IsGuidFile());
		Assert.Equal(uid, g2User.ReadGuidFile());
		Assert.NotNull(DataEgg.GetEggDataById(1));

		from = sServer.Calls.Count;
		global = runFirstScene(titleAsked);

		Assert.True(global.IsInitialized());
		Assert.Equal(0, callCount("user/initialize", from));
		Assert.Equal(1, callCount("user/get_user_datas", from));
		Assert.Equal(uid, g2User.mGuid);
	}

	[Fact]
	public void FailedGameDataShowsConnectionErrorAndRetryGoesOnOnceServerAnswers()
	{
		newDevice();
		int from = sServer.Calls.Count;
		sServer.SetFailed("user/get_game_data", true);
		try
		{
			GlobalObject global = runFirstScene(g => g.state == GlobalObject.eState.SERVER_ERROR || g.IsInitialized());

			Assert.Equal(GlobalObject.eState.SERVER_ERROR, global.state);
			Assert.False(global.IsInitialized());
			PopupConnectionError popup = UnityEngine.Object.FindObjectOfType<PopupConnectionError>();
			Assert.NotNull(popup);

			sServer.SetFailed("user/get_game_data", false);
			popup.SendMessage("onTapRetry");
			runFrames(global, titleAsked);

			Assert.True(global.IsInitialized());
			Assert.Equal(2, callCount("user/get_game_data", from));
		}
		finally
		{
			sServer.SetFailed("user/get_game_data", false);
		}
	}
}
