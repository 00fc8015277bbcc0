/*
 * Tests three parts of the client's user data. A cooking-finish reply, served once by a local
 * HttpListener, must update the cookware, egg and item stores. The cooking time-over check is read
 * against the game clock that GameCtrl sets. A data-cache entry must round-trip through its
 * encrypted file. The network test pumps engine frames until the client's callback runs, because
 * the reply is only handled as frames advance.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

/// <summary>
/// The user's data kept from the server's replies (UserCookware, UserEgg, UserItem), the server time
/// of GameCtrl, and the data cache encrypted by ABEncrypt.
/// </summary>
public class UserDataTests : IDisposable
{
	public UserDataTests()
	{
		// xUnit builds a new instance for each test, so resetting here and in Dispose makes each
		// test start from, and leave behind, a reset engine.
		Engine.Reset();
	}

	public void Dispose()
	{
		Engine.Reset();
	}

	/// <summary>Answers one request under the client's "cooking/" path with the reply, and gives the path asked.</summary>
	private static Task<string> serveOnce(HttpListener listener, string reply)
	{
		return Task.Run(() =>
		{
			// GetContext blocks until a request arrives. Running it inside Task.Run keeps the test
			// thread free to pump frames.
			HttpListenerContext ctx = listener.GetContext();
			string path = ctx.Request.Url.AbsolutePath;
			byte[] bytes = Encoding.UTF8.GetBytes(reply);
			ctx.Response.ContentType = "application/json; charset=utf-8";
			ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
			// Closing the response sends it to the client and completes the request.
			ctx.Response.Close();
			return path;
		});
	}

	[Fact]
	public void CookingFinishReplyUpdatesCookwareEggsAndItems()
	{
		// What the client held before cooking finished.
		UserCookware.SetUserCookWareData(new List<UserCookware.Data> {
			new UserCookware.Data { mCookwareId = 1, mStatus = (int)UserCookware.eCOOKWARE_STATE.COOKING, mRecipeId = 10, mEggId = 100 },
			new UserCookware.Data { mCookwareId = 2, mStatus = (int)UserCookware.eCOOKWARE_STATE.COOK_WAIT },
		});
		UserEgg.SetEggData(new List<UserEgg.Data> { new UserEgg.Data { mEggId = 100, mMakeCount = 1 } });
		UserItem.SetItemData(new List<UserItem.Data> { new UserItem.Data { mItemId = 5, mNum = 3 } });

		string reply = "{\"result\":\"SUCCESS\"," +
			"\"user_cookware\":[{\"mCookwareId\":1,\"mGrade\":2,\"mStatus\":3,\"mRecipeId\":10,\"mEggId\":100,\"mFinishTime\":1500000000," +
				"\"mDoubleupPanelId\":4,\"mCookData\":{\"mResult\":1,\"mCreateEggId\":101,\"mContentType\":4,\"mContentId\":6,\"mContentNum\":2}}," +
				"{\"mCookwareId\":2,\"mStatus\":1}]," +
			"\"user_egg\":{\"mEggId\":101,\"mMakeCount\":1,\"mTapCount\":0,\"mHideSeekDiscover\":0,\"mIsUniqueVoice\":false,\"mIsRareUniqueVoice\":false}," +
			"\"user_eggs\":[{\"mEggId\":100,\"mMakeCount\":1},{\"mEggId\":101,\"mMakeCount\":1,\"mIsUniqueVoice\":true}]," +
			"\"user_item\":[{\"mItemId\":5,\"mNum\":2},{\"mItemId\":6,\"mNum\":2}]}";

		using (HttpListener listener = new HttpListener())
		{
			// HttpListener prefixes must end in "/". Only requests under cooking/ reach this
			// listener.
			listener.Prefixes.Add(Constants.SERVER_NAME + "cooking/");
			listener.Start();
			Task<string> serve = serveOnce(listener, reply);

			CWww.SetUp(new GameObject("CWww"), Constants.APP_VERSION.ToString());
			string finished = null;
			// The callback stores the raw reply, so a non-null value means the request completed.
			CookingServer.RequestCookingFinish(1, 1, "[]", res => finished = res);

			Stopwatch sw = Stopwatch.StartNew();
			while (finished == null && sw.Elapsed.TotalSeconds < 10)
			{
				// Each pass advances the engine by a simulated 1/30 s. The wait gives up after 10
				// real seconds.
				Engine.RunFrame(1f / 30f);
				Thread.Sleep(10);
			}

			// Checking completion first makes a timed-out wait fail here instead of blocking on
			// Result.
			Assert.True(serve.IsCompleted);
			Assert.EndsWith("/cooking/cooking_finish", serve.Result);
		}

		UserCookware.Data cookware = UserCookware.GetUserCookWareDataById(1);
		Assert.Equal((int)UserCookware.eCOOKWARE_STATE.COOKING_FINISH, cookware.mStatus);
		Assert.Equal(2, cookware.mGrade);
		Assert.Equal(1500000000, cookware.mFinishTime);
		Assert.Equal(4, cookware.mDoubleupPanelId);
		Assert.Equal(101, cookware.mCookData.mCreateEggId);
		Assert.Equal((int)UserPresent.eCONTENT_TYPE.ITEM, cookware.mCookData.mContentType);
		Assert.True(UserCookware.IsHaveUserCookwareById(2));
		// Cookware 2 stays in the store, so there are still two entries.
		Assert.Equal(2, UserCookware.GetUserCookWareDatas().Count);

		// The egg made now is held, once, with what the list said last.
		Assert.True(UserEgg.IsHaveEggById(101));
		Assert.Equal(1, UserEgg.GetMadeCount(101));
		Assert.True(UserEgg.GetEggDataById(101).mIsUniqueVoice);
		// Egg 101 appears in both user_egg and user_eggs but is held once, which leaves eggs 100
		// and 101.
		Assert.Equal(2, UserEgg.GetEggData().Count);

		// Item 5 goes from 3 to the reply's 2, so the count is replaced rather than added to. An
		// item the reply never names, such as 7, reads as 0.
		Assert.Equal(2, UserItem.GetItemHaveCountById(5));
		Assert.True(UserItem.IsHave(6));
		Assert.False(UserItem.IsHave(7));
		Assert.Equal(0, UserItem.GetItemHaveCountById(7));
	}

	[Fact]
	public void CookingTimeIsOverOnlyOnceTheLeaveLimitAfterFinishHasPassed()
	{
		const long now = 1500000000;
		// This sets a one-hour leave limit and a server time of now.
		GameCtrl.SetGameCtrlData(new GameCtrl.Data { mLeaveLimitSec = 3600 }, now, null, null);

		// Still cooking, finished a minute ago, and finished longer ago than the leave limit.
		Assert.True(UserCookware.CheckCookingTimeOver(Common.GetDateTime(now + 60)));
		Assert.True(UserCookware.CheckCookingTimeOver(Common.GetDateTime(now - 60)));
		// A finish at now − 3660 is 60 s beyond the 3600 s limit, and the check returns false.
		Assert.False(UserCookware.CheckCookingTimeOver(Common.GetDateTime(now - 3600 - 60)));

		// A later server time moves the game clock with it.
		GameCtrl.SetServerTime(now + 7200);
		// With the clock at now + 7200, a finish at now + 60 lies 7140 s back, past the limit.
		Assert.False(UserCookware.CheckCookingTimeOver(Common.GetDateTime(now + 60)));
	}

	[Fact]
	public void DataCacheEntryIsStoredEncryptedAndReadBack()
	{
		List<int> ids = new List<int> { 3, 1, 4 };
		// The version 7 is kept with the entry and read back by GetVersion.
		Assert.True(DataCache.EntryCache<List<int>>("owndata_test", 7, ids));

		// On disk the entry is not plain JSON: ABEncrypt encrypted it.
		string file = Path.Combine(Constants.CacheDataPath, "DcData", "owndata_test.dat");
		string stored = File.ReadAllText(file);
		Assert.DoesNotContain("[3,1,4]", stored);
		Assert.Equal("[3,1,4]", ABEncrypt.DecryptString(stored));

		Assert.Equal(ids, DataCache.GetCache<List<int>>("owndata_test"));
		Assert.Equal(7, DataCache.GetVersion("owndata_test"));

		// Once the cache is cleaned, a missing entry reads as null and its version reads as 0.
		Assert.True(DataCache.CleanCache());
		Assert.Null(DataCache.GetCache<List<int>>("owndata_test"));
		Assert.Equal(0, DataCache.GetVersion("owndata_test"));
	}
}
