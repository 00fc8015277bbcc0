using System;
using ServerStandIn;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

/// <summary>
/// What the game keeps on the device (CacheSave's save file, UserPurchase's receipt file) read back
/// at the next start.
/// </summary>
public class SaveDataTests
{
	private static readonly GameServer sServer = TestSettings.Server;

	[Fact]
	public void SavedProgressComesBackAtTheNextStartAndIsSentToTheServer()
	{
		GameStart.NewDevice();
		GameStart.Start();
		DateTime shown = new DateTime(2026, 5, 1, 12, 30, 0);
		CacheSave.Instance.IsAcceptAgreement = true;
		CacheSave.Instance.SetPopupBannerTimes(shown, 0);
		CacheSave.Instance.ReqSaveLocal();
		Assert.True(GameStart.RunUntil(() => CacheSave.Instance.IsLocal()));

		int from = sServer.Calls.Count;
		GlobalObject global = GameStart.Start();

		Assert.True(global.IsInitialized());
		Assert.True(CacheSave.Instance.IsAcceptAgreement);
		// The saved list replaces the one the save data starts with, rather than adding to it.
		Assert.Equal(shown, CacheSave.Instance.GetPopupBannerTimes(0));
		Assert.Equal(1, GameStart.CallCount("save_data/save", from));

		// What the server kept is what was saved: a restore brings it back.
		CacheSave.Instance.IsAcceptAgreement = false;
		string loaded = null;
		CacheSave.Instance.ReqLoadServer(res => loaded = res);
		Assert.True(GameStart.RunUntil(() => loaded != null));
		Assert.False(CacheSave.Instance.IsClashLoadServer);
		Assert.True(CacheSave.Instance.IsAcceptAgreement);
		Assert.Equal(shown, CacheSave.Instance.GetPopupBannerTimes(0));
	}

	[Fact]
	public void KeptReceiptIsSentAgainAtTheNextStart()
	{
		GameStart.NewDevice();
		GameStart.Start();
		DataPurchase.Data product = DataPurchase.GetPurchaseDatas()[0];
		try
		{
			StandInStore.paysPurchases = true;
			// The gold-egg button as PopupPurchase lists it, tapped once the popup is open.
			PopupPurchase popup = new GameObject("PopupPurchase").AddComponent<PopupPurchase>();
			popup.FinishOpen();
			ButtonPurchaseItem button = ((GameObject)UnityEngine.Object.Instantiate(Resources.Load<GameObject>("Scenes/Shop/ButtonPurchaseItem"))).GetComponent<ButtonPurchaseItem>();
			button.Init(popup, product);
			int bought = sServer.Calls.Count;
			button.SendMessage("OnClick");
			Assert.True(GameStart.RunUntil(() => GameStart.CallCount("payment/buy_jewel", bought) == 1));
		}
		finally
		{
			StandInStore.paysPurchases = false;
		}
		string receipt = UserPurchase.GetReceipt().mReceipt;
		Assert.Contains("StandInStore", receipt);
		Assert.True(UserPurchase.IsReceiptFile());

		int from = sServer.Calls.Count;
		GlobalObject global = GameStart.Start();

		Assert.True(global.IsInitialized());
		Assert.Equal(1, GameStart.CallCount("payment/buy_jewel", from));
		Assert.Equal(product.mProductId, UserPurchase.GetReceipt().mProductId);
		Assert.Equal(receipt, UserPurchase.GetReceipt().mReceipt);
		// Refused again: the receipt stays for a later start.
		Assert.True(UserPurchase.IsReceiptFile());
	}
}
