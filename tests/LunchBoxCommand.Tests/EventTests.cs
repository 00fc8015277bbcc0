using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Events, the panel flip mini game, hide and seek, the home reform and the TV ad, each after the
/// start through the client's own classes against the game server's stand-in.
/// </summary>
public class EventTests
{
	private static void newUser()
	{
		GameStart.NewDevice();
		GameStart.Start();
	}

	[Fact]
	public void CookingPartyPointsOfATargetEggShowAndReachedRewardsGoToTheBoxOnce()
	{
		newUser();
		DataEvent.Data party = DataEvent.GetEnableData(DataEvent.eEVENT_CATEGORY.COOKING_PARTY);
		Assert.True(EventCookingPartyServer.IsTargetEgg(1));

		// The TV's gold egg shortens the cooking of egg 1, a target egg of the party.
		Assert.True(BaseServer.IsSuccess(GameStart.Request(f => AdServer.AdRewardRequest(1, true, f))));
		Assert.True(BaseServer.IsSuccess(GameStart.Request(f => CookingServer.RequestCookingStart(1, 1, f))));
		Assert.True(BaseServer.IsSuccess(GameStart.Request(f => CookingServer.RequestCookingShortening(1, 1, f))));
		Assert.True(BaseServer.IsSuccess(GameStart.Request(f => CookingServer.RequestCookingFinish(1, 1, "[]", f))));

		Assert.True(BaseServer.IsSuccess(GameStart.Request(f => EventCookingPartyServer.RequestGetData(party.mId, f))));
		EventCookingPartyServer.Data data = EventCookingPartyServer.GetData();
		int point = data.mEggDataList.Find(e => e.mEggId == 1).mPoint;
		Assert.Equal(point, data.mMyPoint);
		Assert.True(data.mTotalPoint >= point);
		Assert.NotEmpty(EventCookingPartyServer.GetRewardDataByRewardType(data, EventCookingPartyServer.eREWARD_TYPE.OVERALL));
		List<EventCookingPartyServer.RewardData> solo = EventCookingPartyServer.GetRewardDataByRewardType(data, EventCookingPartyServer.eREWARD_TYPE.SOLO);
		Assert.Equal(solo.Count(r => r.mNeedPoint <= point), solo.Count(r => r.mIsCanRecieve));
		int reached = data.mRewardDataList.Count(r => r.mIsCanRecieve);
		Assert.True(reached > 0);

		// The event page: its synopsis and stage popups closed, the reached rewards are offered on its button.
		int presents = UserPresent.GetUserPresentDatas().Count;
		GameObject root = scene("Event");
		root.AddComponent<EventManager>();
		Transform get = null;
		Assert.True(closingPopups(root, () => (get = root.transform.Find("Camera(00)Main/2DOpacity/Event_EventPage(Clone)/RewardGet")) != null && get.gameObject.activeSelf));
		int from = GameStart.Server.Calls.Count;
		tap(get, "TransformObject/ButtonRewardGet");
		Assert.True(GameStart.RunUntil(() => !get.gameObject.activeSelf));
		Assert.Equal(presents + reached, UserPresent.GetUserPresentDatas().Count);
		tap(get, "TransformObject/ButtonRewardGet");
		Engine.RunFrame(1f / 30f);
		Assert.Equal(1, GameStart.CallCount("event/req_event_reward_present_all", from));
		Assert.Equal(presents + reached, UserPresent.GetUserPresentDatas().Count);
		Assert.True(BaseServer.IsSuccess(GameStart.Request(f => EventCookingPartyServer.RequestGetData(party.mId, f))));
		Assert.DoesNotContain(EventCookingPartyServer.GetData().mRewardDataList, r => r.mIsCanRecieve);

		// Once the holding period is over, the page shows the receive period and neither points panel.
		party.mToDate = GameCtrl.GetNowDateTime().AddMinutes(-1);
		root = scene("Event");
		root.AddComponent<EventManager>();
		Transform info = null;
		Assert.True(closingPopups(root, () => (info = root.transform.Find("Camera(00)Main/2DOpacity/Event_EventPage(Clone)/Infomation/TransformObject")) != null && info.Find("ReceivePeriod").gameObject.activeSelf));
		Engine.RunFrame(1f / 30f);
		Assert.False(info.Find("OverAll").gameObject.activeSelf);
		Assert.False(info.Find("Solo").gameObject.activeSelf);
	}

	[Fact]
	public void ExternalCollaboSceneOpensItsEventAndGoesBackHome()
	{
		newUser();
		// The event's table decoration holds the button that asks for its scene.
		ABLoader.Load<GameObject>("Event/Event6003", "TableDeco").transform.Find("Button").SendMessage("OnClick");
		Assert.True(GameStart.RunUntil(() => UnityEngine.SceneManagement.SceneManager.requestedScenes.Contains("ExternalCollaboEvent")));

		// The scene shows the event's item from its bundle in place of the header, with its way back.
		GameObject root = scene("ExternalCollaboEvent");
		Transform attach = FirstScene.child(root, "Camera(00)Main/2DOpacity/Panel(00)back/Attach").transform;
		root.AddComponent<SceneExternalCollaboEvent>();
		Transform back = null;
		Assert.True(GameStart.RunUntil(() => (back = attach.Find("EventItem(Clone)/ButtonBack")) != null && back.gameObject.activeInHierarchy));
		Assert.False(HeaderAccessor.headerObject.activeSelf);
		Assert.Null(UnityEngine.Object.FindObjectOfType<PopupCommon>());
		// Its share button captures the screen, then opens the share popup, which closes again.
		tap(attach, "EventItem(Clone)/ButtonShare");
		PopupDiscoverShare share = openedPopup<PopupDiscoverShare>();
		Assert.True(GameStart.RunUntil(share.IsIdle));
		BackButtonDispatcher.PopAndExecute();
		Assert.True(GameStart.RunUntil(() => share == null));
		tap(back, "Sprite");
		Assert.True(HeaderAccessor.headerObject.activeSelf);
		Assert.True(GameStart.RunUntil(() => UnityEngine.SceneManagement.SceneManager.requestedScenes.Last() == "Home"));
	}

	[Fact]
	public void PanelFlipFreePlayGivesRewardOfItsScoreRangeAndNoFreePlayIsLeft()
	{
		newUser();
		Assert.True(BaseServer.IsSuccess(GameStart.Request(f => MiniGameServer.RequestGetInfoPanelFlip(f))));
		MiniGameServer.PanalFlipInfo info = MiniGameServer.GetPanalFlipInfo();
		Assert.Equal(1, info.mFreePlayCount);
		Assert.False(info.mIsRestart);

		Assert.True(BaseServer.IsSuccess(GameStart.Request(f => MiniGameServer.RequestStartPanelFlip(MiniGameServer.eCostType.FREE_PLAY, 0, f))));
		MiniGameServer.PanalFlipData data = MiniGameServer.GetPanalFlipData();
		Assert.Equal(MiniGameServer.ePlayCondition.NEW_GAME, data.mPlayCondition);
		Assert.True(data.mSequenceDataLists.Count >= data.mFlipCount);

		// The first flips, each at the multiplier 1.
		List<int> flips = data.mSequenceDataLists.Select((panel_id, i) => i < data.mFlipCount ? 1 : 0).ToList();
		int score = 0;
		for (int i = 0; i < data.mFlipCount; i++) score += data.mPanelDataLists.Find(p => p.mPanelId == data.mSequenceDataLists[i]).mScore;
		MiniGameServer.PanalFlipRewardData expected = data.mRewardDataLists.Find(r => r.mScoreRangeMin <= score && (r.mScoreRangeMax == 0 || score <= r.mScoreRangeMax));

		Assert.Equal(PanelFlipController.SERVER_DATA_MISS_MATCH, BaseServer.GetResult(GameStart.Request(f => MiniGameServer.RequestFinishPanelFlip(score + 1, flips, f))));
		int presents = UserPresent.GetUserPresentDatas().Count;
		Assert.True(BaseServer.IsSuccess(GameStart.Request(f => MiniGameServer.RequestFinishPanelFlip(score, flips, f))));
		Assert.Equal(expected.mId, MiniGameServer.GetPanalFlipPresentData().mId);
		Assert.Equal(0, MiniGameServer.GetPanalFlipInfo().mFreePlayCount);

		Assert.True(BaseServer.IsSuccess(GameStart.Request(f => GameDataServer.ReqGameData(g2User.mGuid, f))));
		Assert.Equal(presents + 1, UserPresent.GetUserPresentDatas().Count);
		Assert.Contains(UserPresent.GetUserPresentDatas(), p => p.mId == MiniGameServer.GetPanalFlipPresentData().mPresentId);

		// No free play is left, and the gold eggs the info asks for are not there.
		Assert.False(BaseServer.IsSuccess(GameStart.Request(f => MiniGameServer.RequestStartPanelFlip(MiniGameServer.eCostType.FREE_PLAY, 0, f))));
		Assert.Equal(0, g2User.GetUserData().mGoldEgg);
		Assert.False(BaseServer.IsSuccess(GameStart.Request(f => MiniGameServer.RequestStartPanelFlip(MiniGameServer.eCostType.GOLD_EGG_PLAY, MiniGameServer.GetPanalFlipInfo().mUseGoldEggCount, f))));
	}

	/// <summary>The scene asked for in place of the one standing, as Unity loads it: its root, tagged SceneRoot, with SceneRoot.</summary>
	private static GameObject scene(string name)
	{
		GameObject opacity;
		GameObject root = GameStart.Scene(name, "Camera(00)Main/2DOpacity", out opacity);
		root.AddComponent<SceneRoot>();
		return root;
	}

	/// <summary>Runs frames until the condition holds, the player closing each popup the screen opens on the way (the back key).</summary>
	private static bool closingPopups(GameObject root, Func<bool> until)
	{
		PopupController closed = null;
		return GameStart.RunUntil(() =>
		{
			PopupController popup = root.GetComponentInChildren<PopupController>();
			if (popup != null && popup != closed)
			{
				closed = popup;
				BackButtonDispatcher.PopAndExecute();
			}
			return until();
		});
	}

	/// <summary>A button the screen has set up, tapped.</summary>
	private static void tap(Transform parent, string button)
	{
		EventDelegate.Execute(parent.Find(button).GetComponent<UIButton>().onClick);
	}

	[Fact]
	public void PanelFlipRoundPlayedOnTheScreenSendsItsScoreAndGivesTheRewardOfItsRange()
	{
		newUser();
		GameObject root = scene("PanelFlip");
		Transform parent = FirstScene.child(root, "Camera(00)Main/2DOpacity/Panel(00)back/ObjectParent").transform;
		root.AddComponent<MiniGameManager>();
		PanelFlipController controller = root.AddComponent<PanelFlipController>();
		Assert.True(GameStart.RunUntil(() => parent.Find("GameTitle(Clone)/Buttons/ButtonPlayFree") != null));
		int from = GameStart.Server.Calls.Count;

		// A free play from the title; the panels tapped in order until no flip is left, each
		// scoring at the multiplier the panel before it set (NEXT_PANEL_SCORE_MULTI, type 2).
		tap(parent, "GameTitle(Clone)/Buttons/ButtonPlayFree");
		Assert.True(GameStart.RunUntil(controller.IsCanFlip));
		MiniGameServer.PanalFlipData data = MiniGameServer.GetPanalFlipData();
		PanelFlipPanel[] panels = parent.GetComponentsInChildren<PanelFlipPanel>();
		int score = 0, multi = 1;
		for (int i = 0; controller.IsCanFlip(); i++)
		{
			tap(panels[i].transform, "TransformObject/Anim/Back/Sprite");
			Assert.True(GameStart.RunUntil(() => !panels[i].IsFlipNow()));
			MiniGameServer.PanalFlipPanelData panel = data.mPanelDataLists.Find(p => p.mPanelId == data.mSequenceDataLists[i]);
			score += panel.mScore * multi;
			multi = panel.mFuncType1 == 2 ? panel.mFuncData1 : 1;
		}

		// The finish accepted with that score; its range's reward is in the box.
		Assert.True(GameStart.RunUntil(() => parent.Find("GameResult(Clone)") != null));
		Assert.Equal(1, GameStart.CallCount("mini_game/panel_flip_finish", from));
		Assert.Equal(score.ToString(), parent.Find("GameResult(Clone)/ResultPoint/LabelValue").GetComponent<UILabel>().text);
		MiniGameServer.PanalFlipRewardData reward = MiniGameServer.GetPanalFlipPresentData();
		Assert.Equal(data.mRewardDataLists.Find(r => r.mScoreRangeMin <= score && (r.mScoreRangeMax == 0 || score <= r.mScoreRangeMax)).mId, reward.mId);
		Assert.True(BaseServer.IsSuccess(GameStart.Request(f => GameDataServer.ReqGameData(g2User.mGuid, f))));
		Assert.Contains(UserPresent.GetUserPresentDatas(), p => p.mId == reward.mPresentId);

		// The result's share: the screen is captured (the header's PR hidden meanwhile, its capture
		// decoration beside the header), then the share popup opens.
		tap(parent, "GameResult(Clone)/Buttons/ButtonShare/Sprite");
		Assert.False(HeaderAccessor.bottom_PR.activeSelf);
		Assert.NotNull(HeaderAccessor.panelObject.transform.Find("CaptureDecoObjParent/CaptureDeco(Clone)"));
		PopupDiscoverShare share = openedPopup<PopupDiscoverShare>();
		Assert.True(HeaderAccessor.bottom_PR.activeSelf);
		// Closed, it gives the result's buttons back.
		BackButtonDispatcher.PopAndExecute();
		Assert.True(GameStart.RunUntil(() => share == null));
		Assert.True(parent.Find("GameResult(Clone)/Buttons").gameObject.activeSelf);
	}

	[Fact]
	public void HideAndSeekPlacedEggIsFoundOnceWithItsPresentAndAnEggNeverPlacedIsRefused()
	{
		newUser();
		DataHideSeek.DataEgg egg = DataHideSeek.LotteryEgg(DataHideSeek.GetPlaceIds()[0]);
		Assert.NotNull(egg);
		Assert.False(BaseServer.IsSuccess(GameStart.Request(f => EggServer.RequestHideSeekDiscover(egg.mId, egg.mEggId, f))));

		Assert.True(BaseServer.IsSuccess(GameStart.Request(f => EggServer.RequestHideSeekAppearance(new List<int> { egg.mEggId }, f))));
		int presents = UserPresent.GetUserPresentDatas().Count;
		Assert.True(BaseServer.IsSuccess(GameStart.Request(f => EggServer.RequestHideSeekDiscover(egg.mId, egg.mEggId, f))));
		Assert.Equal(1, UserEgg.GetEggDataById(egg.mEggId).mHideSeekDiscover);
		// The find's present, and the present of the hide-and-seek achievement it clears.
		Assert.Equal(presents + 2, UserPresent.GetUserPresentDatas().Count);
		Assert.NotNull(UserPresent.GetReceivePresentData());

		Assert.False(BaseServer.IsSuccess(GameStart.Request(f => EggServer.RequestHideSeekDiscover(egg.mId, egg.mEggId, f))));
		Assert.Equal(1, UserEgg.GetEggDataById(egg.mEggId).mHideSeekDiscover);
	}

	[Fact]
	public void HomeReformSetsAnOwnedItemAndRefusesOneNotOwned()
	{
		newUser();
		List<UserItem.Data> reforms = UserItem.GetItemDatas(DataItem.eITEM_CATEGORY.REFORM);
		Assert.NotEmpty(reforms);
		int owned = reforms[0].mItemId;
		DataAchieve.Data achieve = DataAchieve.GetAchieveDatas(DataAchieve.eACHIEVE_TYPE.PARTICULAR_REFORM).Find(a => a.mCondition == owned);

		// The reform scene, as Unity loads it: its page, and the row prefab the controller holds.
		GameObject root = scene("Reform");
		GameObject page = FirstScene.child(root, "Camera(00)Main/2DTranspearency/Panel(01)");
		FirstScene.child(page, "Current/NameValue").AddComponent<UILabel>();
		FirstScene.child(page, "Current/Icons/Icon").AddComponent<UISprite>();
		Transform grid = FirstScene.child(page, "ContentsList/Panel(10)List/Grid").transform;
		grid.gameObject.AddComponent<UIGrid>();
		root.AddComponent<ReformManager>();
		ReformController controller = root.AddComponent<ReformController>();
		typeof(ReformController).GetField("ReformContent", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(controller, Resources.Load<GameObject>("Scenes/Reform/ReformContent"));
		Assert.True(GameStart.RunUntil(() => controller.IsInitialized));
		Assert.Equal(DataItem.GetItemDatas(DataItem.eITEM_CATEGORY.REFORM).Count(d => d.mDispFlag), grid.childCount);

		// A locked item's row opens its menu with the select disabled.
		tap(grid.GetChild(1), "TransformObject/Button");
		Assert.False(openedPopup<ReformPopupChangeConfirm>().transform.Find("TransformObject/ButtonSelect").GetComponent<UIButton>().isEnabled);
		BackButtonDispatcher.PopAndExecute();
		Assert.True(GameStart.RunUntil(() => UnityEngine.Object.FindObjectOfType<ReformPopupChangeConfirm>() == null));
		// The owned item's row opens its menu; its select sets the item, and the row shows it selected.
		tap(grid.GetChild(0), "TransformObject/Button");
		tap(openedPopup<ReformPopupChangeConfirm>().transform, "TransformObject/ButtonSelect");
		Assert.True(GameStart.RunUntil(() => g2User.GetUserData().mReformItemId == owned));
		openedPopup<PopupCommon>();
		Assert.True(grid.Cast<Transform>().Single(row => row.gameObject.activeSelf && row.Find("TransformObject/Button/Selected").gameObject.activeSelf).Find("TransformObject/Button/Get").gameObject.activeSelf);
		Assert.True(UserAchieve.IsAchieveClear(achieve.mId));

		DataItem.Data not_owned = DataItem.GetItemDatas(DataItem.eITEM_CATEGORY.REFORM).Find(d => UserItem.GetItemDataById(d.mId) == null);
		Assert.False(BaseServer.IsSuccess(GameStart.Request(f => ReformServer.RequestSetReform(not_owned.mId, f))));
		Assert.Equal(owned, g2User.GetUserData().mReformItemId);
	}

	[Fact]
	public void SoySauceHeavenBeginsFromItsDropAndAddsItsGpToThePlayLog()
	{
		newUser();
		GlobalObject global = GameObject.Find("Global").GetComponent<GlobalObject>();
		// The tutorials that the home opens are over.
		for (int flag = 0; flag <= 7; flag++) global.cacheSave.SetFlagValue(StaticDataLoader.GetTutorialFlagNameById(flag), 1);
		GameObject root = TutorialTests.home();
		GameEggTable table = root.GetComponentInChildren<GameEggTable>();
		Assert.True(GameStart.RunUntil(() => table.IsInitialized));

		// Drops drawn by the served weights until the heaven's comes; an ordinary drop on the way is taken.
		bool taken = false, begun = false;
		Assert.True(GameStart.RunUntil(() =>
		{
			SoySauce drop = root.GetComponentInChildren<SoySauce>();
			if (drop == null) taken = false;
			else if (!taken) { taken = true; drop.OnClickSoySauce(); }
			return begun || (begun = !table.IsSoySoucePororing() && table.SoySoucePororing(0));
		}));
		SoySauceHeaven heaven = root.GetComponentInChildren<SoySauceHeaven>();
		Assert.True(heaven.IsHeaven);

		// The fallen items come down; one taken adds its GP to the play log, counted once.
		CacheSave.Data.PlayLog log = global.cacheSave.GetPlayLog();
		int gp = log.mSoySauceGP, count = log.mSoySauceCount;
		SoySauceHeavenAnim item = null;
		Assert.True(GameStart.RunUntil(() => (item = heaven.GetComponentInChildren<SoySauceHeavenAnim>()) != null));
		Assert.True(GameStart.RunUntil(() =>
		{
			item.SendMessage("get");
			return log.mSoySauceCount != count;
		}));
		Assert.Equal(gp + (int)(g2User.GetUserData().mGpData.mSoySauceGP * heaven.EventRate), log.mSoySauceGP);
		Assert.Equal(count + 1, log.mSoySauceCount);
	}

	/// <summary>The popup of the type open in the scene, once it is there.</summary>
	private static T openedPopup<T>() where T : Component
	{
		Assert.True(GameStart.RunUntil(() => UnityEngine.Object.FindObjectOfType<T>() != null));
		return UnityEngine.Object.FindObjectOfType<T>();
	}

	[Fact]
	public void TheHomeStartShowsThePureAdBannerAndTheInterstitialAndTheTvAdWithNoAdToShowStillGivesTheReward()
	{
		newUser();
		GlobalObject global = GameObject.Find("Global").GetComponent<GlobalObject>();
		// A player past the first tutorials who has read the announcements.
		foreach (int flag in new[] { 0, 1, 2 }) global.cacheSave.SetFlagValue(StaticDataLoader.GetTutorialFlagNameById(flag), 1);
		foreach (DataInformation.Data info in DataInformation.GetInformationDatas()) global.cacheSave.SetNewInfoRead(info.mId);
		int from = GameStart.Server.Calls.Count;

		// The home start: the pure ad's banner at the foot, and the interstitial asked for, whose popup opens.
		GameObject home = TutorialTests.home();
		PopupPureAdvertisement ad = openedPopup<PopupPureAdvertisement>();
		Assert.Equal(1, GameStart.CallCount("ad/get_pure_advertisement", from));
		Assert.Equal(DataPureAd.GetInterStitialPureAdData().mTitle, ad.transform.Find("TransformObject/LabelTitle").GetComponent<UILabel>().text);
		UISprite banner = GameObject.Find("BannerManager").transform.Find("PureAdBannerAnchor/Banner").GetComponent<UISprite>();
		Assert.True(banner.gameObject.activeSelf);
		Assert.Equal(DataPureAd.GetBannerPureAdDatas()[0].mAdId.ToString(), banner.spriteName);
		// The banner tapped opens its link, with its analytics event.
		AndroidJavaObject.Clear();
		banner.SendMessage("OnClick");
		Assert.Contains(DataPureAd.GetBannerPureAdDatas()[0].mUrl, Application.openedURLs);
		Assert.Contains(AndroidJavaObject.created, o => o.calls.Any(c => c.methodName == "setKey1" && (string)c.args[0] == "フッターバナークリック"));
		ad.OnClickClose();
		Assert.True(GameStart.RunUntil(() => ad == null));

		GameObject tv = new GameObject("TV");
		FirstScene.child(tv, "TransformObject/Button/DisplayOn");
		FirstScene.child(tv, "TransformObject/Button/DisplayOff");
		tv.AddComponent<TelevisionController>();
		Engine.RunFrame(1f / 30f);
		int rest = global.cacheSave.PlayTVRestNum;
		int gold_egg = g2User.GetUserData().mGoldEgg;
		from = GameStart.Server.Calls.Count;

		// Yes to the TV's offer: no network has an ad, so the reward comes at once.
		tv.SendMessage("onTapTV");
		openedPopup<PopupAdMovie>().SendMessage("onTapPlay");
		openedPopup<PopupPresent>();
		Assert.Equal(rest - 1, global.cacheSave.PlayTVRestNum);
		Assert.Equal(gold_egg + 1, g2User.GetUserData().mGoldEgg);
		Assert.Equal(1, GameStart.CallCount("ad/ad_reward_receive", from));

		// The present closed, the TV offers again; no ends the flow.
		BackButtonDispatcher.PopAndExecute();
		Assert.True(GameStart.RunUntil(() => UnityEngine.Object.FindObjectOfType<PopupPresent>() == null));
		openedPopup<PopupAdMovie>().SendMessage("onTapCancel");
		Assert.True(GameStart.RunUntil(() => !SceneManager.Search().sceneRoot.IsOpenPopup()));
		Assert.True(GameStart.RunUntil(() => GameStart.CallCount("ad/movie_ad_log_datas", from) == 2));

		// To the kitchen side: the home's popup banner opens (its network has no ad to show).
		home.GetComponentInChildren<HomeMoveController>().MoveLeft();
		PopupAdBanner popup_banner = null;
		Assert.True(GameStart.RunUntil(() => (popup_banner = UnityEngine.Object.FindObjectOfType<PopupAdBanner>()) != null && popup_banner.IsIdle()));
	}
}
