/*
 * Tests the scene-change and popup code against a bare scene built for each test. createScene
 * resets the engine, builds Global, the blinder under GameManager and one tagged scene root, and
 * returns that root's SceneRoot. It also keeps the blinder in mBlinder, so tests can reach its
 * InputStealer and fire its animation-end callbacks by hand. Each test calls createScene before
 * anything else, and uses GameStart.RunUntil to wait for work that takes frames, such as popups
 * opening and closing.
 */
using UnityEngine;
using Xunit;
using EngineScenes = UnityEngine.SceneManagement.SceneManager;
using static FirstScene;

/// <summary>
/// Scene changes behind the blinder, tutorial sub-scenes and the popup stack of a scene root.
/// </summary>
public class SceneTests
{
	private GameObject mBlinder;

	/// <summary>
	/// The objects the scene code finds: Global, the blinder under GameManager (tagged
	/// SceneManager, with the SceneManager) and one scene root named after its scene.
	/// </summary>
	private SceneRoot createScene(string scene_name)
	{
		Engine.Reset();
		GameObject global		= new GameObject("Global");
		GameObject game_manager	= new GameObject("GameManager");
		game_manager.tag		= "SceneManager";
		mBlinder				= child(game_manager, "UIRoot/Camera(90)Blinder/Panel(90)Blinder");
		// The stealer starts inactive, so the first test can show that ChangeSceneWithAnimation
		// turns it on and that OnOpenEnd turns it off again.
		child(mBlinder, "InputStealer").SetActive(false);
		child(mBlinder, "Loading/BackAttach");
		mBlinder.AddComponent<Animator>();
		mBlinder.AddComponent<BlinderPanel>();
		game_manager.AddComponent<SceneManager>();
		global.AddComponent<GlobalObject>();

		GameObject root	= new GameObject(scene_name);
		root.tag		= "SceneRoot";
		return root.AddComponent<SceneRoot>();
	}

	[Fact]
	public void ChangeSceneWithAnimationLoadsTheSceneOnceTheBlinderHasClosed()
	{
		SceneGacha gacha = createScene("Home").gameObject.AddComponent<SceneGacha>();
		GameObject input_stealer = mBlinder.transform.Find("InputStealer").gameObject;

		SceneManager.Search().ChangeSceneWithAnimation("Gacha");
		// Nothing is requested yet: the load waits for the blinder's close to end, and the active
		// stealer blocks taps until then.
		Assert.Empty(EngineScenes.requestedScenes);
		Assert.True(input_stealer.activeSelf);

		// The end of the blinder's close animation.
		mBlinder.GetComponent<BlinderPanel>().OnCloseEnd();
		// Only OnCloseEnd issues the request, and Global records the new scene name at the same
		// moment.
		Assert.Equal(new[] { "Gacha" }, EngineScenes.requestedScenes);
		GlobalObject global = GameObject.Find("Global").GetComponent<GlobalObject>();
		Assert.Equal("Gacha", global.currentSceneName);

		// The loaded scene announces itself; the blinder opens and its end hands the input back.
		gacha.IsLoaded = true;
		mBlinder.GetComponent<BlinderPanel>().OnOpenEnd();
		Assert.True(gacha.IsChanged);
		Assert.False(input_stealer.activeSelf);
	}

	[Fact]
	public void OpenTSceneAndCloseTSceneOpenAndCloseATutorial()
	{
		createScene("Shop");
		SceneManager scene_manager = SceneManager.Search();

		scene_manager.OpenTScene("TSceneShop");
		Assert.True(scene_manager.IsTutorialMode());
		Assert.NotNull(GameObject.Find("TSceneShop").GetComponent<TSceneShop>());

		scene_manager.CloseTScene();
		Assert.False(scene_manager.IsTutorialMode());
	}

	[Fact]
	public void ACommonPopupOpenedThroughTheSceneRootIsOpenUntilItsOkClosesIt()
	{
		SceneRoot root = createScene("Home");
		bool closed = false;

		PopupCommon popup = PopupCommon.Open(PopupCommon.eType.OK, "title", "message", () => closed = true);
		Assert.True(root.IsOpenPopup());
		// The OK tap below is made only once the popup's controller is idle, which is after its
		// open has finished.
		Assert.True(GameStart.RunUntil(popup.GetComponent<PopupController>().IsIdle));

		EventDelegate.Execute(popup.transform.Find("TransformObject/ButtonRoot/OK/ButtonOK").GetComponent<UIButton>().onClick);
		Assert.True(closed);
		// Unity's overloaded equality reports a destroyed object as null, so this waits until the
		// popup has really been destroyed.
		Assert.True(GameStart.RunUntil(() => popup == null));
		Assert.False(root.IsOpenPopup());
	}

	[Fact]
	public void ClosingAChildPopupLeavesItsParentOpen()
	{
		SceneRoot root = createScene("Home");

		GameObject parent = root.OpenPopup("PopupPresent", false);
		GameObject child_popup = root.OpenPopup("PopupPresent", true);
		// Passing true nests the new popup under the one already open.
		Assert.Same(parent.transform, child_popup.transform.parent);

		child_popup.GetComponent<PopupController>().Close();
		Assert.True(GameStart.RunUntil(() => child_popup == null));
		// Only the child has gone, so the root still counts its parent as open; ClosePopupAll then
		// closes the rest.
		Assert.True(root.IsOpenPopup());

		root.ClosePopupAll();
		Assert.False(root.IsOpenPopup());
	}

	[Fact]
	public void APopupManagersPopupIsShownAndTheBackKeyClosesIt()
	{
		SceneRoot root = createScene("Home");
		PopupManager manager = new GameObject("Button").AddComponent<PopupManager>();
		manager.PopupPath = "Panels";
		manager.PopupName = "PopupPresent";

		manager.Open();
		PopupController popup = root.GetComponentInChildren<PopupController>();
		Assert.True(GameStart.RunUntil(popup.IsIdle));
		// The popup registered itself with the dispatcher, so popping the top entry closes it as
		// the back key would.
		BackButtonDispatcher.PopAndExecute();
		Assert.True(GameStart.RunUntil(() => popup == null));
		Assert.False(root.IsOpenPopup());
	}
}
