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
			// The first gold-egg button PopupPurchase lists, tapped once the popup is open.
			PopupPurchase popup = Resources.Load<PopupController>("Panels/PopupPurchase").OpenByChildAndGetInstance().GetComponent<PopupPurchase>();
			popup.Init(null);
			Assert.True(GameStart.RunUntil(popup.IsIdle));
			ButtonPurchaseItem button = popup.GetComponentInChildren<ButtonPurchaseItem>();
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
