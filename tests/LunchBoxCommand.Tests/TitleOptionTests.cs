/*
 * Runs the client from GameStart.Start against the GameServer shared through TestSettings.Server,
 * covering the title, options, information, support and account-moving flows. Each test starts
 * with GameStart.NewDevice and Start, builds the scene roots it needs with loadScene, and drives
 * popups through their own buttons. RunUntil waits out the steps that take frames. A later
 * GameStart.Start plays a restart, which shows that what was saved comes back. Server calls are
 * counted from a mark of sServer.Calls.Count taken just before the step under test. The helpers
 * informationRow, click, issuePassword and enterPassword open the popups these flows share.
 */
using System.Linq;
using System.Reflection;
using ServerStandIn;
using UnityEngine;
using Xunit;
using EngineScenes = UnityEngine.SceneManagement.SceneManager;

/// <summary>
/// The title's agreement, the options scene and account moving, from the start through the client's
/// own classes. The scenes asked for are made as Unity loads them: their root with its components.
/// </summary>
public class TitleOptionTests
{
	/// <summary>
	/// One server serves every test in the module, so a call count is taken as a difference from a
	/// mark rather than as a total.
	/// </summary>
	private static readonly GameServer sServer = TestSettings.Server;

	[Fact]
	public void TitleBackKeyAsksToQuitAndATapWithTheAgreementAcceptedAsksForHomeAndTheAcceptanceIsBackAfterARestart()
	{
		GameStart.NewDevice();
		GlobalObject global = GameStart.Start();
		// As the app starts, the back key does nothing while input is blocked.
		BackButtonDispatcher.bTempoTemporarilyEffective = false;
		GameObject title = loadScene("Title");
		title.AddComponent<TitleManager>();
		GameObject gudetama = FirstScene.child(title, "Gudetama");
		gudetama.AddComponent<Animator>();
		gudetama.AddComponent<BoxCollider>();

		// The back key, once the title stands with no input blocked, opens the quit popup; No closes it.
		Assert.True(GameStart.RunUntil(() => !global.blinderPanel.inputStealer.activeSelf && !global.connectionPanel.inputStealer.activeSelf));
		// The key is held for one frame of 1/30 s and then released, so Input sees a single press.
		Input.SetKey(KeyCode.Escape, true);
		Engine.RunFrame(1.0f / 30.0f);
		Input.SetKey(KeyCode.Escape, false);
		PopupQuitNonAd quit = null;
		// quit is captured by the lambda, so the wait after OnClickNo watches the same popup turn
		// null.
		Assert.True(GameStart.RunUntil(() => (quit = Object.FindObjectOfType<PopupQuitNonAd>()) != null && quit.IsIdle()));
		quit.OnClickNo();
		Assert.True(GameStart.RunUntil(() => quit == null));

		// TapStart is added to the egg object only now; BootNextScene opens the agreement popup,
		// and OnAgree accepts it, which leads on to the Home request.
		gudetama.AddComponent<TapStart>().BootNextScene();
		Object.FindObjectOfType<PopupAgreement>().OnAgree();

		Assert.True(GameStart.RunUntil(() => EngineScenes.requestedScenes.Contains("Home")));
		// The title gone, the back key is blocked again while input is.
		loadScene("Home");
		Assert.False(BackButtonDispatcher.bTempoTemporarilyEffective);
		// The restart reads the acceptance back from the device's save.
		global = GameStart.Start();
		Assert.True(global.cacheSave.IsAcceptAgreement);
	}

	[Fact]
	public void OptionsSceneTurnsItsButtonsOnOnceLoadedAndAVolumeSetIsBackAfterARestart()
	{
		GameStart.NewDevice();
		GlobalObject global = GameStart.Start();
		SceneManager.Search().ChangeSceneWithAnimation("Options");
		Assert.True(GameStart.RunUntil(() => EngineScenes.requestedScenes.Contains("Options")));
		GameObject options = loadScene("Options");
		GameObject setting = FirstScene.child(options, "ScrollView/Grid/Setting");
		setting.transform.parent.gameObject.AddComponent<UIGrid>();
		BoxCollider collider = setting.AddComponent<BoxCollider>();
		// The collider starts disabled, so the later assert proves that the options scene enabled
		// it once the blinder had opened.
		collider.enabled = false;
		// targetPopup is a private field, so reflection sets the popup prefab that the button
		// opens on OnClick.
		typeof(ButtonOption).GetField("targetPopup", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(setting.AddComponent<ButtonOption>(), Resources.Load<PopupController>("Panels/PopupOptionSetting"));
		options.AddComponent<OptionManager>();

		Assert.True(GameStart.RunUntil(() => !global.blinderPanel.inputStealer.activeSelf));
		Assert.True(collider.enabled);

		setting.SendMessage("OnClick");
		PopupOptionSetting popup = Object.FindObjectOfType<PopupOptionSetting>();
		popup.transform.Find("TransformObject/BGM/Slider").GetComponent<UISlider>().value = 0.25f;
		// The slider change reaches the config over frames. The exact float comparison holds
		// because 0.25 is exactly representable.
		Assert.True(GameStart.RunUntil(() => global.cacheSave.GetConfig().mSoundVolumeBgm == 0.25f));
		popup.Close();
		Assert.True(GameStart.RunUntil(() => popup == null));

		global = GameStart.Start();
		Assert.Equal(0.25f, global.cacheSave.GetConfig().mSoundVolumeBgm);
	}

	[Fact]
	public void AssetBundleDeleteYesCleansTheDownloadedDataAndTheNextStartDownloadsItAgain()
	{
		GameStart.NewDevice();
		GameStart.Start();
		// The entry is given version 3, so a version of 0 and a null cache after Yes show that the
		// entry itself was cleared.
		DataCache.EntryCache("dc_egg", 3, new GameDataServer.ListDataEgg());
		GameObject popup = Resources.Load<PopupController>("Panels/PopupOptionAssetBundleDel").OpenByChildAndGetInstance();
		popup.GetComponent<PopupOptionAssetBundleDel>().Init();

		// Precondition: downloaded files exist before Yes, so their folder vanishing afterwards is
		// caused by it.
		Assert.NotEmpty(System.IO.Directory.GetFiles(Constants.AbDataPath, "*", System.IO.SearchOption.AllDirectories));

		popup.GetComponent<PopupOptionAssetBundleDel>().OnClickYes();

		Assert.Equal(0, DataCache.GetVersion("dc_egg"));
		Assert.Null(DataCache.GetCache<GameDataServer.ListDataEgg>("dc_egg"));
		Assert.False(System.IO.Directory.Exists(Constants.AbDataPath));
		// The next start downloads the bundles again.
		int from = sServer.Calls.Count;
		GameStart.Start();
		// The restart must fetch the static data bundle exactly once.
		Assert.Equal(1, GameStart.CallCount(GameServer.AB_FOLDER + "/StaticData/ja/s_gamedatas", from));
	}

	[Fact]
	public void AnAnnouncementOfTheMasterDataIsListedAndItsRowOpensItsDetailWithItsText()
	{
		GameStart.NewDevice();
		GameStart.Start();
		// Read before the present, so the later check of gold_egg + 3 shows it was added exactly
		// once.
		int gold_egg = g2User.GetUserData().mGoldEgg;
		// The first announcement carries a present (3 gold eggs).
		DataInformation.Data info = DataInformation.GetInformationDatas()[0];
		GameObject popup;
		OptionInformation row = informationRow(out popup);
		Assert.Equal(info.mTitle, Common.ComponentFindChild<UILabel>(row.gameObject, "Title").text);
		Assert.False(row.transform.Find("RecievedIcon").gameObject.activeSelf);

		row.OnClickInformationDetail();
		PopupInformationDetail detail = Object.FindObjectOfType<PopupInformationDetail>();

		Assert.Equal(info.mTitle, detail.labelTitle.text);
		Assert.Contains(info.mDescription, detail.labelText.text);

		// Its present received from the detail, once: the row shows it received, the server refuses it again.
		detail.OnClickPresent();
		Assert.True(GameStart.RunUntil(() => Object.FindObjectOfType<PopupPresent>() != null));
		Assert.Equal(gold_egg + 3, g2User.GetUserData().mGoldEgg);
		Assert.True(row.transform.Find("RecievedIcon").gameObject.activeSelf);
		// A second receive sent straight through PresentServer must fail and leave the gold eggs
		// as they were.
		Assert.False(BaseServer.IsSuccess(GameStart.Request(done => PresentServer.RequestRecievePresent(info.mPresentId, PresentServer.eREQUEST_TYPE.INFORMATION, done))));
		Assert.Equal(gold_egg + 3, g2User.GetUserData().mGoldEgg);

		// The back key closes PopupPresent first; the detail then closes by its own button, and
		// the list returns to IDLE.
		BackButtonDispatcher.PopAndExecute();
		Assert.True(GameStart.RunUntil(() => Object.FindObjectOfType<PopupPresent>() == null));
		detail.OnClickClose();
		Assert.True(GameStart.RunUntil(() => detail == null));
		Assert.Equal(PopupOptionInformation.eState.IDLE, popup.GetComponent<PopupOptionInformation>().GetState());

		// After a restart its row shows it received.
		GameStart.Start();
		Assert.True(informationRow(out popup).transform.Find("RecievedIcon").gameObject.activeSelf);
	}

	[Fact]
	public void SupportOpensAMailUrl()
	{
		GameStart.NewDevice();
		GameStart.Start();
		ButtonSupport support = FirstScene.child(loadScene("Options"), "Support").AddComponent<ButtonSupport>();

		support.SendMessage("OnClick");
		Object.FindObjectOfType<PopupOptionSupport>().GetComponentInChildren<Mailer>().openMailer();

		// Application.openedURLs records each opened URL; the last one must be a mailto link.
		Assert.StartsWith("mailto:", Application.openedURLs.Last());
	}

	[Fact]
	public void APasswordIssuedOnOneDeviceBringsItsSaveAndDataToTheDeviceThatEntersIt()
	{
		// The first device: its save sent to the server by the start after one that saved it locally.
		GameStart.NewDevice();
		GlobalObject global = GameStart.Start();
		global.cacheSave.GetConfig().mSoundVolumeVoice = 0.25f;
		global.cacheSave.ReqSaveLocal();
		// One frame lets the local save request run before the restart sends the save.
		Engine.RunFrame(1.0f / 30.0f);
		GameStart.Start();
		string old_uid = g2User.mGuid;
		string user_code = g2User.GetUserData().mUserCode;
		// The old uid and user code are kept so they can be compared after the move.
		string password = issuePassword();

		GameStart.NewDevice();
		global = GameStart.Start();
		// The second device has its own uid. The move keeps that uid while bringing over the first
		// device's user code and voice volume, and removes the old uid from the server.
		string new_uid = g2User.mGuid;
		int from = sServer.Calls.Count;
		enterPassword(password);
		Assert.True(GameStart.RunUntil(() => Object.FindObjectOfType<PopupMovingCommon>() != null));
		click(Object.FindObjectOfType<PopupMovingCommon>().gameObject, "TransformObject/ButtonRoot/ButtonTakeOver");

		Assert.True(GameStart.RunUntil(() => global.IsInitialized()));
		// Taking over makes exactly one save load and one finish_restore call.
		Assert.Equal(1, GameStart.CallCount("save_data/load", from));
		Assert.Equal(1, GameStart.CallCount("user/finish_restore", from));
		Assert.Equal(new_uid, g2User.mGuid);
		Assert.Equal(user_code, g2User.GetUserData().mUserCode);
		Assert.Equal(0.25f, global.cacheSave.GetConfig().mSoundVolumeVoice);
		Assert.False(sServer.HasUser(old_uid));
	}

	[Fact]
	public void AWrongPasswordShowsTheErrorTextAndMovesNothing()
	{
		GameStart.NewDevice();
		GameStart.Start();
		string uid = g2User.mGuid;

		// No password was issued in this test, so the server can match none.
		GameObject input = enterPassword("NOSUCHPW");
		GameObject error = input.transform.Find("TransformObject/Explain/Error").gameObject;

		// The error text shows, the description hides, no confirmation popup opens and the uid
		// stays the same.
		Assert.True(GameStart.RunUntil(() => error.activeSelf));
		Assert.NotEmpty(error.transform.Find("LabelExplain").GetComponent<UILabel>().text);
		Assert.False(input.transform.Find("TransformObject/Explain/Description").gameObject.activeSelf);
		Assert.Null(Object.FindObjectOfType<PopupMovingCommon>());
		Assert.Equal(uid, g2User.mGuid);
	}

	[Fact]
	public void ACancelledMoveClearsTheExportAndTheRestartAfterItGoesToTheTitle()
	{
		GameStart.NewDevice();
		GameStart.Start();
		issuePassword();
		GameStart.RunFirstScene(g => EngineScenes.requestedScenes.Contains(SceneManager.SceneName.MovingNow));

		// The moving screen's cancel button opens the check popup for a cancel.
		loadScene(SceneManager.SceneName.MovingNow);
		// The check popup's type is set before it is opened.
		PopupMovingCheck.Type = PopupMovingCheck.eType.ID_CANCEL_CONFIRM;
		GameObject check = Resources.Load<PopupController>("Panels/PopupMovingCheck").OpenByChildAndGetInstance();
		click(check, "TransformObject/ButtonRoot/ButtonIDMake");
		Assert.True(GameStart.RunUntil(() => EngineScenes.requestedScenes.Contains("StartScene")));
		GameObject start = loadScene("StartScene");
		FirstScene.child(start, "Camera(00)Main/2DOpacity/Panel(00)back/Label").AddComponent<UILabel>();
		start.AddComponent<StartScene>();

		Assert.True(GameStart.RunUntil(() => EngineScenes.requestedScenes.Contains("Title")));
		// After the cancel, the start goes on to Title: MovingNow was requested only once, and the
		// user's export flag is 0.
		Assert.Equal(1, EngineScenes.requestedScenes.Count(s => s == SceneManager.SceneName.MovingNow));
		Assert.Equal(0, g2User.GetUserData().mIsExport);
	}

	/// <summary>The scene asked for in place of the one standing: its root, tagged and named as the scene, with a SceneRoot.</summary>
	private static GameObject loadScene(string scene_name)
	{
		// Wraps GameStart.LoadScene and adds the SceneRoot that scene code looks for.
		GameObject root = GameStart.LoadScene(scene_name);
		root.AddComponent<SceneRoot>();
		return root;
	}

	/// <summary>The announcement list opened: its first row.</summary>
	private static OptionInformation informationRow(out GameObject popup)
	{
		popup = Resources.Load<PopupController>("Panels/PopupOptionInformation").OpenByChildAndGetInstance();
		popup.GetComponent<PopupOptionInformation>().Init(false, false);
		OptionInformation row = null;
		// An out parameter cannot be captured by a lambda, so the wait uses this local copy.
		GameObject list = popup;
		Assert.True(GameStart.RunUntil(() => (row = list.GetComponentInChildren<OptionInformation>()) != null));
		return row;
	}

	/// <summary>Taps a button of a popup once its Start has set the button.</summary>
	private static void click(GameObject popup, string path)
	{
		UIButton button = popup.transform.Find(path).GetComponent<UIButton>();
		// The button's onClick list is filled in its popup's Start, so the tap waits for a first
		// delegate; executing earlier would run nothing.
		Assert.True(GameStart.RunUntil(() => button.onClick.Count > 0));
		EventDelegate.Execute(button.onClick);
	}

	/// <summary>The moving popup's issue confirmed; the password it shows on the moving screen.</summary>
	private static string issuePassword()
	{
		PopupMovingCheck.Type = PopupMovingCheck.eType.ID_ISSUE_CONFIRM;
		click(Resources.Load<PopupController>("Panels/PopupMovingCheck").OpenByChildAndGetInstance(), "TransformObject/ButtonRoot/ButtonIDMake");
		Assert.True(GameStart.RunUntil(() => EngineScenes.requestedScenes.Contains(SceneManager.SceneName.MovingNow)));
		// Read only after MovingNow is requested, once the issue has finished.
		return MovingManager.Password;
	}

	/// <summary>The password typed into the input popup and submitted.</summary>
	private static GameObject enterPassword(string password)
	{
		GameObject input = Resources.Load<PopupController>("Panels/PopupMovingIDInput").OpenByChildAndGetInstance();
		input.transform.Find("TransformObject/Form/IDValue").GetComponent<UILabel>().text = password;
		click(input, "TransformObject/ButtonSubmit");
		// The popup is returned so the caller can inspect its error and description objects.
		return input;
	}
}
