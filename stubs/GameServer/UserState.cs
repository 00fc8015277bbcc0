// Stand-in for the game server's user store: what the server keeps for one user, in memory only.
using System.Collections.Generic;
using System.Text.Json.Nodes;

namespace ServerStandIn
{
	/// <summary>
	/// One user's state, as the replies hand it back: the user data, the user's lists
	/// (eggs, items, cookwares, recipes, achievements, presents) and the save data as the client sent it.
	/// </summary>
	public class UserState
	{
		public string mUid;
		public JsonObject mUserData;
		public JsonObject mLists = new JsonObject();		// user_egg, user_item, ... by reply field name

		// セーブデータ (クライアントが送ったまま保持する)
		public string mAppVer = string.Empty;
		public string mSaveData = string.Empty;
		public string mSaveCompress = string.Empty;

		// セッション
		public string mSessionStartDate = string.Empty;
		public string mSessionEndDate = string.Empty;

		// 購入前リクエストを受けた商品ID
		public string mPurchaseProductId = string.Empty;

		// 使ったシリアルコード、受け取ったお知らせのプレゼントID
		public List<string> mUsedSerialCodes = new List<string>();
		public List<int> mReceivedInfoPresents = new List<int>();

		// イベント: イベントIDごとのポイントと受け取った報酬ID
		public Dictionary<int, long> mEventPoints = new Dictionary<int, long>();
		public HashSet<int> mEventRewardsTaken = new HashSet<int>();

		// パネルめくり: 残りの無料プレイ数 (初回の情報取得で設定)、金卵の価格、遊び途中の並び (なければnull)
		public int mPanelFlipFreeCount = -1;
		public int mPanelFlipGoldEggCount;
		public JsonArray mPanelFlipSequence;

		// かくれんぼ: 出現させた卵ID
		public List<int> mHideSeekPlaced = new List<int>();

		// テレビ動画: クールタイムの始まりとその間の再生回数、広告のログ
		public long mTvWindowStart;
		public int mTvPlayCount;
		public List<Dictionary<string, string>> mAdLogs = new List<Dictionary<string, string>>();

		// ガチャ: 回数に限りのある価格の使った回数 ("コースID/価格タイプ")、抽選番号ごとの結果
		public Dictionary<string, int> mGachaUsed = new Dictionary<string, int>();
		public Dictionary<string, JsonObject> mGachaResults = new Dictionary<string, JsonObject>();
	}
}
