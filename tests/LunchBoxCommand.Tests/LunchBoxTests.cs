using System.Linq;
using UnityEngine;
using Xunit;
using static FirstScene;

/// <summary>
/// The lunch box after the start: the editor through LunchBoxManager, the box made through the
/// server with its diagnosis on the share panel, and the share with its day's bonus.
/// </summary>
public class LunchBoxTests
{
	private const int RICE = 2001;
	private const int SAUSAGE = 2002;
	private const int ROUND_BOX = 3002;

	/// <summary>
	/// A new user's game started, then the lunch-box scene loaded: its root with the objects
	/// LunchBoxManager and the share panel find by name, run until the scene has initialised and the
	/// help offered at the first visit has been declined, or taken and played to its end.
	/// </summary>
	private static LunchBoxManager openLunchBox(bool help = false)
	{
		GameStart.NewDevice();
		GameStart.Start();
		GameObject manager;
		GameObject root = GameStart.Scene("LunchBox", "LunchBoxManager", out manager);

		GameObject camera = new GameObject("Main Camera");
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>();
		manager.transform.localScale = new Vector3(1f / 640f, 1f / 640f, 1f);
		GameObject box = child(manager, "LunchBox");
		box.AddComponent<UISprite>();
		box.AddComponent<BoxCollider>();
		child(manager, "FoodObjectParent");
		child(manager, "FoodObjectSourcesParent");
		child(manager, "OperationPanel/Panel").AddComponent<UISprite>();
		child(manager, "OperationPanel/Button");
		child(manager, "OperationPanel").AddComponent<OperationPanel>();
		foreach (string panel in new[] { "GudePanel", "FoodPanel", "BoxPanel" })
		{
			child(manager, panel + "/Pivot/LabelCategoryName").AddComponent<UILabel>();
			child(manager, panel + "/Pivot/Panel").AddComponent<UIScrollView>();
			child(manager, panel + "/Pivot/Panel/Grid").AddComponent<UIGrid>();
			child(manager, panel + "/Pivot/BG").AddComponent<UISprite>();
			child(manager, panel + "/Pivot/BG").AddComponent<BoxCollider>();
			child(manager, panel).AddComponent<FoodPanel>();
			child(manager, panel).SetActive(false);
		}
		GameObject dust = child(manager, "DustPanel/Dustbox");
		dust.AddComponent<UISprite>();
		dust.AddComponent<BoxCollider>();
		dust.AddComponent<LunchBoxDustBox>();
		child(manager, "CountObject/ButtonIcon/Labels/LabelNum").AddComponent<UILabel>();
		child(manager, "CountObject/ButtonIcon/Labels/LabelMax").AddComponent<UILabel>();
		child(manager, "CountObject").AddComponent<LunchBoxLabelObjectCount>();
		child(manager, "Undo").AddComponent<LunchBoxUndo>();
		child(manager, "LunchBoxTopUI").AddComponent<LunchBoxButtonUI>();
		child(manager, "ButtonUIPanel");
		child(manager, "CaptureScreen").AddComponent<CaptureScreen>();
		manager.AddComponent<LunchBoxManager>();
		root.AddComponent<SceneRoot>();
		SceneLunchBox scene = root.AddComponent<SceneLunchBox>();

		Assert.True(GameStart.RunUntil(() => scene.IsLoaded));
		tap(opened<PopupCommon>(), help ? "YesNo/ButtonYes" : "YesNo/ButtonNo");
		if (help)
		{
			// The help's steps play out by themselves; its end saves the help's flag and leaves the tutorial.
			UILabel text = Object.FindObjectOfType<TSceneLunchboxHelp>().transform.Find("Camera(70)Main/2DOpacity/Panel(71)pop/Anim/Explain/LabelExplain").GetComponent<UILabel>();
			Assert.True(GameStart.RunUntil(() => !SceneManager.Search().IsTutorialMode()));
			Assert.Equal(StaticDataLoader.GetTutorialById((int)TSceneIds.eTutorialScene.LUNCHBOX_HELP_2).text, text.text);
			Assert.Equal(1, CacheSave.Instance.GetFlagValue(StaticDataLoader.GetTutorialFlagNameById((int)TSceneIds.eFlagID.TUTORIAL_LUNCHBOX_HELP_END)));
		}
		Assert.True(GameStart.RunUntil(() => !root.GetComponent<SceneRoot>().IsOpenPopup()));
		return LunchBoxManager.GetInstance();
	}

	/// <summary>The icon of a food in the open food panel.</summary>
	private static FoodIcon foodIcon(LunchBoxManager manager, int id)
	{
		return manager.GetComponentsInChildren<FoodIcon>().First(i => i.foodId == id);
	}

	/// <summary>The popup of the type once it has opened.</summary>
	private static T opened<T>() where T : Component
	{
		Assert.True(GameStart.RunUntil(() => Object.FindObjectOfType<T>() != null));
		T popup = Object.FindObjectOfType<T>();
		Assert.True(GameStart.RunUntil(popup.GetComponent<PopupController>().IsIdle));
		return popup;
	}

	/// <summary>A button under the popup's button root tapped.</summary>
	private static void tap(Component popup, string button)
	{
		EventDelegate.Execute(popup.transform.Find("TransformObject/ButtonRoot/" + button).GetComponent<UIButton>().onClick);
	}

	/// <summary>
	/// Rice and a sausage placed, and the finish button tapped: the share panel once the server has
	/// made the box and the panel has hidden its share buttons for the capture.
	/// </summary>
	private static LunchBoxSharePanel makeLunchBox(LunchBoxManager manager)
	{
		manager.SetActiveFoodPanel();
		manager.OnClickFoodIcon(foodIcon(manager, RICE));
		manager.OnClickFoodIcon(foodIcon(manager, SAUSAGE));
		manager.GetComponentInChildren<LunchBoxButtonUI>().OnLunchBoxFinish();
		Assert.True(GameStart.RunUntil(() => Object.FindObjectOfType<LunchBoxSharePanel>() != null));
		LunchBoxSharePanel panel = Object.FindObjectOfType<LunchBoxSharePanel>();
		Assert.True(GameStart.RunUntil(() => !panel.transform.Find("SNS").gameObject.activeSelf));
		return panel;
	}

	[Fact]
	public void EditorPlacesMovesScalesDeletesChangesTheBoxUndoesAndSavesToASlot()
	{
		LunchBoxManager manager = openLunchBox(true);
		LunchBoxUndo undo = LunchBoxUndo.GetInstance();
		Assert.Equal(Constants.LUNCHBOX_BOX_INIT_ID, manager.selectingBoxId);

		manager.SetActiveFoodPanel();
		FoodIcon rice_icon = foodIcon(manager, RICE);
		int stock = rice_icon.have;
		FoodObject rice = manager.AddFoodObject(RICE, new Vector2(0f, 0.2f));
		FoodObject sausage = manager.AddFoodObject(SAUSAGE, new Vector2(0.2f, 0f));
		Assert.Equal(stock - 1, rice_icon.have);
		Assert.Equal(1f, rice.mScale);

		// Moved, then turned and enlarged with the operation button: the scale stops at the food's limit.
		manager.OnPressFoodObject(rice, true);
		rice.SetPosition(new Vector2(-0.1f, 0.3f));
		manager.OnPressFoodObject(rice, false);
		manager.OnPressOperationButton(true);
		rice.SetRotation(45f);
		rice.SetScale(2f);
		manager.OnPressOperationButton(false);
		Assert.Equal(1.5f, rice.mScale);
		Vector2 size = rice.GetPixelRect();

		// The sausage dropped on the dust box's side of the screen is deleted.
		manager.OnPressFoodObject(sausage, true);
		sausage.SetPosition(new Vector2(0.2f, 1f));
		manager.OnPressFoodObject(sausage, false);
		Assert.Same(rice, Assert.Single(manager.foodObjects));

		// The box changed, then the change undone.
		manager.SetActiveBoxPanel();
		manager.OnClickBoxIcon(manager.GetComponentsInChildren<BoxIcon>().First(i => i.foodId == ROUND_BOX));
		Assert.Equal(ROUND_BOX, manager.selectingBoxId);
		undo.Undo();
		Assert.Equal(Constants.LUNCHBOX_BOX_INIT_ID, manager.selectingBoxId);

		// Saved to the first slot of the slot list, cleared, and loaded back through the slot's
		// confirmation: the load-done popup it opens outlives the confirmation, and its OK closes the list.
		manager.OnClickOpenSlotList();
		opened<PopupLunchBoxSlotSaveList>().GetComponentInChildren<LunchBoxSlotSaveItem>().OnClickSave();
		tap(opened<PopupCommon>(), "OK/ButtonOK");
		manager.DeleteAllFoodObject();
		Assert.Empty(manager.foodObjects);
		opened<PopupLunchBoxSlotSaveList>().GetComponentInChildren<LunchBoxSlotSaveItem>().OnClickLoad();
		tap(opened<PopupLunchboxSaveLoadCheck>(), "YesNo/ButtonYes");
		Assert.True(GameStart.RunUntil(() => Object.FindObjectOfType<PopupLunchboxSaveLoadCheck>() == null));
		tap(opened<PopupCommon>(), "OK/ButtonOK");
		Assert.True(GameStart.RunUntil(() => !SceneManager.Search().sceneRoot.IsOpenPopup()));
		FoodObject loaded = Assert.Single(manager.foodObjects);
		Assert.Equal(RICE, loaded.mFoodData.id);
		Assert.Equal(new Vector2(-0.1f, 0.3f), loaded.mPosition);
		Assert.Equal(45f, loaded.mRotation);
		Assert.Equal(1.5f, loaded.mScale);
		Assert.Equal(size, loaded.GetPixelRect());
		Assert.Equal(Constants.LUNCHBOX_BOX_INIT_ID, manager.selectingBoxId);
	}

	[Fact]
	public void MakingTheBoxCountsItAndTheSharePanelShowsTheDrawnDiagnosis()
	{
		LunchBoxManager manager = openLunchBox();
		int made = g2User.GetUserData().mLunchBoxMakeCnt;

		LunchBoxSharePanel panel = makeLunchBox(manager);

		Assert.Equal(made + 1, g2User.GetUserData().mLunchBoxMakeCnt);
		DataLunchBox.DiagnosticationData diagnosis = DataLunchBox.GetDiagnosticationData();
		Assert.Contains(DataDiagnostic.GetDiagnosticLists(), d => d.mDiagnosticationId == diagnosis.mDiagnosticationId
			&& d.mEggId == diagnosis.mEggId && d.mVoiceId == diagnosis.mVoiceId);
		string text = StaticDataLoader.GetDiagnosticationTextById(diagnosis.mDiagnosticationId);
		Assert.False(string.IsNullOrEmpty(text));
		Assert.Equal(text, panel.transform.Find("LunchBoxDiagnosis/Label").GetComponent<UILabel>().text);
		// The first box made clears its achievement, whose present goes to the box.
		Assert.True(UserAchieve.IsAchieveClear(3001));
		Assert.Contains(UserPresent.GetUserPresentDatas(), p => p.mTitle == DataAchieve.GetAchieveDataById(3001).mDesc.Replace("[3F1D0CFF]", "").Replace("[-]", ""));
	}

	[Fact]
	public void MakeIsRefusedForAFoodNotInTheMasterDataNotYetOpenOrOverTheLimit()
	{
		GameStart.NewDevice();
		GameStart.Start();
		int made = g2User.GetUserData().mLunchBoxMakeCnt;
		int[][] refused =
		{
			new[] { RICE, 9999 },										// not in the master data
			new[] { RICE, 1001 },										// the boiled egg, opened by making it
			Enumerable.Repeat(RICE, g2User.GetUserData().mLunchBoxLimit + 1).ToArray(),	// over the user's limit
		};
		foreach (int[] foods in refused)
		{
			CacheSave.Data.LunchBox lunchbox = new CacheSave.Data.LunchBox();
			lunchbox.mBoxId = Constants.LUNCHBOX_BOX_INIT_ID;
			lunchbox.mFoodLists.AddRange(foods.Select(id => new CacheSave.Data.LunchBox.Food { mId = id }));
			Assert.False(BaseServer.IsSuccess(GameStart.Request(done => LunchBoxServer.RequestLunchBoxMake(MiniJsonWrapper.ToJson(lunchbox), done))));
		}
		Assert.True(BaseServer.IsSuccess(GameStart.Request(done => UserServer.ReqGetUserData(done))));
		Assert.Equal(made, g2User.GetUserData().mLunchBoxMakeCnt);
	}

	[Fact]
	public void ShareBonusIsGivenOnceADay()
	{
		LunchBoxManager manager = openLunchBox();
		LunchBoxSharePanel panel = makeLunchBox(manager);
		GDSns sns = panel.transform.Find("SNS").GetComponent<GDSns>();
		Assert.True(GameStart.RunUntil(() => System.IO.File.Exists(Constants.lunchBoxCapturePath)));
		// The tap after the capture shows the share buttons.
		sns.gameObject.SetActive(true);
		Engine.RunFrame(1f / 30f);
		int gold = g2User.GetUserData().mGoldEgg;
		int from = GameStart.Server.Calls.Count;

		// The first share of the day: posted with the diagnosis and the capture, and the bonus given and shown.
		sns.ShareTwitter();
		SocialConnector.Post post = SocialConnector.posts.Last();
		Assert.Equal(SocialConnector.ServiceType.TW, post.type);
		Assert.StartsWith(panel.transform.Find("LunchBoxDiagnosis/Label").GetComponent<UILabel>().text, post.message);
		Assert.Equal(Constants.lunchBoxCapturePath, post.imagePath);
		Assert.True(GameStart.RunUntil(() => Object.FindObjectOfType<PopupPresent>() != null));
		Assert.Equal(gold + 1, g2User.GetUserData().mGoldEgg);
		Assert.Null(UserPresent.GetReceivePresentData());

		// A second share the same day: posted, no bonus asked for; the server gives none either.
		sns.ShareLINE();
		Assert.Equal(SocialConnector.ServiceType.LINE, SocialConnector.posts.Last().type);
		Assert.True(BaseServer.IsSuccess(GameStart.Request(done => PresentServer.RequestSharePresent(UserPresent.eSHARE_PRESENT_PLACE.LUNCHBOX_SHARE, done))));
		Assert.False(PresentServer.IsGetPresent());
		Assert.Equal(2, GameStart.CallCount("present/sns_share_present", from));
		Assert.Equal(gold + 1, g2User.GetUserData().mGoldEgg);
	}
}
