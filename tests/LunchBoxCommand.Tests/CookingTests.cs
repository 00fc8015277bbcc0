using System;
using UnityEngine;
using Xunit;

/// <summary>
/// Cooking from the start of a recipe to the egg made, through CookingServer against the game server's
/// stand-in, after the start.
/// </summary>
public class CookingTests
{
	private const int COOKWARE_ID = 1;

	/// <summary>Sends a request through the client's own call and runs frames until it answers; the reply.</summary>
	private static string request(Action<BaseServer.OnFinished> send)
	{
		string reply = null;
		send(res => reply = res);
		GameStart.RunUntil(() => reply != null);
		return reply;
	}

	[Fact]
	public void StartTheUserCannotPayChangesNothingAndShowsTheConnectionError()
	{
		GameStart.NewDevice();
		GlobalObject global = GameStart.Start();
		global.cacheSave.AddGpPlayLogTap(DataRecipe.GetRecipeDataById(2).mCondition.mCookingConditionValue);
		Assert.True(BaseServer.IsSuccess(request(cb => CookingServer.RequestBuyRecipe(2, cb))));
		global.cacheSave.AddGpPlayLogTap(50);
		PopupCookingStart popup = Resources.Load<PopupCookingStart>("Panels/CookingPopup").OpenByChildAndGetInstance().GetComponent<PopupCookingStart>();

		// Egg 2 costs more GP than the user and the play log hold.
		request(cb => CookingServer.RequestCookingStart(2, 2, res => { popup.FinishReqServer(res); cb(res); }));

		Assert.NotNull(UnityEngine.Object.FindObjectOfType<PopupConnectionError>());
		// The cookware stayed free and the play log was not counted: a start the user can pay goes on with it.
		Assert.True(BaseServer.IsSuccess(request(cb => CookingServer.RequestCookingStart(1, 1, cb))));
		Assert.Equal(50, g2User.GetUserData().mGp);
	}
}
