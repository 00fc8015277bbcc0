using System;
using ServerStandIn;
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
}
