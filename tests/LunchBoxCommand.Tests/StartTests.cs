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

	[Fact]
	public void FirstStartCreatesUserAndAsksForTitleAndNextStartLoadsThatUser()
	{
		// TestSettings puts this address into the environment before Constants reads it.
		Assert.Equal(sServer.Address, Constants.SERVER_NAME);
		GameStart.NewDevice();

		int from = sServer.Calls.Count;
		GlobalObject global = GameStart.RunFirstScene(GameStart.TitleAsked);

		Assert.True(global.IsInitialized());
		Assert.Contains("Title", UnityEngine.SceneManagement.SceneManager.requestedScenes);
		// A new device has no guid file, so the start creates a user instead of loading one.
		Assert.Equal(1, GameStart.CallCount("user/initialize", from));
		Assert.Equal(0, GameStart.CallCount("user/get_user_datas", from));
		Assert.Equal(1, GameStart.CallCount("user/get_game_data", from));
		string uid = g2User.mGuid;
		Assert.True(sServer.HasUser(uid));
		Assert.True(g2User.IsGuidFile());
		Assert.Equal(uid, g2User.ReadGuidFile());
		Assert.NotNull(DataEgg.GetEggDataById(1));

		from = sServer.Calls.Count;
		// Same device, so the guid file written above is read and that user is loaded.
		global = GameStart.RunFirstScene(GameStart.TitleAsked);

		Assert.True(global.IsInitialized());
		Assert.Equal(0, GameStart.CallCount("user/initialize", from));
		Assert.Equal(1, GameStart.CallCount("user/get_user_datas", from));
		Assert.Equal(uid, g2User.mGuid);
	}

	[Fact]
	public void FailedGameDataShowsConnectionErrorAndRetryGoesOnOnceServerAnswers()
	{
		GameStart.NewDevice();
		int from = sServer.Calls.Count;
		sServer.SetFailed("user/get_game_data", true);
		try
		{
			// The run stops on the error or on success, so it always ends, and the assert below
			// shows which one happened.
			GlobalObject global = GameStart.RunFirstScene(g => g.state == GlobalObject.eState.SERVER_ERROR || g.IsInitialized());

			Assert.Equal(GlobalObject.eState.SERVER_ERROR, global.state);
			Assert.False(global.IsInitialized());
			PopupConnectionError popup = UnityEngine.Object.FindObjectOfType<PopupConnectionError>();
			Assert.NotNull(popup);

			sServer.SetFailed("user/get_game_data", false);
			popup.SendMessage("onTapRetry");
			GameStart.RunFrames(global, GameStart.TitleAsked);

			Assert.True(global.IsInitialized());
			// Two calls: the failed one and the retry.
			Assert.Equal(2, GameStart.CallCount("user/get_game_data", from));
		}
		finally
		{
			sServer.SetFailed("user/get_game_data", false);
		}
	}

	[Fact]
	public void PermissionGrantedOnTheSettingsScreenLetsTheStartGoOnWhenTheAppComesBack()
	{
		GameStart.NewDevice();
		AndroidPermission.granted = false;
		try
		{
			GlobalObject global = GameStart.RunFirstScene(g => UnityEngine.Object.FindObjectOfType<PopupPermission>() != null);
			PopupPermission popup = UnityEngine.Object.FindObjectOfType<PopupPermission>();
			Assert.NotNull(popup);

			// The settings screen opened, the permissions granted there, and the app back.
			popup.SendMessage("onTapSetting");
			AndroidPermission.granted = true;
			// Pausing and then resuming stands in for leaving for the settings screen and coming
			// back.
			Engine.Pause(true);
			Engine.Pause(false);
			GameStart.RunFrames(global, GameStart.TitleAsked);

			Assert.True(global.IsInitialized());
			Assert.True(GameStart.RunUntil(() => popup == null));
		}
		finally
		{
			AndroidPermission.granted = true;
		}
	}
}
