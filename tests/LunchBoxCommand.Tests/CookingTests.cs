/*
 * Runs the cooking flow end to end: each test starts a new user through GameStart, drives
 * CookingServer, TutorialServer and AchieveServer requests through GameStart.Request, and asserts
 * that each one succeeded. It then reads the results back from UserCookware, g2User and UserEgg.
 * Most tests build on startWithGoldEggs, and cook runs a whole cycle on cookware 1. The requests
 * must come in order: start, shortening, finish, then state update. Each step checks the state
 * left by the step before it.
 */
using System;
using UnityEngine;
using Xunit;

/// <summary>
/// Cooking from the start of a recipe to the egg made, through CookingServer against the game server's
/// stand-in, after the start.
/// </summary>
public class CookingTests
{
	/// <summary>
	/// Every request in these tests addresses this one cookware, and cookware() reads it back by
	/// the same id.
	/// </summary>
	private const int COOKWARE_ID = 1;

	/// <summary>A started new user with the tutorial's gift of gold eggs.</summary>
	private static GlobalObject startWithGoldEggs()
	{
		// NewDevice runs before Start in every test, so each test begins as a new user despite the
		// static state the tests share.
		GameStart.NewDevice();
		GlobalObject global = GameStart.Start();
		// The gift is asserted here, so a test that later spends gold eggs fails at this step
		// rather than at a payment.
		Assert.True(BaseServer.IsSuccess(GameStart.Request(cb => TutorialServer.RequestPresentGoldEgg(cb))));
		return global;
	}

	/// <summary>
	/// The record is looked up anew on each call, so an assert made after a request sees the
	/// cookware as that request left it.
	/// </summary>
	private static UserCookware.Data cookware()
	{
		return UserCookware.GetUserCookWareDataById(COOKWARE_ID);
	}

	/// <summary>A cooking from its start to the cookware free again, its time cut with a gold egg.</summary>
	private static void cook(int recipe_id, int egg_id, DataRecipeEgg.eROULLETE_TYPE roulette_type)
	{
		// Each step is asserted in turn, because a failed step would leave the cookware in a state
		// the next request does not expect. Shortening is asked with 1, the state update with 0,
		// and the finish gets an empty JSON array.
		Assert.True(BaseServer.IsSuccess(GameStart.Request(cb => CookingServer.RequestCookingStart(recipe_id, egg_id, cb))));
		Assert.True(BaseServer.IsSuccess(GameStart.Request(cb => CookingServer.RequestCookingShortening(COOKWARE_ID, 1, cb))));
		Assert.True(BaseServer.IsSuccess(GameStart.Request(cb => CookingServer.RequestCookingFinish(COOKWARE_ID, (int)roulette_type, "[]", cb))));
		Assert.True(BaseServer.IsSuccess(GameStart.Request(cb => CookingServer.RequestCookingStateUpdate(COOKWARE_ID, 0, cb))));
	}

	[Fact]
	public void CookingFromStartToTheEggOnTheTable()
	{
		GlobalObject global = startWithGoldEggs();
		int gold_egg = g2User.GetUserData().mGoldEgg;
		int level = g2User.GetUserData().mLevel;

		Assert.True(BaseServer.IsSuccess(GameStart.Request(cb => CookingServer.RequestCookingStart(1, 1, cb))));
		Assert.Equal((int)UserCookware.eCOOKWARE_STATE.COOKING, cookware().mStatus);
		Assert.Equal(1, cookware().mEggId);
		// The finish time is kept so the shortening below can be checked as a difference.
		int finish_time = cookware().mFinishTime;

		Assert.True(BaseServer.IsSuccess(GameStart.Request(cb => CookingServer.RequestCookingShortening(COOKWARE_ID, 1, cb))));
		// The shortening moves the finish time back by exactly mCutTimeSec and costs one gold egg.
		// For example, a finish of 1000 with a cut of 300 becomes 700.
		Assert.Equal(finish_time - GameCtrl.GetData().mCutTimeSec, cookware().mFinishTime);
		Assert.Equal(gold_egg - 1, g2User.GetUserData().mGoldEgg);

		Assert.True(BaseServer.IsSuccess(GameStart.Request(cb => CookingServer.RequestCookingFinish(COOKWARE_ID, (int)DataRecipeEgg.eROULLETE_TYPE.SUCCESS, "[]", cb))));
		Assert.Equal(1, UserEgg.GetMadeCount(1));
		// Equality with mGetGp alone holds only if the new user had no GP before this finish.
		Assert.Equal(DataRecipeEgg.GetRecipeEggDataById(1).mGetGp, g2User.GetUserData().mGp);
		Assert.Equal((int)UserCookware.eCOOKWARE_STATE.COOKING_FINISH, cookware().mStatus);
		Assert.Equal(1, cookware().mCookData.mCreateEggId);
		// The first of an egg raises the level by one.
		Assert.Equal(level + 1, g2User.GetUserData().mLevel);

		// A state update with 1 puts the made egg on the table and frees the cookware (COOK_WAIT).
		Assert.True(BaseServer.IsSuccess(GameStart.Request(cb => CookingServer.RequestCookingStateUpdate(COOKWARE_ID, 1, cb))));
		Assert.Equal(1, g2User.GetUserData().mTableEggId);
		Assert.Equal((int)UserCookware.eCOOKWARE_STATE.COOK_WAIT, cookware().mStatus);

		// The same egg again does not; three eggs more made for the first time bring the level that
		// opens the daily challenges: the play log's GP then clears the daily one.
		cook(1, 1, DataRecipeEgg.eROULLETE_TYPE.SUCCESS);
		Assert.Equal(2, UserEgg.GetMadeCount(1));
		Assert.Equal(level + 1, g2User.GetUserData().mLevel);
		// The play log gets recipe 2's cooking condition plus egg 2's needed GP, so the purchase
		// succeeds and the later cook(2, 2) can still pay to start.
		global.cacheSave.AddGpPlayLogTap(DataRecipe.GetRecipeDataById(2).mCondition.mCookingConditionValue + DataRecipeEgg.GetRecipeEggDataById(2).mNeedGp);
		Assert.True(BaseServer.IsSuccess(GameStart.Request(cb => CookingServer.RequestBuyRecipe(2, cb))));
		cook(1, 6, DataRecipeEgg.eROULLETE_TYPE.SUCCESS);
		cook(1, 1, DataRecipeEgg.eROULLETE_TYPE.FAILURE);
		cook(2, 2, DataRecipeEgg.eROULLETE_TYPE.SUCCESS);
		// After these cooks the user's level equals the level that opens the daily achievements.
		Assert.Equal(GameCtrl.GetData().mDailyAchieveOpenLevel, g2User.GetUserData().mLevel);
		// This play log GP meets achievement 4003's condition. The client check must report a
		// clear before the request sends it to the server.
		global.cacheSave.AddGpPlayLogTap(DataAchieve.GetAchieveDataById(4003).mConditionValue);
		Assert.True(UserAchieve.CheckClientClearAchieve(global.cacheSave));
		Assert.True(BaseServer.IsSuccess(GameStart.Request(cb => AchieveServer.RequestClientAchieveClear(cb))));
		Assert.True(UserAchieve.IsAchieveClear(4003));
	}

	[Fact]
	public void FailedRouletteRetriedForGoldEggsThenDoubleupTaken()
	{
		GlobalObject global = startWithGoldEggs();
		// These 200 GP cover the recipe purchase and egg 2's start. The assert after the start
		// shows that none of it is left.
		global.cacheSave.AddGpPlayLogTap(200);
		Assert.True(BaseServer.IsSuccess(GameStart.Request(cb => CookingServer.RequestBuyRecipe(2, cb))));
		Assert.True(UserRecipe.IsBuyRecipe(2));
		Assert.True(BaseServer.IsSuccess(GameStart.Request(cb => CookingServer.RequestCookingStart(2, 2, cb))));
		Assert.Equal(0, g2User.GetUserData().mGp);
		Assert.True(BaseServer.IsSuccess(GameStart.Request(cb => CookingServer.RequestCookingShortening(COOKWARE_ID, 1, cb))));
		// Gold eggs are read after the shortening, so the sums below count only the retry and the
		// doubleup.
		int gold_egg = g2User.GetUserData().mGoldEgg;
		DataRecipe.Data recipe = DataRecipe.GetRecipeDataById(2);

		// The roulette failed with a retry left: the items go, then the retry is paid.
		Assert.True(BaseServer.IsSuccess(GameStart.Request(cb => CookingServer.RequestCookingUseItem(COOKWARE_ID, "[]", false, cb))));
		Assert.True(BaseServer.IsSuccess(GameStart.Request(cb => CookingServer.RequestPayRouletteRetry(COOKWARE_ID, cb))));
		Assert.Equal(gold_egg - recipe.mFailureRetryPrice, g2User.GetUserData().mGoldEgg);
		// A paid retry puts the cookware back into COOKING, so a second finish is accepted.
		Assert.Equal((int)UserCookware.eCOOKWARE_STATE.COOKING, cookware().mStatus);

		Assert.True(BaseServer.IsSuccess(GameStart.Request(cb => CookingServer.RequestCookingFinish(COOKWARE_ID, (int)DataRecipeEgg.eROULLETE_TYPE.SUCCESS, "[]", cb))));
		int gp = DataRecipeEgg.GetRecipeEggDataById(2).mGetGp;
		Assert.Equal(gp, g2User.GetUserData().mGp);

		// The doubleup costs mDoubleupPrice on top of the retry and moves the cookware to
		// ROULETTE_DOUBLE_UP.
		Assert.True(BaseServer.IsSuccess(GameStart.Request(cb => CookingServer.RequestLotterDoubleUp(COOKWARE_ID, cb))));
		Assert.Equal(gold_egg - recipe.mFailureRetryPrice - recipe.mDoubleupPrice, g2User.GetUserData().mGoldEgg);
		Assert.Equal((int)UserCookware.eCOOKWARE_STATE.ROULETTE_DOUBLE_UP, cookware().mStatus);
		// The first panel of the cookware's doubleup set is the one chosen.
		DataDoubleup.Data panel = DataDoubleup.GetDoubleupDatasByDoubleupId(cookware().mDoubleupId)[0];

		Assert.True(BaseServer.IsSuccess(GameStart.Request(cb => CookingServer.RequestDaubleUpResult(COOKWARE_ID, panel.mId, cb))));
		Assert.Equal(panel.mId, cookware().mDoubleupPanelId);
		// The GP becomes the percentage mGPRate of gp, rounded up. For example, gp 15 at rate 150
		// gives 22.5, which rounds to 23.
		Assert.Equal((int)Math.Ceiling(gp * panel.mGPRate / 100.0), g2User.GetUserData().mGp);
		Assert.Equal((int)UserCookware.eCOOKWARE_STATE.COOKING_RESULT, cookware().mStatus);
	}

	[Fact]
	public void AfterTheTutorialASuccessWithoutDoubleupPriceGivesTheDoubleupFree()
	{
		startWithGoldEggs();
		// With the tutorial finished, a success goes to ROULETTE_DOUBLE_UP_FREE rather than the
		// paid doubleup.
		Assert.True(BaseServer.IsSuccess(GameStart.Request(cb => TutorialServer.RequestTutorialFinish(cb))));
		Assert.True(BaseServer.IsSuccess(GameStart.Request(cb => CookingServer.RequestCookingStart(1, 1, cb))));
		Assert.True(BaseServer.IsSuccess(GameStart.Request(cb => CookingServer.RequestCookingShortening(COOKWARE_ID, 1, cb))));
		int gold_egg = g2User.GetUserData().mGoldEgg;

		Assert.True(BaseServer.IsSuccess(GameStart.Request(cb => CookingServer.RequestCookingFinish(COOKWARE_ID, (int)DataRecipeEgg.eROULLETE_TYPE.SUCCESS, "[]", cb))));
		Assert.Equal((int)UserCookware.eCOOKWARE_STATE.ROULETTE_DOUBLE_UP_FREE, cookware().mStatus);
		DataDoubleup.Data panel = DataDoubleup.GetDoubleupDatasByDoubleupId(cookware().mDoubleupId)[0];

		Assert.True(BaseServer.IsSuccess(GameStart.Request(cb => CookingServer.RequestDaubleUpResult(COOKWARE_ID, panel.mId, cb))));
		Assert.Equal((int)Math.Ceiling(DataRecipeEgg.GetRecipeEggDataById(1).mGetGp * panel.mGPRate / 100.0), g2User.GetUserData().mGp);
		// The free doubleup leaves the gold eggs as they were after the shortening.
		Assert.Equal(gold_egg, g2User.GetUserData().mGoldEgg);
	}

	[Fact]
	public void StartTheUserCannotPayChangesNothingAndShowsTheConnectionError()
	{
		GameStart.NewDevice();
		GlobalObject global = GameStart.Start();
		// This adds only recipe 2's condition to the play log, so the purchase below succeeds.
		global.cacheSave.AddGpPlayLogTap(DataRecipe.GetRecipeDataById(2).mCondition.mCookingConditionValue);
		Assert.True(BaseServer.IsSuccess(GameStart.Request(cb => CookingServer.RequestBuyRecipe(2, cb))));
		global.cacheSave.AddGpPlayLogTap(50);
		PopupCookingStart popup = Resources.Load<PopupCookingStart>("Panels/CookingPopup").OpenByChildAndGetInstance().GetComponent<PopupCookingStart>();

		// Egg 2 costs more GP than the user and the play log hold.
		GameStart.Request(cb => CookingServer.RequestCookingStart(2, 2, res => { popup.FinishReqServer(res); cb(res); }));

		// The popup's FinishReqServer received the failed result, so a connection error popup is
		// now in the scene.
		Assert.NotNull(UnityEngine.Object.FindObjectOfType<PopupConnectionError>());
		// The cookware stayed free and the play log was not counted: a start the user can pay goes on with it.
		Assert.True(BaseServer.IsSuccess(GameStart.Request(cb => CookingServer.RequestCookingStart(1, 1, cb))));
		Assert.Equal(50, g2User.GetUserData().mGp);
	}

	[Fact]
	public void AGradeUpBoughtOnTheCookingScreenShowsTheNextGradesPotAndItsAnnounce()
	{
		GlobalObject global = startWithGoldEggs();
		// The tutorial flags with these ids are marked as done (value 1) before the home is built.
		foreach (int flag in new[] { 0, 1, 2, 3, 7 }) global.cacheSave.SetFlagValue(StaticDataLoader.GetTutorialFlagNameById(flag), 1);
		int item_id = CookwareWrapper.GetItemIdByCookwareInfo(COOKWARE_ID, 2);
		// The shop price of cookware 1's grade 2 item goes into the play log, so the purchase can
		// be paid.
		global.cacheSave.AddGpPlayLogTap((int)DataShop.GetShopDataByItemId(item_id).mPrice);
		GameObject root = TutorialTests.home();
		Transform cookwares = root.transform.Find(TutorialTests.KITCHEN + "/CookWare");
		// The test waits for both the grade 1 pot and the IDLE_RIGHT state before moving, so
		// MoveLeft starts from a settled home.
		Assert.True(GameStart.RunUntil(() => cookwares.Find("ItemPotG01(Clone)") != null && HomeStateManagement.GetHomeStateManagement().GetCurrentState() == eHOME_STATE.IDLE_RIGHT));

		// The kitchen side's pot opens the cooking screen, whose grade-up button offers the next grade.
		root.GetComponentInChildren<HomeMoveController>().MoveLeft();
		Assert.True(GameStart.RunUntil(() => HomeStateManagement.GetHomeStateManagement().GetCurrentState() == eHOME_STATE.IDLE_LEFT));
		cookwares.Find("ItemPotG01(Clone)/TransformObject/Button").SendMessage("OnClick");
		HomeStateCooking cooking = root.GetComponentInChildren<HomeStateCooking>();
		// The tap waits for the cooking scene's effect animation to finish.
		Assert.True(GameStart.RunUntil(() => HomeStateManagement.GetHomeStateManagement().GetCurrentState() == eHOME_STATE.COOKING_SCENE && cooking.IsFinishEffectAnimation));
		cooking.SendMessage("OnTapGradeUp");
		PopupBuyItem buy = null;
		// buy is assigned inside the condition, so it holds the popup once RunUntil returns true.
		Assert.True(GameStart.RunUntil(() => (buy = UnityEngine.Object.FindObjectOfType<PopupBuyItem>()) != null));
		buy.OnClickBuyButton();

		// Bought: the pot of grade 2 stands on the home, and the announce of what it opens shows.
		Assert.True(GameStart.RunUntil(() => cookwares.Find("ItemPotG02(Clone)") != null));
		Assert.Equal(2, cookware().mGrade);
		Assert.True(GameStart.RunUntil(() => UnityEngine.Object.FindObjectOfType<PopupAnnounce>() != null));

		// The rot avoidance bought on the cooking screen moves the cooking on, and a tap while it closes buys nothing more.
		Assert.True(BaseServer.IsSuccess(GameStart.Request(cb => CookingServer.RequestCookingStart(1, 1, cb))));
		CookWareKitchenData active = new CookWareKitchenData();
		active.Init(cookware());
		PopupRotAvoidance rot = Resources.Load<PopupController>("Panels/PopupRotAvoidance").OpenByChildAndGetInstance().GetComponent<PopupRotAvoidance>();
		rot.Init(cooking, active);
		int gold_egg = g2User.GetUserData().mGoldEgg;
		// The count of calls made so far; CallCount counts only the calls to a path from this
		// index on.
		int from = GameStart.Server.Calls.Count;
		rot.OnClickUse();
		// The first use is done once the gold eggs drop. The second tap comes while the popup
		// closes.
		Assert.True(GameStart.RunUntil(() => g2User.GetUserData().mGoldEgg < gold_egg));
		rot.OnClickUse();
		Engine.RunFrame(1f / 30f);
		// One frame after the second tap, only one rot avoidance request has gone out, and only
		// one gold egg was spent.
		Assert.Equal(1, GameStart.CallCount("cooking/rot_avoidance", from));
		Assert.Equal(gold_egg - 1, g2User.GetUserData().mGoldEgg);
	}
}
