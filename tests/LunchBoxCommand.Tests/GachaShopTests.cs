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

	[Fact]
	public void AGachaDrawPaidInGoldEggsGivesThePrizeOnce()
	{
		GameStart.NewDevice();
		GameStart.Start();
		GameStart.ReceivePresent((int)UserPresent.eCONTENT_TYPE.GOLD_EGG, 0, 20);

		Assert.True(BaseServer.IsSuccess(GameStart.Request(done => GachaServer.Request(GachaServer.eRequestType.COURSE, GachaServer.CreateCourseRequestParam(g2User.mGuid), done))));
		GachaTypes.GachaCourseInfo course = GachaServer.GetGachaCourseDatas().gachaCourseInfos.Find(c => c.price_gold_egg > 0);

		string price_type = ((int)GachaTypes.eGachaPriceType.GOLD).ToString();
		Assert.True(BaseServer.IsSuccess(GameStart.Request(done => GachaServer.Request(GachaServer.eRequestType.EXECUTE,
			GachaServer.CreateResultRequestParam(g2User.mGuid, course.course_id.ToString(), price_type, GachaServer.CreateTrackNumber()), done))));
		GachaTypes.GachaResultData result = GachaServer.GetResultData();

		GachaTypes.GachaResultData.Item prize = Assert.Single(result.items);
		Assert.Equal(prize.value, UserItem.GetItemDataById(prize.item_id).mNum);
		Assert.Equal(20 - course.price_gold_egg, g2User.GetUserData().mGoldEgg);
		Assert.Null(GachaServer.GetResultData());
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
