using System.Linq;
using UnityEngine;
using Xunit;
using static FirstScene;

/// <summary>
/// Gacha draws, shop purchases, gold-egg purchases and the silver-egg exchange, from the start
/// through the client's own classes against the game server's stand-in.
/// </summary>
public class GachaShopTests
{
	/// <summary>The shop scene, with the objects ShopManager finds, run until it has loaded.</summary>
	internal static ShopManager openShop()
	{
		GameObject manager;
		GameObject root = GameStart.Scene("Shop", "Camera(00)Main/2DOpacity/Panel(00)back/ShopManager", out manager);
		child(manager, "ShopList/Panel(03)List").AddComponent<UIScrollView>();
		child(manager, "ShopList/Panel(03)List/Grid").AddComponent<UIGrid>();
		foreach (string tab in new[] { "Purchase", "CookItem", "UsefulItem", "Reform", "CookGradeUp", "Okazu", "ItemChange" })
		{
			child(manager, "ShopIndex/ShopIndexList/" + tab).AddComponent<ButtonShopTab>();
			child(manager, "ShopIndex/ShopIndexList/" + tab + "/Button").AddComponent<BoxCollider>();
		}
		child(manager, "ShopIndex/ShopIndexList/ItemChangeNotOpen");
		manager.AddComponent<ShopManager>();
		root.AddComponent<SceneRoot>();
		SceneShop scene = root.AddComponent<SceneShop>();
		Assert.True(GameStart.RunUntil(() => scene.IsLoaded));
		return manager.GetComponent<ShopManager>();
	}

	/// <summary>The gacha scene, with the objects GachaManager finds, run until its courses have come.</summary>
	private static GachaManager openGacha()
	{
		GameObject manager;
		GameObject root = GameStart.Scene("Gacha", "Camera(00)Main/2DOpacity/Panel(00)back/GachaManager", out manager);
		child(manager, "Buttons/Grid").AddComponent<UIGrid>();
		foreach (string button in new[] { "01_ButtonTicket", "02_ButtonGold", "03_ButtonFree", "04_ButtonGP", "05_ButtonGoldrRpetition" })
		{
			child(manager, "Buttons/Grid/" + button).AddComponent<UISprite>();
			child(manager, "Buttons/Grid/" + button).AddComponent<BoxCollider>();
			child(manager, "Buttons/Grid/" + button).AddComponent<UIButton>();
		}
		foreach (string label in new[] { "02_ButtonGold/Label", "03_ButtonFree/Label", "04_ButtonGP/Label", "04_ButtonGP/GpRest", "01_ButtonTicket/TicketRest/Value", "05_ButtonGoldrRpetition/PonValue", "05_ButtonGoldrRpetition/Label" })
		{
			child(manager, "Buttons/Grid/" + label).AddComponent<UILabel>();
		}
		child(manager, "Buttons/Grid/01_ButtonTicket/ParentTicket/Ticket").AddComponent<UISprite>();
		child(manager, "Buttons/Grid/01_ButtonTicket/Mask");
		child(manager, "Information/LabelInformation").AddComponent<UILabel>();
		child(manager, "Information/LabelGachaName").AddComponent<UILabel>();
		foreach (string name in new[] { "Buttons/ButtonDetail", "Buttons/ButtonArowLeft", "Buttons/ButtonArowRight", "GachaBlinder", "GachaCourseSelect/CourseSprites", "GachaCourseSelect/CourseRotateObjects" }) child(manager, name);
		child(manager, "GachaCourseSelect").AddComponent<GachaCourseSelect>();
		child(manager, "SkipParent/SkipButton").AddComponent<GachaButtonSkip>();
		child(manager, "Buttons/ButtonTapjoyOfferWall").AddComponent<ButtonTapjoyOfferWall>();
		child(manager, "GachaAction").AddComponent<GachaAction>();
		child(manager, "GachaAnim").AddComponent<GachaAnim>();
		GachaManager gacha = manager.AddComponent<GachaManager>();
		root.AddComponent<SceneRoot>();
		root.AddComponent<SceneGacha>();
		Assert.True(GameStart.RunUntil(() => gacha.GetCurrentCourse() != null));
		return gacha;
	}

	/// <summary>The draw's performance: its handle pressed and let go, run until its result popup is idle.</summary>
	private static PopupGachaResult drawn(GachaManager gacha)
	{
		Assert.True(GameStart.RunUntil(() => gacha.GetComponentInChildren<GachaActionCollider>() != null));
		GachaAction action = gacha.GetComponentInChildren<GachaAction>();
		action.OnPress(true);
		action.OnPress(false);
		PopupGachaResult popup = null;
		Assert.True(GameStart.RunUntil(() => (popup = Object.FindObjectOfType<PopupGachaResult>()) != null && popup.IsIdle()));
		return popup;
	}

	[Fact]
	public void AGachaDrawPaidInGoldEggsGivesThePrizeOnceAndGoesOnThroughTheContinuePopup()
	{
		GameStart.NewDevice();
		GlobalObject global = GameStart.Start();
		GameStart.ReceivePresent((int)UserPresent.eCONTENT_TYPE.GOLD_EGG, 0, 20);
		GachaManager gacha = openGacha();
		GachaTypes.GachaCourseInfo course = gacha.GetCurrentCourse();

		// The gold button's confirmation draws; the prize is given once.
		string track_number = GachaServer.CreateTrackNumber();
		gacha.GachaExecute(GachaTypes.eGachaPriceType.GOLD);
		PopupGachaResult result = drawn(gacha);
		GachaTypes.GachaResultData.Item prize = Assert.Single(Assert.Single(global.userGacha.gachaResults).items);
		Assert.Equal(prize.value, UserItem.GetItemDataById(prize.item_id).mNum);
		Assert.Equal(20 - course.price_gold_egg, g2User.GetUserData().mGoldEgg);
		Assert.Null(GachaServer.GetResultData());

		// Payable again: OK offers to go on, and going on draws again at the same price.
		result.OnClickOK();
		PopupGachaContinue go_on = null;
		Assert.True(GameStart.RunUntil(() => (go_on = Object.FindObjectOfType<PopupGachaContinue>()) != null && go_on.IsIdle()));
		Assert.True(go_on.transform.Find("TransformObject/Base/ButtonGold").gameObject.activeSelf);
		// A draw's track number is its second: the next one is drawn in another (the performance lasts longer).
		Assert.True(GameStart.RunUntil(() => GachaServer.CreateTrackNumber() != track_number));
		go_on.OnClickContinue();
		Assert.True(GameStart.RunUntil(() => global.userGacha.gachaResults.Count == 2));
		Assert.Equal(20 - 2 * course.price_gold_egg, g2User.GetUserData().mGoldEgg);
		Assert.NotSame(result, drawn(gacha));

		// A 10-draw: each egg shows its prize as its clip ends; the first's result skipped, the
		// others show by themselves and the result ends, every prize listed.
		GameStart.ReceivePresent((int)UserPresent.eCONTENT_TYPE.GOLD_EGG, 0, course.price_repetition);
		gacha = openGacha();
		track_number = GachaServer.CreateTrackNumber();
		Assert.True(GameStart.RunUntil(() => GachaServer.CreateTrackNumber() != track_number));
		gacha.GachaExecute(GachaTypes.eGachaPriceType.REPETITION);
		drawn(gacha).OnClickSkip();
		PopupGachaResultRepetition ten = Object.FindObjectOfType<PopupGachaResultRepetition>();
		Assert.True(GameStart.RunUntil(() => ten.transform.Find("TransformObject/Buttons/ButtonNext").gameObject.activeSelf));
		Assert.Equal(20 - 2 * course.price_gold_egg, g2User.GetUserData().mGoldEgg);
		GachaTypes.GachaResultData.Item[] prizes = global.userGacha.gachaResults.Last().items.ToArray();
		Assert.Equal(course.repetition_num, prizes.Length);
		Assert.Equal(prizes, ten.GetComponentsInChildren<ResultRepetitionEgg>().Select(e => e.data));
	}

	[Fact]
	public void AShopPurchaseIsPaidWithThePlayLogAndOneThatCantBePaidChangesNothing()
	{
		GameStart.NewDevice();
		GlobalObject global = GameStart.Start();
		// The shop tutorial's item, its price tapped in as the tutorial does.
		DataItem.Data item = DataItem.GetItemDataByEffType((int)DataItem.eEFF_TYPE.TAP_GP_RATE_UP);
		DataShop.Data line = DataShop.GetShopDataByItemId(item.mId);
		global.cacheSave.AddGpPlayLogTap(line.mPrice);
		int gp = global.cacheSave.GetNowTotalGP();

		// Past the shop tutorial (its dictionary key held), the shop scene: its line's row in its
		// category's list opens the line's buy popup, and its buy button.
		GameStart.ReceivePresent((int)UserPresent.eCONTENT_TYPE.ITEM, DataItem.GetItemDataByEffType((int)DataItem.eEFF_TYPE.DICTIONARY_OPEN).mId, 1);
		ShopManager shop = openShop();
		shop.ChangeTab((DataShop.eCATEGORY)line.mCategory);
		ButtonShopItem row = shop.GetComponentsInChildren<ButtonShopItem>().Single(b => b.name.EndsWith("_" + line.mId.ToString("D3")));
		Assert.Equal(DataShop.GetShopDatas((DataShop.eCATEGORY)line.mCategory).Count, row.transform.parent.childCount);
		row.OnClick();
		PopupBuyItem popup = UnityEngine.Object.FindObjectOfType<PopupBuyItem>();
		Assert.True(GameStart.RunUntil(() => popup.IsIdle()));
		Assert.Equal(line.mTitle, Common.ComponentFindChild<UILabel>(popup.gameObject, "TransformObject/LabelName").text);
		EventDelegate.Execute(Common.ComponentFindChild<UIButton>(popup.gameObject, "TransformObject/Purchaseable/ButtonPurchase").onClick);
		Assert.True(GameStart.RunUntil(() => UserItem.IsHave(item.mId)));
		Assert.Equal(gp - line.mPrice, global.cacheSave.GetNowTotalGP());
		Assert.Equal(1, g2User.GetUserData().mTapCnt);

		// No gold eggs: nothing bought, the play log neither counted nor cleared.
		DataShop.Data gold_line = DataShop.GetShopDatas().Find(d => d.mPayType == (int)DataShop.ePAY_TYPE.GOLD_EGG);
		global.cacheSave.AddGpPlayLogTap(10);
		Assert.False(BaseServer.IsSuccess(GameStart.Request(done => ShopServer.RequestBuyShopItem(gold_line.mId, done))));
		Assert.True(BaseServer.IsSuccess(GameStart.Request(done => UserServer.ReqGetUserData(done))));
		Assert.False(UserItem.IsHave(gold_line.mContentData[0].mContentId));
		Assert.Equal(gp - line.mPrice, g2User.GetUserData().mGp);
		Assert.Equal(1, g2User.GetUserData().mTapCnt);
		Assert.Equal(10, global.cacheSave.GetPlayLog().mTapGP);

		// A trade the user can't pay: its error confirmed, the trade popup closes with its back key.
		int back_entries = BackButtonDispatcher.Count();
		PopupItemTrade trade = Resources.Load<PopupController>("Panels/PopupItemTrade").OpenByChildAndGetInstance().GetComponent<PopupItemTrade>();
		trade.Init(shop, DataTrade.GetTradeDataById(4001));
		Assert.True(GameStart.RunUntil(() => trade.IsIdle()));
		trade.OnClickBuyButton();
		PopupConnectionError error = null;
		Assert.True(GameStart.RunUntil(() => (error = UnityEngine.Object.FindObjectOfType<PopupConnectionError>()) != null));
		error.SendMessage("onTapOk");
		Assert.True(GameStart.RunUntil(() => trade == null));
		Assert.Equal(back_entries, BackButtonDispatcher.Count());
	}

	[Fact]
	public void AGoldEggPurchaseTheStoreDoesNotPayAddsNothingAndCanBeTriedAgain()
	{
		GameStart.NewDevice();
		GameStart.Start();
		int from = GameStart.Server.Calls.Count;
		PopupPurchase popup = Resources.Load<PopupController>("Panels/PopupPurchase").OpenByChildAndGetInstance().GetComponent<PopupPurchase>();
		popup.Init(null);
		Assert.True(GameStart.RunUntil(() => popup.IsIdle()));
		GameObject button = popup.GetComponentInChildren<ButtonPurchaseItem>().gameObject;

		for (int tried = 1; tried <= 2; tried++)
		{
			button.SendMessage("OnClick");
			// The connection shows until the store has answered.
			Assert.True(ConnectionPanel.IsAnimPlaying());
			Assert.True(GameStart.RunUntil(() => !ConnectionPanel.IsAnimPlaying()));
			Assert.True(IAPHelper.IsReady());
			Assert.Equal(tried, GameStart.CallCount("payment/buy_jewel_before", from));
		}
		Assert.Equal(0, GameStart.CallCount("payment/buy_jewel", from));
		Assert.Equal(0, g2User.GetUserData().mGoldEgg);
		Assert.False(UserPurchase.IsReceiptFile());
	}

	[Fact]
	public void TheSilverEggExchangeGivesTheGoldEggsTheRateSays()
	{
		GameStart.NewDevice();
		GlobalObject global = GameStart.Start();
		int rate = StaticDataLoader.GetConstantById((int)Constants.eConstants.EXCHANGE_SILVER_EGG_COUNT_MAX);
		GameStart.ReceivePresent((int)UserPresent.eCONTENT_TYPE.SILVER_EGG, 0, rate * 2 + 1);
		Assert.True(BaseServer.IsSuccess(GameStart.Request(done => UserServer.ReqGetUserData(done))));

		// The home's check once the silver eggs reach the rate: the exchange's announcement opens and exchanges.
		global.userAnnounce.ReserveAnnounce(CacheSave.eAnnounceType.SILVER_EGG_EXCHANGE, rate, g2User.GetUserData().mSilverEgg);
		Assert.True(global.userAnnounce.CheckPopupAnnounce(UserAnnounce.eAnnouncePlace.HOME));
		PopupAnnounceExSilverEgg popup = GameObject.Find("PopupAnnounceExSilverEgg").GetComponent<PopupAnnounceExSilverEgg>();
		Assert.True(GameStart.RunUntil(() => popup.IsIdle()));

		Assert.Equal(2, JewelServer.GetExchangeGoldEggCount());
		Assert.Equal(2, g2User.GetUserData().mGoldEgg);
		Assert.Equal(1, g2User.GetUserData().mSilverEgg);
	}
}
