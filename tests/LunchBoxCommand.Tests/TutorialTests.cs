using UnityEngine;
using Xunit;
using static FirstScene;
using System.Linq;
using EngineScenes = UnityEngine.SceneManagement.SceneManager;

/// <summary>
/// The tutorial on the home scene, opened as HomeStateInitialize opens it: its steps from s_tutorial,
/// the flag it saves and what its server calls leave in the kept user.
/// </summary>
public class TutorialTests
{
	internal const string KITCHEN = "Kitchen/Camera(00)Main/2DOpacity/Panel(10)Main/ScreenAnimation/RootObjectHome/TransformObject/RootObjectKitchen/TransformObjectKitchen";
	private const string COOKING_UI = "Kitchen/Camera(00)Main/2DOpacity/Panel(15)CookingUI";
	private const string TABLE = "Kitchen/Camera(00)Main/2DOpacity/Panel(10)Main/ScreenAnimation/RootObjectHome/TransformObject/RootObjectTable/TransformObjectTable";

	/// <summary>
	/// The home scene in place of the scene loaded before, as Unity loads it: its root (tagged
	/// SceneRoot, SceneHome), the home states with the fields the scene sets, the move controller, the
	/// egg table (tagged Gudetama) and the objects the states find.
	/// </summary>
	internal static GameObject home()
	{
		GameObject root = GameStart.LoadScene("Home");
		child(root, "Kitchen").tag = "ScreenPanel";
		child(root, "Kitchen/Camera(00)Main").tag = "MainCamera";
		GameObject table = child(root, KITCHEN + "/EggTable");
		table.tag = "Gudetama";
		GameObject sprite = child(table, "GudeAdult/Pivot/Sprite1");
		foreach (string name in new[] { "SerifSpawn", "Plate", "Fever", "StartFeverSign", "PororiParent/PrefabAttach", "PororiParent/HeavenAttach" }) child(table, name);
		foreach (string name in new[] { "CookWare", "Gacha", "Clock", "ObjectDailyAchieve", "ObjectTrophy", "AddMovie", "HideAndSeekAttach" }) child(root, KITCHEN + "/" + name);
		foreach (string name in new[] { "ObjectDictionary", "ObjectLunchBox" }) child(root, TABLE + "/" + name);
		GameObject cooking_ui = child(root, "Kitchen/Camera(00)Main/2DOpacity/Panel(15)CookingUI");
		foreach (string name in new[] { "ObjectRecipeList", "ObjectEggList", "DuringCooking/TimeOverIcon", "Recipe/TransformObject/IconAttach", "CookAttach" }) child(cooking_ui, "CookingObjects/" + name);
		foreach (string name in new[] { "RouletteParent", "DoubleupParent", "AttachResultEffect", "AttachResultGPEffect" }) child(cooking_ui, name);
		GameObject food_stuffs = child(cooking_ui, "CookingObjects/FoodStuffSet");
		food_stuffs.tag = "FoodStuffSet";
		cooking_ui.AddComponent<UIPanel>();
		child(cooking_ui, "CookingObjects/DuringCooking/UsefulItemObj").AddComponent<BoxCollider>();
		child(cooking_ui, "CookingObjects/DuringCooking/CookingTimeObj/time").AddComponent<UILabel>();
		child(cooking_ui, "CookingObjects/DuringCooking/CookStop");
		child(cooking_ui, "CookingObjects/DuringCooking").SetActive(false);
		child(cooking_ui, "CookingObjects/DuringCooking").AddComponent<DuringCooking>();
		child(cooking_ui, "CookingObjects/Recipe/TransformObject/Page/Title/Value").AddComponent<UILabel>();
		child(cooking_ui, "CookingObjects/ScrollUI/Grade/Value").AddComponent<UILabel>();
		child(cooking_ui, "CookingObjects/ButtonGradeUp").AddComponent<ButtonGradeUp>();
		child(cooking_ui, "Curtain").AddComponent<Animator>();
		// The cut-in's clip ends on its own.
		child(cooking_ui, "RouletteCutIn/Anim").AddComponent<Animator>().SetNextState("RouletteCutIn", "Idle");
		child(cooking_ui, "RouletteCutIn").AddComponent<RouletteCutIn>();
		child(cooking_ui, "Cooking_MoveBlinder").AddComponent<Animator>().SetDefaultState("Cooking_MoveIdle");
		child(cooking_ui, "Cooking_MoveBlinder").AddComponent<Cooking_MoveBlinder>();
		food_stuffs.AddComponent<CookingFoodStuffs>();
		child(root, "Kitchen/Camera(00)Main/2DOpacity/Panel(18)UI/Information/IconNew");
		child(root, "Kitchen/Camera(00)Main/2DOpacity/Panel(18)UI/CanCook");
		GameObject scroll_left = child(root, "Kitchen/Camera(00)Main/2DOpacity/Panel(18)UI/ScrollButtonLeft");
		GameObject scroll_right = child(root, "Kitchen/Camera(00)Main/2DOpacity/Panel(18)UI/ScrollButtonRight");
		child(root, "Kitchen/Camera(00)Main/2DOpacity/Panel(18)UI/ButtonScreenShot");

		child(root, "Kitchen").AddComponent<UIRoot>();
		child(root, "Kitchen/Camera(00)Main").AddComponent<Camera>();
		child(table, "GudeAdult").AddComponent<Animation>();
		sprite.AddComponent<UISprite>();
		sprite.AddComponent<BoxCollider>();
		sprite.AddComponent<GudetamaSprite>();
		GameEggTable egg_table = table.AddComponent<GameEggTable>();
		child(root, "Kitchen/Camera(00)Main/2DOpacity/Panel(18)UI/Information").AddComponent<HomeInformation>();
		GameObject collider_override = child(root, "Kitchen/Camera(00)Main/2DOpacity/Panel(18)UI/HomeColliderOverride");
		collider_override.AddComponent<BoxCollider>();
		collider_override.AddComponent<HomeColliderOverride>();
		GameObject soy_sauce_override = child(root, "Kitchen/Camera(00)Main/2DOpacity/Panel(18)UI/SoySauceColliderOverride");
		soy_sauce_override.AddComponent<BoxCollider>();
		soy_sauce_override.AddComponent<SoySauceColliderOverride>();
		scroll_left.AddComponent<BoxCollider>();
		scroll_right.AddComponent<BoxCollider>();
		HomeStateManagement management = child(root, "HomeStateManagement").AddComponent<HomeStateManagement>();
		ScrollButton left = scroll_left.AddComponent<ScrollButton>();
		ScrollButton right = scroll_right.AddComponent<ScrollButton>();
		serialized(left, "buttonObject", scroll_left);
		serialized(right, "buttonObject", scroll_right);
		serialized(left, "stateManagement", management);
		serialized(right, "stateManagement", management);

		HomeStateInitialize initialize = child(root, "HomeStateManagement/Initialize").AddComponent<HomeStateInitialize>();
		serialized(initialize, "HomeScrollButtonLeft", scroll_left);
		serialized(initialize, "HomeScrollButtonRight", scroll_right);
		serialized(initialize, "gameEggTable", egg_table);
		serialized(initialize, "StartHomeScene", eHOME_STATE.IDLE_RIGHT);
		HomeStateIdle idle = child(root, "HomeStateManagement/Idle").AddComponent<HomeStateIdle>();
		idle.ScrollButtonLeft = left;
		idle.ScrollButtonRight = right;
		serialized(idle, "homeManagement", management);
		serialized(idle, "gameEggTable", egg_table);
		HomeStateCooking cooking = child(root, "HomeStateManagement/Cooking").AddComponent<HomeStateCooking>();
		serialized(management, "m_homeStateObjects", new[] {
			new HomeStateManagement.HomeStatePair { state = eHOME_STATE.INITIALIZE, stateObject = initialize },
			new HomeStateManagement.HomeStatePair { state = eHOME_STATE.IDLE_LEFT, stateObject = idle },
			new HomeStateManagement.HomeStatePair { state = eHOME_STATE.IDLE_RIGHT, stateObject = idle },
			new HomeStateManagement.HomeStatePair { state = eHOME_STATE.COOKING_SCENE, stateObject = cooking } });

		HomeMoveController move = child(root, "MoveController").AddComponent<HomeMoveController>();
		serialized(move, "objectScrollButtonL", left);
		serialized(move, "objectScrollButtonR", right);
		serialized(move, "homeStateInitialize", initialize);
		serialized(move, "homeStateCooking", cooking);
		serialized(move, "homeStateManagement", management);
		serialized(move, "objectMainUI", child(root, "Kitchen/Camera(00)Main/2DOpacity/Panel(10)Main"));
		serialized(move, "objectCookingUI", cooking_ui);
		serialized(move, "transformRootTable", child(root, TABLE).transform.parent);
		serialized(move, "transformObjectKitchen", child(root, KITCHEN).transform);
		serialized(move, "transformObjectHome", child(root, KITCHEN).transform.parent.parent);
		serialized(idle, "moveController", move);
		root.AddComponent<SceneHome>();
		root.AddComponent<SceneRoot>();
		return root;
	}

	/// <summary>Sets a field the scene holds for a component, as Unity does when it loads the scene.</summary>
	private static void serialized(Component component, string field, object value)
	{
		component.GetType().GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public).SetValue(component, value);
	}

	/// <summary>
	/// Taps the tutorial's guide text once it has been drawn (that of the step given, if one is): the
	/// tap that ends it moves the step on.
	/// </summary>
	private static void tapText(string tscene, TSceneIds.eTutorialScene step = TSceneIds.eTutorialScene.INVALID)
	{
		GameText text = null;
		Assert.True(GameStart.RunUntil(() => GameObject.Find(tscene) != null
			&& (text = GameObject.Find(tscene).GetComponentInChildren<GameText>()) != null
			&& text.transform.Find("Message").GetComponent<UILabel>().text.Length > 0 && text.transform.Find("TapNext").gameObject.activeSelf
			&& (step == TSceneIds.eTutorialScene.INVALID || text.transform.Find("Message").GetComponent<UILabel>().text == StaticDataLoader.GetTutorialById((int)step).text)));
		text.SendMessage("OnClick");
	}

	[Fact]
	public void TheTutorialRunsItsStepsToItsEndAndTheUserHasFinishedIt()
	{
		GameStart.NewDevice();
		GlobalObject global = GameStart.Start();
		// HomeStateInitialize opens the first tutorial: the player taps the egg, then reads on.
		GameObject root = home();
		GameObject egg = root.transform.Find(KITCHEN + "/EggTable/GudeAdult/Pivot/Sprite1").gameObject;
		Assert.True(GameStart.RunUntil(() => egg.GetComponentInParent<GameEggTable>().IsInitialized));
		egg.SendMessage("OnClick");
		tapText("TSceneIntroduction");
		tapText("TSceneIntroduction");
		tapText("TSceneIntroduction");
		Assert.True(GameStart.RunUntil(() => GameObject.Find("TSceneCooking") != null));
		Assert.Equal(1, global.cacheSave.GetFlagValue(StaticDataLoader.GetTutorialFlagNameById(0)));

		// The cooking tutorial: the pot on the kitchen side, the recipe, the egg, the start.
		tapText("TSceneCooking");
		tapText("TSceneCooking");
		HomeStateManagement management = HomeStateManagement.GetHomeStateManagement();
		Assert.True(GameStart.RunUntil(() => management.GetCurrentState() == eHOME_STATE.IDLE_LEFT));
		root.transform.Find(KITCHEN + "/CookWare/ItemPotG01(Clone)/TransformObject/Button").SendMessage("OnClick");
		tapText("TSceneCookingSelectRecipe");
		HomeStateCooking cooking = root.GetComponentInChildren<HomeStateCooking>();
		Assert.True(GameStart.RunUntil(() => cooking.IsFinishEffectAnimation));
		root.transform.Find(COOKING_UI + "/CookingObjects/ObjectRecipeList").GetComponentInChildren<SelectRecipeObject>().OnClick();
		tapText("TSceneCookingSelectGudetama");
		Assert.True(GameStart.RunUntil(() => cooking.IsFinishEffectAnimation));
		root.transform.Find(COOKING_UI + "/CookingObjects/ObjectEggList").GetComponentInChildren<SelectGudetamaObject>().OnClick();
		tapText("TSceneCookingCookStart");
		PopupCookingStart start = null;
		Assert.True(GameStart.RunUntil(() => (start = root.GetComponentInChildren<PopupCookingStart>()) != null && start.isFinishLoad));
		start.TapStartCooking();

		// The tutorial's cooking ends at once on the server; the player taps the finished pot.
		tapText("TSceneCookingWait");
		tapText("TSceneCookingWait");
		Assert.True(GameStart.RunUntil(() => cooking.GetCurrentState() == HomeStateCooking.eCOOKING_STATE.COOKING_END_GUDETAMA));
		Assert.Equal(6, cooking.currentCookWare.cookingEggId);
		cooking.cookingDuringParent.OnClick();

		// The roulette: the player taps the egg to spin it, it stops on success (its effect plays its
		// clip), then the GP count is closed and the discovered egg shows.
		Roulette roulette = null;
		Assert.True(GameStart.RunUntil(() => (roulette = root.GetComponentInChildren<Roulette>()) != null && roulette.GetCurrentState() == Roulette.eState.IDLE));
		roulette.OnClickRoulette();
		ResultEffect effect = null;
		Assert.True(GameStart.RunUntil(() => (effect = root.GetComponentInChildren<ResultEffect>()) != null));
		effect.GetComponent<Animator>().Play("ResultBigSuccess");
		ResultGPEffect gp = null;
		Assert.True(GameStart.RunUntil(() => (gp = root.GetComponentInChildren<ResultGPEffect>()) != null));
		gp.OnClickButtonOk();
		tapText("TSceneCookingSuccess");
		Assert.True(GameStart.RunUntil(() => !SceneManager.Search().IsTutorialMode()));
		Assert.Equal(1, global.cacheSave.GetFlagValue(StaticDataLoader.GetTutorialFlagNameById(1)));

		// The next home opens the egg tap tutorial: the player reads on, and at the step that asks
		// for taps taps the egg, each tap adding the GP the user data gives a tap.
		root = home();
		egg = root.transform.Find(KITCHEN + "/EggTable/GudeAdult/Pivot/Sprite1").gameObject;
		tapText("TSceneTapEgg");
		tapText("TSceneTapEgg");
		Transform arrow = GameObject.Find("TSceneTapEgg").transform.Find("Camera(70)Main/2DOpacity/Panel(71)pop/GuideArrowParent").GetChild(0);
		Assert.True(GameStart.RunUntil(() => arrow.gameObject.activeSelf));
		int tap_gp = global.cacheSave.GetPlayLog().mTapGP;
		for (int tap = 0; tap < 3; tap++) egg.SendMessage("OnClick");
		Assert.True(g2User.GetUserData().mGpData.mTapGP > 0);
		Assert.Equal(tap_gp + 3 * g2User.GetUserData().mGpData.mTapGP, global.cacheSave.GetPlayLog().mTapGP);
		for (int step = 0; step < 5; step++) tapText("TSceneTapEgg");
		// The soy-sauce heaven has come down: the player takes every fallen item, each adding the
		// soy-sauce GP to the play log, and the step moves on once none is left.
		SoySauceHeaven heaven = root.GetComponentInChildren<SoySauceHeaven>();
		int soy_sauce_gp = global.cacheSave.GetPlayLog().mSoySauceGP;
		Assert.True(GameStart.RunUntil(() => heaven.IsHeaven && heaven.transform.childCount > 0));
		int items = heaven.transform.childCount;
		Assert.True(GameStart.RunUntil(() =>
		{
			foreach (SoySauceHeavenAnim item in heaven.GetComponentsInChildren<SoySauceHeavenAnim>()) item.SendMessage("get");
			return global.cacheSave.GetFlagValue(StaticDataLoader.GetTutorialFlagNameById((int)TSceneIds.eFlagID.TUTORIAL_HEAVEN_GET)) == 1;
		}));
		Assert.Equal(0, heaven.transform.childCount);
		Assert.Equal(soy_sauce_gp + items * g2User.GetUserData().mGpData.mSoySauceGP * heaven.EventRate, global.cacheSave.GetPlayLog().mSoySauceGP);
		tapText("TSceneTapEgg", TSceneIds.eTutorialScene.EGG_TAP_11);
		PopupAgreeNotification agree = null;
		Assert.True(GameStart.RunUntil(() => (agree = Object.FindObjectOfType<PopupAgreeNotification>()) != null));
		int homes = EngineScenes.requestedScenes.Count(s => s == "Home");
		agree.NotificationON();
		Assert.True(GameStart.RunUntil(() => EngineScenes.requestedScenes.Count(s => s == "Home") > homes));
		Assert.Equal(1, global.cacheSave.GetFlagValue(StaticDataLoader.GetTutorialFlagNameById(2)));

		// The player goes to the shop: its tutorial points at the cooking items, waits for the
		// player to open one and buy it, then gives back the price of the GP-up item.
		ShopManager shop = GachaShopTests.openShop();
		tapText("TSceneShop");
		shop.ChangeTab(DataShop.eCATEGORY.COOK_ITEM);
		tapText("TSceneShop", TSceneIds.eTutorialScene.SHOP_3);
		ButtonShopItem row = shop.GetComponentInChildren<ButtonShopItem>();
		row.OnClick();
		PopupBuyItem popup = Object.FindObjectOfType<PopupBuyItem>();
		Assert.True(GameStart.RunUntil(() => popup.IsIdle()));
		EventDelegate.Execute(Common.ComponentFindChild<UIButton>(popup.gameObject, "TransformObject/Purchaseable/ButtonPurchase").onClick);
		DataShop.Data line = DataShop.GetShopDatas(DataShop.eCATEGORY.COOK_ITEM).Find(d => row.name.EndsWith("_" + d.mId.ToString("D3")));
		Assert.True(GameStart.RunUntil(() => UserItem.IsHave(line.mContentData[0].mContentId)));
		tapText("TSceneShop", TSceneIds.eTutorialScene.SHOP_6);
		DataShop.Data gp_up = DataShop.GetShopDataByItemId(DataItem.GetItemDataByEffType((int)DataItem.eEFF_TYPE.TAP_GP_RATE_UP).mId);
		Assert.Equal(gp_up.mPrice, global.cacheSave.GetPlayLog().mTapGP);
		Assert.True(GameStart.RunUntil(() => !SceneManager.Search().IsTutorialMode()));
		Assert.Equal(1, global.cacheSave.GetFlagValue(StaticDataLoader.GetTutorialFlagNameById(3)));

		// Back on the home, the gold egg step: the gift is asked for once, and its gold eggs come.
		int gold_egg = g2User.GetUserData().mGoldEgg;
		int from = GameStart.Server.Calls.Count;
		home();
		tapText("TSceneGoldEgg");
		tapText("TSceneGoldEgg");
		Assert.True(GameStart.RunUntil(() => !SceneManager.Search().IsTutorialMode()));
		Assert.Equal(1, GameStart.CallCount("user/tutorial_present", from));
		Assert.Equal(gold_egg + 10, g2User.GetUserData().mGoldEgg);
		Assert.Equal(1, global.cacheSave.GetFlagValue(StaticDataLoader.GetTutorialFlagNameById(7)));

		// The kept user has finished the tutorial.
		g2User.GetUserData().mIsTutorialFinish = false;
		bool done = false;
		UserServer.ReqGetUserData((string res) => done = true);
		Assert.True(GameStart.RunUntil(() => done));
		Assert.True(g2User.GetUserData().mIsTutorialFinish);
	}
}
