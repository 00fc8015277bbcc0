// The start's part of Unity: the root objects of the first scene that the start code finds by name,
// each with its real components. No other scene content.
using System;
using UnityEngine;

public static class FirstScene
{
	/// <summary>
	/// Creates the first scene's root objects: Global (with its Atlases, UserAnnounce and UserGacha),
	/// SoundManager, MobileInsight, BannerManager, GameManager (with the UIRoot objects GlobalObject
	/// and the header look up) and StartScene. Components are added once the objects stand, as a
	/// loaded scene wakes them.
	/// </summary>
	public static void Create()
	{
		GameObject global			= new GameObject("Global");
		GameObject atlases			= child(global, "Atlases");
		GameObject user_announce	= child(global, "UserAnnounce");
		GameObject user_gacha		= child(global, "UserGacha");
		GameObject sound_manager	= new GameObject("SoundManager");
		GameObject mobile_insight	= new GameObject("MobileInsight");
		GameObject banner_manager	= new GameObject("BannerManager");
		GameObject pure_ad_banner	= child(banner_manager, "PureAdBannerAnchor/Banner");
		GameObject game_manager		= new GameObject("GameManager");
		game_manager.tag			= "SceneManager";
		GameObject ui_root			= child(game_manager, "UIRoot");

		GameObject header_panel		= child(ui_root, "Camera(30)Header/2DOpacity/Panel(30)Header");
		header_panel.tag			= "HeaderPanel";
		GameObject item_used_root	= child(header_panel, "Header/HeaderUI/ItemUsedRoot");
		child(item_used_root, "ItemUsed");
		GameObject gp_label			= child(header_panel, "Header/HeaderUI/GP/LabelValue");
		child(header_panel, "Header/HeaderUI/GP/SoySauceTargetPos");
		GameObject gold_label		= child(header_panel, "Header/HeaderUI/Gold/LabelValue");
		GameObject lv_label			= child(header_panel, "Header/HeaderUI/Lv/LabelValue");
		GameObject gp_added			= child(header_panel, "Header/HeaderUI/GPAddedNumber");
		GameObject gold_added		= child(header_panel, "Header/HeaderUI/GoldAddedNumber");
		GameObject lv_added			= child(header_panel, "Header/HeaderUI/LvAddedNumber");
		// The prefab the added-number visualizers pool (an asset, outside the hierarchy's active objects).
		GameObject added_number		= new GameObject("AddedNumber");
		added_number.SetActive(false);
		child(header_panel, "Footer/BackButton");
		child(header_panel, "Footer/HomeButton");
		child(header_panel, "Footer/ReloadHomeButton");
		child(header_panel, "Header/BGBottom/Line/PR");
		child(header_panel, "CaptureDecoObjParent");

		GameObject blinder_panel	= child(ui_root, "Camera(90)Blinder/Panel(90)Blinder");
		blinder_panel.tag			= "BlinderPanel";
		child(blinder_panel, "InputStealer");
		child(blinder_panel, "TapEffectAttach");
		GameObject ab_panel			= child(ui_root, "Camera(90)Blinder/Panel(88)AssetBundle");
		GameObject connection_panel	= child(ui_root, "Camera(90)Blinder/Panel(85)Connection");
		// The connection panel's input stealer stands off while no request runs.
		child(connection_panel, "InputStealer").SetActive(false);

		GameObject start_scene		= new GameObject("StartScene");
		start_scene.tag				= "SceneRoot";
		GameObject attention_label	= child(start_scene, "Camera(00)Main/2DOpacity/Panel(00)back/Label");

		gp_label.AddComponent<UILabel>();
		gold_label.AddComponent<UILabel>();
		lv_label.AddComponent<UILabel>();
		attention_label.AddComponent<UILabel>();
		added_number.AddComponent<UILabel>();
		added_number.AddComponent<AddedNumber>();
		child(header_panel, "Header/HeaderUI/GP").AddComponent<Animator>();
		child(header_panel, "Header/HeaderUI/Gold").AddComponent<Animator>();
		child(header_panel, "Header/HeaderUI/Lv").AddComponent<Animator>();
		serialized(gp_added.AddComponent<AddedNumberVisualizer>(), "addedNumberPrefab", added_number);
		serialized(gold_added.AddComponent<AddedNumberVisualizer>(), "addedNumberPrefab", added_number);
		serialized(lv_added.AddComponent<AddedNumberVisualizer>(), "addedNumberPrefab", added_number);
		ui_root.AddComponent<UIRoot>();
		header_panel.AddComponent<Header>();
		item_used_root.AddComponent<ItemUsedRoot>();
		// The blinder's clips end with these animation events (see BlinderPanel).
		Animator blinder_animator	= blinder_panel.AddComponent<Animator>();
		blinder_animator.SetEndEvent("Blind", "OnCloseEnd");
		blinder_animator.SetEndEvent("ToScene", "OnOpenEnd");
		blinder_panel.AddComponent<BlinderPanel>();
		// The scene hands the download panel its digit holder (a field set in the scene, as Unity loads it).
		serialized(ab_panel.AddComponent<ABDownloadManager>(), "countSpriteParent", child(ab_panel, "Count"));
		// The connection panel's controller stands in Idle, and returns there when the finish ends.
		Animator connection_animator	= connection_panel.AddComponent<Animator>();
		connection_animator.SetDefaultState("Idle");
		connection_animator.SetNextState("FinishConnection", "Idle");
		connection_panel.AddComponent<ConnectionPanel>();
		game_manager.AddComponent<GameManager>();
		game_manager.AddComponent<SceneManager>();
		sound_manager.AddComponent<SoundManager>();
		mobile_insight.AddComponent<MobileInsight>();
		pure_ad_banner.AddComponent<UISprite>();
		pure_ad_banner.AddComponent<PureAdBanner>();
		banner_manager.AddComponent<BannerManager>();
		atlases.AddComponent<Atlases>();
		user_announce.AddComponent<UserAnnounce>();
		user_gacha.AddComponent<UserGacha>();
		global.AddComponent<LocalNotificationHelper>();
		global.AddComponent<GlobalObject>();
		start_scene.AddComponent<SceneRoot>();
		start_scene.AddComponent<StartScene>();
	}

	/// <summary>Sets a field the scene holds for a component, as Unity does when it loads the scene.</summary>
	private static void serialized(Component component, string field, object value)
	{
		component.GetType().GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public).SetValue(component, value);
	}

	/// <summary>The object at path below parent, made with the objects on the way.</summary>
	public static GameObject child(GameObject parent, string path)
	{
		Transform t = parent.transform;
		foreach (string name in path.Split('/'))
		{
			Transform next = t.Find(name);
			if (next == null)
			{
				next = new GameObject(name).transform;
				next.SetParent(t, false);
			}
			t = next;
		}
		return t.gameObject;
	}
}
