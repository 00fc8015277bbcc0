/*
 * Drives the collection side of the game through full runs. Each test starts a fresh device with
 * GameStart, acts through the client's server classes or its screens, and then checks the user's
 * data. Screens are built as a loaded scene would hold them: GameStart.Scene gives the root and a
 * manager node, child supplies the object at each path, and the components the scripts look up are
 * added before the scene scripts that read them. GameStart.RunUntil runs frames until a condition
 * holds, and GameStart.Request returns a request's reply text for BaseServer to read.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using static FirstScene;

/// <summary>
/// The dictionary, achievements, presents, serial codes, items and trades, from the running start
/// through the client's own classes against the game server's stand-in.
/// </summary>
public class CollectionTests
{
	[Fact]
	public void DictionarySceneListsEveryEggWithTheMadeOnesNamedAndCounted()
	{
		GameStart.NewDevice();
		GameStart.Start();
		// Egg 1 comes as a present and counts as made, and its rare serif 4002 is marked. The
		// dictionary should therefore show one made egg and one found serif.
		Assert.True(BaseServer.IsSuccess(GameStart.ReceivePresent(5, 1, 1)));
		Assert.True(BaseServer.IsSuccess(GameStart.Request(done => EggServer.RequestGetNewRareSerif(4002, done))));
		GameObject manager;
		GameObject root = GameStart.Scene("Dictionary", "Camera(00)Main/2DOpacity/Panel(00)back/DictionaryManager", out manager);
		// Every node and component the tabs look up by path is put in place first;
		// DictionaryManager, SceneRoot and SceneDictionary go on last.
		GameObject tab = child(manager, "Tab/TabGudetama");
		child(tab, "Banner/Label").AddComponent<UILabel>();
		child(tab, "DiscoverCount/CurrentValue").AddComponent<UILabel>();
		child(tab, "DiscoverCount/MaxValue").AddComponent<UILabel>();
		child(tab, "ScrollView").AddComponent<UIScrollView>();
		child(tab, "ScrollView/Lists").AddComponent<UIGrid>();
		child(tab, "ScrollView/Lists").AddComponent<DictionaryEggLists>();
		child(tab, "ScrollView/Icons").AddComponent<UITable>();
		child(tab, "ScrollView/Icons").AddComponent<DictionaryEggIcons>();
		tab.AddComponent<DictionaryTabGudetama>();
		GameObject serif_tab = child(manager, "Tab/TabSerif");
		child(serif_tab, "DiscoverCount/CurrentValue").AddComponent<UILabel>();
		child(serif_tab, "DiscoverCount/MaxValue").AddComponent<UILabel>();
		child(serif_tab, "ScrollView").AddComponent<UIScrollView>();
		child(serif_tab, "ScrollView/Grid").AddComponent<UIGrid>();
		serif_tab.AddComponent<DictionaryTabSerif>();
		child(manager, "Tab/Page/Buttons/PageLeft").AddComponent<UIButton>();
		child(manager, "Tab/Page/Buttons/PageRight").AddComponent<UIButton>();
		manager.AddComponent<DictionaryManager>();
		root.AddComponent<SceneRoot>();
		SceneDictionary dictionary = root.AddComponent<SceneDictionary>();
		// The rows are read only after the scene reports it has loaded.
		Assert.True(GameStart.RunUntil(() => dictionary.IsLoaded));

		CollectionItemGudetama[] rows = tab.transform.Find("ScrollView/Lists").GetComponentsInChildren<CollectionItemGudetama>();
		// There is one row per egg datum, made or not. Only egg 1 shows its name and a serif count
		// of 1, every other row shows the placeholder name, and the discover count reads 1.
		Assert.Equal(DataEgg.GetEggDatas(true).Count, rows.Length);
		CollectionItemGudetama made = rows.Single(r => r.EggId == 1);
		Assert.Equal(DataEgg.GetEggDataById(1).mName, Common.ComponentFindChild<UILabel>(made.gameObject, "Button/Name/Value").text);
		Assert.Equal("1", Common.ComponentFindChild<UILabel>(made.gameObject, "Button/Serif/Value").text);
		Assert.All(rows.Where(r => r != made), r => Assert.Equal("？？？", Common.ComponentFindChild<UILabel>(r.gameObject, "Button/Name/Value").text));
		Assert.Equal("1", Common.ComponentFindChild<UILabel>(tab, "DiscoverCount/CurrentValue").text);

		// Switching tabs through the manager fills the serif tab's count, which is 1 for the one
		// rare serif marked above.
		manager.GetComponent<DictionaryManager>().OnClickTabSerifList();
		Assert.Equal("1", Common.ComponentFindChild<UILabel>(serif_tab, "DiscoverCount/CurrentValue").text);
	}

	[Fact]
	public void MadeEggGoesOnTheTableAndItsFirstRareSerifIsMarked()
	{
		GameStart.NewDevice();
		GameStart.Start();
		// Egg 1 (unique serif 4001, rare unique 4002) made: it comes as a present.
		Assert.True(BaseServer.IsSuccess(GameStart.ReceivePresent(5, 1, 1)));

		// Egg 2 was never made, so setting it on the table is refused, while egg 1 is accepted.
		Assert.False(BaseServer.IsSuccess(GameStart.Request(done => EggServer.RequestSetTableEgg(2, done))));
		Assert.True(BaseServer.IsSuccess(GameStart.Request(done => EggServer.RequestSetTableEgg(1, done))));
		Assert.True(BaseServer.IsSuccess(GameStart.Request(done => EggServer.RequestGetNewRareSerif(4002, done))));

		Assert.Equal(1, g2User.GetUserData().mTableEggId);
		// Marking 4002 sets the rare unique voice flag only; the unique voice of serif 4001 stays
		// unset.
		Assert.True(UserEgg.GetEggDataById(1).mIsRareUniqueVoice);
		Assert.False(UserEgg.GetEggDataById(1).mIsUniqueVoice);
	}

	[Fact]
	public void PlayLogReachingAClientCountedAchievementClearsItOnceAndPutsItsPresentInTheBox()
	{
		GameStart.NewDevice();
		GlobalObject global = GameStart.Start();
		// Ten logged taps reach the client-counted achievement before any request is made.
		for (int i = 0; i < 10; i++) global.cacheSave.AddGpPlayLogTap(10);
		Assert.True(UserAchieve.CheckClientClearAchieve(global.cacheSave));

		Assert.True(BaseServer.IsSuccess(GameStart.Request(done => AchieveServer.RequestClientAchieveClear(done))));

		// The clear request moves the play log's ten taps into the user's tap count and empties
		// the log.
		Assert.Equal(10, g2User.GetUserData().mTapCnt);
		Assert.Equal(0, global.cacheSave.GetTapCountPlayLog());
		Assert.True(UserAchieve.IsAchieveClear(4001));
		// The daily one (100 GP) waits for the level that opens the daily achievements.
		Assert.False(UserAchieve.IsAchieveClear(4003));
		Assert.Equal("たまごを10回タップする", Assert.Single(UserPresent.GetUserPresentDatas()).mTitle);

		// One more tap and another clear request still leave a single present, because 4001 is not
		// cleared twice.
		global.cacheSave.AddGpPlayLogTap(10);
		Assert.True(BaseServer.IsSuccess(GameStart.Request(done => AchieveServer.RequestClientAchieveClear(done))));
		Assert.Single(UserPresent.GetUserPresentDatas());

		// The first clear's announce, over the discover popup (the cooking's end reserves it and
		// opens the popup), unlocks the challenges: its close opens the challenge induction, and the
		// next home shows the trophy.
		string unlock = StaticDataLoader.GetTutorialFlagNameById((int)TSceneIds.eFlagID.CHALLENGE_FIRST_CLEAR);
		Assert.Equal(0, global.cacheSave.GetFlagValue(unlock));
		global.userAnnounce.ReserveAnnounce(CacheSave.eAnnounceType.ACHIEVEMENT_CLEAR, 4001);
		PopupDiscover discover = Resources.Load<PopupDiscover>("Panels/PopupDiscover").OpenByChildAndGetInstance().GetComponent<PopupDiscover>();
		PopupAnnounceAchievement announce = null;
		// Each frame clicks the discover popup's close button until the reserved achievement
		// announce shows.
		Assert.True(GameStart.RunUntil(() =>
		{
			discover.ClickCloseButton();
			return (announce = UnityEngine.Object.FindObjectOfType<PopupAnnounceAchievement>()) != null;
		}));
		// The challenge flag is set while the announce is still open, before it is closed.
		Assert.True(GameStart.RunUntil(() => global.cacheSave.GetFlagValue(unlock) == 1));
		announce.Close();
		Assert.True(GameStart.RunUntil(() => GameObject.Find("TSceneChallengeInductionStart") != null));
		GameObject trophy = TutorialTests.home().transform.Find(TutorialTests.KITCHEN + "/ObjectTrophy").gameObject;
		trophy.SetActive(false);	// as the scene holds it, until the home shows it
		Assert.True(GameStart.RunUntil(() => trophy.activeSelf));

		// The achievement scene: a slot a shown achievement, the cleared one marked.
		GameObject manager;
		GameObject root = GameStart.Scene("Achievement", "Camera(00)Main/2DOpacity/Panel(00)back/AchievementManager", out manager);
		// Both tabs need the same nodes: the limit and count labels, the scroll view with its grid
		// and end marker, the scroll bar, and the daily button's new icon.
		foreach (string tab in new[] { "TabUsually", "TabDaily" })
		{
			GameObject go = child(manager, "Tab/" + tab);
			foreach (string label in new[] { "Limit/Value", "DiscoverCount/MaxValue", "DiscoverCount/CurrentValue" }) child(go, label).AddComponent<UILabel>();
			child(go, "ScrollView").AddComponent<UIScrollView>();
			child(go, "ScrollView/Grid").AddComponent<UIGrid>();
			child(go, "ScrollView/Grid/End_Empty");
			child(go, "ScrollBar").AddComponent<UIScrollBar>();
			child(go, "ButtonChangeDaily/NewIcon");
			go.AddComponent<AchievementTab>();
		}
		// Each page kind, challenge and daily, has its own node under both arrow buttons and its
		// own current and max labels.
		foreach (string page in new[] { "Challenge", "Daily" })
		{
			child(manager, "Tab/Page/Buttons/PageRight/" + page);
			child(manager, "Tab/Page/Buttons/PageLeft/" + page);
			child(manager, "Tab/Page/PageCount/" + page + "/CurrentValue").AddComponent<UILabel>();
			child(manager, "Tab/Page/PageCount/" + page + "/MaxValue").AddComponent<UILabel>();
		}
		manager.AddComponent<AchievementManager>();
		root.AddComponent<SceneRoot>();
		SceneAchievement achievement = root.AddComponent<SceneAchievement>();
		Assert.True(GameStart.RunUntil(() => achievement.IsLoaded));

		AchievementSlot[] slots = manager.transform.Find("Tab/TabUsually/ScrollView/Grid").GetComponentsInChildren<AchievementSlot>();
		// There is one slot per category-1 achievement, and exactly one of them is cleared. Its
		// number label is the display id padded to four digits, so an id of 7 reads 0007.
		Assert.Equal(DataAchieve.GetAchieveDatas(DataAchieve.eACHIEVE_TYPE.UNKNOWN).Count(a => a.mCategory == 1), slots.Length);
		AchievementSlot cleared = Assert.Single(slots, s => s.IsClear());
		Assert.Equal(DataAchieve.GetAchieveDataById(4001).mDispId.ToString("D4"), Common.ComponentFindChild<UILabel>(cleared.gameObject, "Button/Number/Value").text);
		Assert.True(cleared.transform.Find("Button/Slider/Clear").gameObject.activeSelf);

		// Soy sauce counts toward 4002 (3 soy sauces) once, wherever its play log goes: 2 with the
		// clear, 1 with another request; the rows fetched again, the client asks for its clear.
		for (int i = 0; i < 2; i++) global.cacheSave.AddGpPlayLogSoySauce(10);
		// The two soy sauces logged so far go with this clear, and 4002 needs three, so it stays
		// uncleared.
		Assert.True(BaseServer.IsSuccess(GameStart.Request(done => AchieveServer.RequestClientAchieveClear(done))));
		Assert.False(UserAchieve.IsAchieveClear(4002));
		global.cacheSave.AddGpPlayLogSoySauce(10);
		// Table egg 0 is accepted here, unlike the never-made egg 2 earlier.
		Assert.True(BaseServer.IsSuccess(GameStart.Request(done => EggServer.RequestSetTableEgg(0, done))));
		Assert.True(BaseServer.IsSuccess(GameStart.Request(done => AchieveServer.RequestUserAchieveDatas(done))));
		Assert.True(UserAchieve.CheckClientClearAchieve(global.cacheSave));
		Assert.True(BaseServer.IsSuccess(GameStart.Request(done => AchieveServer.RequestClientAchieveClear(done))));
		Assert.True(UserAchieve.IsAchieveClear(4002));
		// Two presents are now in the box: 4001's and 4002's.
		Assert.Equal(2, UserPresent.GetUserPresentDatas().Count);
	}

	[Fact]
	public void PresentGivenAfterTheStartShowsInTheListAndIsReceivedOnce()
	{
		GameStart.NewDevice();
		GameStart.Start();
		int gold = g2User.GetUserData().mGoldEgg;
		int id = GameStart.Server.GivePresent(g2User.mGuid, "金のたまご5個", 2, 0, 5);

		GameObject popup = Resources.Load<PopupController>("Panels/PopupOptionInformation").OpenByChildAndGetInstance();
		popup.GetComponent<PopupOptionInformation>().Init(false, false);
		OptionPresent row = null;
		// The list fills over frames, so the test waits for the first OptionPresent row before
		// reading it.
		Assert.True(GameStart.RunUntil(() => (row = popup.GetComponentInChildren<OptionPresent>()) != null));
		Assert.Equal("金のたまご5個", Common.ComponentFindChild<UILabel>(row.gameObject, "Title").text);

		row.OnClickRecievePresent();
		// The wait's own result is not checked; the asserts below check the gold gain of 5 and the
		// empty list.
		GameStart.RunUntil(() => g2User.GetUserData().mGoldEgg != gold);

		Assert.Equal(gold + 5, g2User.GetUserData().mGoldEgg);
		Assert.Empty(UserPresent.GetUserPresentDatas());
		// Receiving the same id again is refused, and the gold stays at its old value plus 5.
		Assert.False(BaseServer.IsSuccess(GameStart.Request(done => PresentServer.RequestRecievePresent(id, PresentServer.eREQUEST_TYPE.DEFAULT, done))));
		Assert.Equal(gold + 5, g2User.GetUserData().mGoldEgg);
	}

	[Fact]
	public void SerialCodeGivesItsPrizeOnceAndOtherCodesAreRefused()
	{
		GameStart.NewDevice();
		GameStart.Start();
		GameObject popup = Resources.Load<PopupController>("Panels/PopupInputPresentCode").OpenByChildAndGetInstance();
		PopupInputPresentCode input = popup.GetComponent<PopupInputPresentCode>();
		input.Init();
		// As typed, spaces around it; the popup cuts the code to its input's character limit.
		Common.ComponentFindChild<UILabel>(popup, "TransformObject/Form/Label").text = " LUNCHBOX4001 ";

		// Submitting sends the code, and the prize arrives as a present once the reply is handled
		// over frames.
		input.OnSubmitInput();
		GameStart.RunUntil(() => UserPresent.GetUserPresentDatas().Count > 0);

		Assert.Equal("シリアルコードの賞品", Assert.Single(UserPresent.GetUserPresentDatas()).mTitle);
		// The same code a second time fails with the server's error text, an unknown code fails
		// too, and the box keeps its single prize.
		string again = GameStart.Request(done => SerialCodeServer.RequestInputSerial("LUNCHBOX4001", done));
		Assert.False(BaseServer.IsSuccess(again));
		Assert.Equal("このコードは使えないか、使用済みです。", BaseServer.GetErrorText(again));
		Assert.False(BaseServer.IsSuccess(GameStart.Request(done => SerialCodeServer.RequestInputSerial("NOSUCHCODE", done))));
		Assert.Single(UserPresent.GetUserPresentDatas());
	}

	[Fact]
	public void BoosterUsedFromTheItemBoxSetsItsEndTimeAndTradeTakesThePaidItemsForItsContent()
	{
		GameStart.NewDevice();
		GameStart.Start();
		GameStart.ReceivePresent(4, 4001, 1);	// GPアップ (30分)
		GameStart.ReceivePresent(4, 4010, 3);	// 交換券

		// Tapping the box's entry opens its use confirmation: Use, then Yes.
		// The box shows the owned count of each entry it holds, and hides the others.
		GameObject box = Resources.Load<PopupController>("Panels/PopupUsefulItem").OpenAndGetInstance();
		// One frame lets the box set up its entries before they are read.
		Engine.RunFrame(1f / 30f);
		ItemBoxContent content = Assert.Single(box.GetComponentsInChildren<ItemBoxContent>());
		Assert.Equal(4001, content.mItemId);
		Assert.Equal("1", Common.ComponentFindChild<UILabel>(content.gameObject, "Number/NumValue").text);
		content.gameObject.SendMessage("OnClick");
		GameObject confirm = GameObject.FindObjectOfType<ItemBoxPopupUseConfirm>().gameObject;
		// The confirm's Use button and the common popup's Yes are pressed by running their onClick
		// delegates, as a tap would.
		EventDelegate.Execute(Common.ComponentFindChild<UIButton>(confirm, "TransformObject/ButtonUse").onClick);
		GameObject yes_no = GameObject.FindObjectOfType<PopupCommon>().gameObject;
		EventDelegate.Execute(Common.ComponentFindChild<UIButton>(yes_no, "TransformObject/ButtonRoot/YesNo/ButtonYes").onClick);
		// Once the owned count of item 4001 drops to 0, the box hides its entry.
		GameStart.RunUntil(() => !content.gameObject.activeSelf);

		Assert.Equal(0, UserItem.GetItemHaveCountById(4001));
		// The booster lasts 30 minutes, so its end time must fall between now plus 29 and now plus
		// 31 minutes. Using it again with none left is refused.
		Assert.InRange(g2User.GetUserData().mGetTapItemUseTime, GameCtrl.GetNowDateTime().AddMinutes(29), GameCtrl.GetNowDateTime().AddMinutes(31));
		Assert.False(BaseServer.IsSuccess(GameStart.Request(done => ItemServer.RequestUseItem(4001, done))));

		// Trade 4001 takes all three tickets (item 4010) and gives one item 101. A second trade
		// with no tickets left is refused, and the 101 count stays 1.
		Assert.True(BaseServer.IsSuccess(GameStart.Request(done => TradeServer.RequestExecutionTrade(4001, done))));
		Assert.Equal(0, UserItem.GetItemHaveCountById(4010));
		Assert.Equal(1, UserItem.GetItemHaveCountById(101));
		Assert.False(BaseServer.IsSuccess(GameStart.Request(done => TradeServer.RequestExecutionTrade(4001, done))));
		Assert.Equal(1, UserItem.GetItemHaveCountById(101));
	}
}
