// Stand-in for the game's server: a plain HTTP server on 127.0.0.1 that answers the endpoints the
// client calls (Constants.SERVER_NAME + "...") with the JSON fields its receive classes read. The
// master data comes from gamedata.json beside this assembly, the asset bundles (the static data tables)
// from the folder ab beside it; each user's state is kept in memory.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading;

namespace ServerStandIn
{
	public partial class GameServer : IDisposable
	{
		public const string SUCCESS = "SUCCESS";
		public const string FAILED = "FAILED";
		public const string DATA_FILE = "gamedata.json";
		public const string AB_FOLDER = "ab";

		private delegate JsonObject Handler(Dictionary<string, string> form);

		private readonly object mLock = new object();
		private readonly JsonObject mGameData;
		private readonly Dictionary<string, Handler> mHandlers = new Dictionary<string, Handler>();
		private readonly Dictionary<string, UserState> mUsers = new Dictionary<string, UserState>();
		private readonly HashSet<string> mFailed = new HashSet<string>();
		private readonly List<string> mCalls = new List<string>();
		private HttpListener mListener;
		private Thread mThread;
		private int mPort;
		private int mUserCodeCount;
		private int mPresentCount;

		/// <summary>Called on the server's thread after each request: the path and the result answered.</summary>
		public event Action<string, string> Called;

		/// <summary>Port 0 takes a free one. The data file defaults to the one beside this assembly.</summary>
		public GameServer(int port = 0, string data_path = null)
		{
			mPort = port;
			if (data_path == null)
			{
				data_path = Path.Combine(Path.GetDirectoryName(typeof(GameServer).Assembly.Location), DATA_FILE);
			}
			mGameData = JsonNode.Parse(File.ReadAllText(data_path)).AsObject();

			mHandlers["user/initialize"] = initialize;
			mHandlers["user/get_user_datas"] = getUserDatas;
			mHandlers["user/get_versions"] = getVersions;
			mHandlers["user/get_server_time"] = getServerTime;
			mHandlers["user/get_game_data"] = getGameData;
			mHandlers["user/finish_restore"] = finishRestore;
			mHandlers["session/set_session_date"] = setSessionDate;
			mHandlers["save_data/save"] = saveData;
			mHandlers["save_data/load"] = loadData;
			mHandlers["payment/buy_jewel_before"] = buyJewelBefore;
			mHandlers["payment/buy_jewel"] = buyJewel;
			registerTutorial();
			registerCooking();
			registerGachaShop();
			registerLunchBox();
			registerCollection();
			registerMoving();
			registerEvent();
		}

		public int Port { get { return mPort; } }

		/// <summary>The address the client puts before each path, in the form of Constants.SERVER_NAME (ends with '/').</summary>
		public string Address { get { return "http://127.0.0.1:" + mPort + "/"; } }

		/// <summary>Paths called so far, in order.</summary>
		public List<string> Calls
		{
			get { lock (mLock) { return new List<string>(mCalls); } }
		}

		public void Start()
		{
			if (mPort == 0)
			{
				TcpListener tcp = new TcpListener(IPAddress.Loopback, 0);
				tcp.Start();
				mPort = ((IPEndPoint)tcp.LocalEndpoint).Port;
				tcp.Stop();
			}
			mListener = new HttpListener();
			mListener.Prefixes.Add(Address);
			mListener.Start();
			mThread = new Thread(run);
			mThread.IsBackground = true;
			mThread.Start();
		}

		public void Stop()
		{
			if (mListener == null) return;
			mListener.Close();
			mListener = null;
			mThread.Join(1000);
			mThread = null;
		}

		public void Dispose()
		{
			Stop();
		}

		/// <summary>Makes the server answer FAILED to a path (e.g. "user/get_game_data"), or answer it again.</summary>
		public void SetFailed(string path, bool is_failed)
		{
			lock (mLock)
			{
				if (is_failed) mFailed.Add(path);
				else mFailed.Remove(path);
			}
		}

		/// <summary>Whether the server holds a user with this uid.</summary>
		public bool HasUser(string uid)
		{
			lock (mLock) { return uid != null && mUsers.ContainsKey(uid); }
		}

		//=====================================================================
		// 通信
		//=====================================================================
		private void run()
		{
			HttpListener listener = mListener;
			while (listener.IsListening)
			{
				HttpListenerContext context;
				try { context = listener.GetContext(); }
				catch (Exception) { break; }	// Stop

				try { answer(context); }
				catch (Exception e) { Console.Error.WriteLine("GameServer: " + e); }
			}
		}

		private void answer(HttpListenerContext context)
		{
			string path = context.Request.Url.AbsolutePath.Trim('/');
			if (path.StartsWith(AB_FOLDER + "/"))
			{
				answerAssetBundle(context, path);
				return;
			}
			string body;
			using (StreamReader reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
			{
				body = reader.ReadToEnd();
			}
			Dictionary<string, string> form = parseForm(context.Request.ContentType, body);
			string query = context.Request.Url.Query;
			if (query.Length > 1)
			{
				foreach (KeyValuePair<string, string> pair in parseUrlEncoded(query.Substring(1))) form[pair.Key] = pair.Value;
			}

			JsonObject res;
			int status = 200;
			lock (mLock)
			{
				mCalls.Add(path);
				Handler handler;
				if (!mHandlers.TryGetValue(path, out handler))
				{
					status = 404;
					res = result(FAILED);
				}
				else if (mFailed.Contains(path))
				{
					res = result(FAILED);
				}
				else
				{
					res = handler(form);
				}
			}

			byte[] bytes = Encoding.UTF8.GetBytes(res.ToJsonString());
			context.Response.StatusCode = status;
			context.Response.ContentType = "application/json; charset=utf-8";
			context.Response.ContentLength64 = bytes.Length;
			context.Response.OutputStream.Write(bytes, 0, bytes.Length);
			context.Response.Close();

			Action<string, string> called = Called;
			if (called != null) called(path, res["result"].ToString());
		}

		// アセットバンドル：データファイルの横の ab フォルダから
		private void answerAssetBundle(HttpListenerContext context, string path)
		{
			string file = Path.Combine(Path.GetDirectoryName(typeof(GameServer).Assembly.Location), path);
			byte[] bytes = File.Exists(file) ? File.ReadAllBytes(file) : new byte[0];
			lock (mLock) { mCalls.Add(path); }
			context.Response.StatusCode = File.Exists(file) ? 200 : 404;
			context.Response.ContentLength64 = bytes.Length;
			context.Response.OutputStream.Write(bytes, 0, bytes.Length);
			context.Response.Close();

			Action<string, string> called = Called;
			if (called != null) called(path, context.Response.StatusCode.ToString());
		}

		private static Dictionary<string, string> parseForm(string content_type, string body)
		{
			if (content_type != null && content_type.StartsWith("multipart/form-data", StringComparison.OrdinalIgnoreCase))
			{
				Dictionary<string, string> form = new Dictionary<string, string>();
				string boundary = "--" + content_type.Substring(content_type.IndexOf("boundary=", StringComparison.Ordinal) + 9).Trim('"');
				foreach (string part in body.Split(boundary))
				{
					int head_end = part.IndexOf("\r\n\r\n", StringComparison.Ordinal);
					int name_at = part.IndexOf("name=\"", StringComparison.Ordinal);
					if (head_end < 0 || name_at < 0 || name_at > head_end) continue;
					string name = part.Substring(name_at + 6, part.IndexOf('"', name_at + 6) - name_at - 6);
					string value = part.Substring(head_end + 4);
					if (value.EndsWith("\r\n")) value = value.Substring(0, value.Length - 2);
					form[name] = value;
				}
				return form;
			}
			return parseUrlEncoded(body);
		}

		private static Dictionary<string, string> parseUrlEncoded(string body)
		{
			Dictionary<string, string> form = new Dictionary<string, string>();
			foreach (string pair in body.Split('&', StringSplitOptions.RemoveEmptyEntries))
			{
				int eq = pair.IndexOf('=');
				string key = eq < 0 ? pair : pair.Substring(0, eq);
				string value = eq < 0 ? string.Empty : pair.Substring(eq + 1);
				form[WebUtility.UrlDecode(key)] = WebUtility.UrlDecode(value);
			}
			return form;
		}

		//=====================================================================
		// 応答
		//=====================================================================
		private static JsonObject result(string res)
		{
			return new JsonObject { ["result"] = res };
		}

		private static long serverTime()
		{
			return DateTimeOffset.UtcNow.ToUnixTimeSeconds();
		}

		/// <summary>The server's clock as the client's dates read it (yyyy-MM-dd HH:mm:ss, the same zone as server_time).</summary>
		private static string dateString(long unix_time)
		{
			return DateTimeOffset.FromUnixTimeSeconds(unix_time).UtcDateTime.ToString("yyyy-MM-dd HH:mm:ss");
		}

		private UserState findUser(Dictionary<string, string> form)
		{
			string uid;
			UserState user;
			if (form.TryGetValue("uid", out uid) && uid != null && mUsers.TryGetValue(uid, out user)) return user;
			return null;
		}

		private static string field(Dictionary<string, string> form, string key)
		{
			string value;
			return form.TryGetValue(key, out value) ? value : string.Empty;
		}

		private static int intField(Dictionary<string, string> form, string key)
		{
			int value;
			return int.TryParse(field(form, key), out value) ? value : 0;
		}

		//=====================================================================
		// 共通: マスターデータと保持したユーザー
		//=====================================================================
		/// <summary>The rows of a master table, e.g. master("list_data_item", "data_item").</summary>
		private JsonArray master(string list, string rows)
		{
			return mGameData["master"][list][rows].AsArray();
		}

		/// <summary>The first row whose key holds the id, or null.</summary>
		private static JsonObject findRow(JsonArray rows, string key, int id)
		{
			foreach (JsonNode row in rows)
			{
				if (row != null && row[key] != null && (int)row[key] == id) return row.AsObject();
			}
			return null;
		}

		private static int intOf(JsonNode node, string key)
		{
			return node == null || node[key] == null ? 0 : (int)node[key];
		}

		/// <summary>The user's kept list under its reply name (user_item, user_presents, ...), made when missing.</summary>
		private static JsonArray userList(UserState user, string name)
		{
			if (user.mLists[name] == null) user.mLists[name] = new JsonArray();
			return user.mLists[name].AsArray();
		}

		/// <summary>
		/// The play log (json_gp_data) added to the kept user before anything else: GP, total GP,
		/// the counters, the table egg's taps and the achievements that count them. The client clears
		/// its log when the reply is a success.
		/// </summary>
		private void applyPlayLog(UserState user, Dictionary<string, string> form)
		{
			string json = field(form, "json_gp_data");
			if (json.Length == 0) return;
			JsonNode log = JsonNode.Parse(json);
			int gp = intOf(log, "mTapGP") + intOf(log, "mVoiceGp") + intOf(log, "mSpVoiceGp") + intOf(log, "mSoySauceGP") + intOf(log, "mSmokeGP");
			int taps = intOf(log, "mTapCount"), soy_sauce = intOf(log, "mSoySauceCount");
			JsonObject data = user.mUserData;
			data["mGp"] = intOf(data, "mGp") + gp;
			data["mTotalGp"] = intOf(data, "mTotalGp") + gp;
			data["mTapCnt"] = intOf(data, "mTapCnt") + taps;
			data["mVoiceCnt"] = intOf(data, "mVoiceCnt") + intOf(log, "mVoiceCount");
			data["mSpVoiceCnt"] = intOf(data, "mSpVoiceCnt") + intOf(log, "mSpVoiceCount");
			data["mSaySauceCnt"] = intOf(data, "mSaySauceCnt") + soy_sauce;
			data["mSmokeCnt"] = intOf(data, "mSmokeCnt") + intOf(log, "mSmokeCount");
			JsonObject table_egg = findRow(userList(user, "user_egg"), "mEggId", intOf(data, "mTableEggId"));
			if (table_egg != null) table_egg["mTapCount"] = intOf(table_egg, "mTapCount") + taps;

			// 遊びのログで数える実績 (クリアは achievement/clear_client_achieve で)
			foreach (JsonNode achieve in master("list_data_achieve", "data_achieve"))
			{
				int type = intOf(achieve, "mType");
				bool is_table_egg = table_egg != null && intOf(achieve, "mCondition") == intOf(table_egg, "mEggId");
				int add = (type == 13 || type == 110) ? soy_sauce : type == 111 ? gp : (type == 112 || (type == 113 && is_table_egg)) ? taps : 0;
				if (add == 0) continue;
				JsonObject row = achieveRow(user, achieve);
				if (isAchieveCounted(user, row, achieve)) row["mCount"] = intOf(row, "mCount") + add;
			}
		}

		/// <summary>Whether an achievement (its user row) still counts: not cleared, and a daily one only from the level that opens them.</summary>
		private bool isAchieveCounted(UserState user, JsonObject row, JsonNode achieve)
		{
			if ((bool?)row["mIsClear"] == true) return false;
			return intOf(achieve, "mCategory") != 2 || intOf(user.mUserData, "mLevel") >= intOf(mGameData["game_ctrl"], "mDailyAchieveOpenLevel");
		}

		/// <summary>The user as it is, for refused to put back: its user data and its lists.</summary>
		private static JsonObject keep(UserState user)
		{
			return new JsonObject { ["user_data"] = user.mUserData.DeepClone(), ["lists"] = user.mLists.DeepClone() };
		}

		/// <summary>FAILED, the user put back as kept before the play log (the client keeps its log).</summary>
		private static JsonObject refused(UserState user, JsonObject kept)
		{
			JsonObject data = kept["user_data"].AsObject(), lists = kept["lists"].AsObject();
			kept.Clear();
			user.mUserData = data;
			user.mLists = lists;
			return result(FAILED);
		}

		/// <summary>Takes price from a user_data count (mGp, mGoldEgg, mSilverEgg); false and nothing taken when short.</summary>
		private static bool pay(UserState user, string count_field, int price)
		{
			int have = intOf(user.mUserData, count_field);
			if (price < 0 || have < price) return false;
			user.mUserData[count_field] = have - price;
			return true;
		}

		/// <summary>A row drawn by its weight, or null when no row weighs anything.</summary>
		private static JsonObject drawByWeight(JsonArray rows, string weight_key)
		{
			int total = 0;
			foreach (JsonNode row in rows) total += intOf(row, weight_key);
			if (total <= 0) return null;
			int rand = Random.Shared.Next(total);
			foreach (JsonNode row in rows)
			{
				rand -= intOf(row, weight_key);
				if (rand < 0) return row.AsObject();
			}
			return null;
		}

		/// <summary>The user's row of an item, made when missing.</summary>
		private static JsonObject itemRow(UserState user, int item_id)
		{
			JsonArray items = userList(user, "user_item");
			JsonObject row = findRow(items, "mItemId", item_id);
			if (row == null)
			{
				row = new JsonObject { ["mItemId"] = item_id, ["mNum"] = 0 };
				items.Add(row);
			}
			return row;
		}

		/// <summary>Adds (or, negative, takes) items; false and nothing taken when short.</summary>
		private static bool addItem(UserState user, int item_id, int num)
		{
			JsonObject row = itemRow(user, item_id);
			if (intOf(row, "mNum") + num < 0) return false;
			row["mNum"] = intOf(row, "mNum") + num;
			return true;
		}

		/// <summary>Gives a content (UserPresent.eCONTENT_TYPE) to the user data or the matching list.</summary>
		private static void giveContent(UserState user, int type, int id, int num)
		{
			JsonObject data = user.mUserData;
			switch (type)
			{
			case 1: data["mGp"] = intOf(data, "mGp") + num; break;
			case 2: data["mGoldEgg"] = intOf(data, "mGoldEgg") + num; break;
			case 3: data["mSilverEgg"] = intOf(data, "mSilverEgg") + num; break;
			case 4: addItem(user, id, num); break;
			case 5:
				JsonObject egg = findRow(userList(user, "user_egg"), "mEggId", id);
				if (egg == null)
				{
					egg = new JsonObject { ["mEggId"] = id, ["mMakeCount"] = 0, ["mTapCount"] = 0, ["mHideSeekDiscover"] = 0, ["mIsUniqueVoice"] = false, ["mIsRareUniqueVoice"] = false };
					userList(user, "user_egg").Add(egg);
				}
				egg["mMakeCount"] = intOf(egg, "mMakeCount") + num;
				break;
			case 6:
				if (findRow(userList(user, "user_cookware"), "mCookwareId", id) == null) userList(user, "user_cookware").Add(new JsonObject { ["mCookwareId"] = id, ["mGrade"] = 1 });
				break;
			case 7:
				JsonObject recipe = findRow(userList(user, "user_recipe"), "mId", id);
				if (recipe == null) userList(user, "user_recipe").Add(new JsonObject { ["mId"] = id, ["mIsBuy"] = true });
				else recipe["mIsBuy"] = true;
				break;
			}
		}

		/// <summary>
		/// Puts a present in the user's box (user_presents). The client reads id, title and date; the
		/// content stays in the kept row for present/receive.
		/// </summary>
		private int addPresent(UserState user, string title, int type, int id, int num)
		{
			mPresentCount++;
			userList(user, "user_presents").Add(new JsonObject
			{
				["mId"] = mPresentCount,
				["mTitle"] = title,
				["mDeleteDate"] = dateString(serverTime() + 30 * 24 * 60 * 60),
				["mContentType"] = type,
				["mContentId"] = id,
				["mContentNum"] = num,
			});
			return mPresentCount;
		}

		/// <summary>The user's row of an achievement of the master data, made when missing.</summary>
		private static JsonObject achieveRow(UserState user, JsonNode achieve)
		{
			JsonArray rows = userList(user, "user_achieve");
			JsonObject row = findRow(rows, "mAchieveId", intOf(achieve, "mId"));
			if (row == null)
			{
				row = new JsonObject { ["mAchieveId"] = intOf(achieve, "mId"), ["mCount"] = 0, ["mIsClear"] = false };
				rows.Add(row);
			}
			return row;
		}

		/// <summary>An achievement's count kept; once it reaches need, the achievement is cleared and its present put in the box.</summary>
		private void countAchieve(UserState user, JsonNode achieve, int count, int need)
		{
			JsonObject row = achieveRow(user, achieve);
			row["mCount"] = count;
			if (count < need || (bool?)row["mIsClear"] == true) return;
			row["mIsClear"] = true;
			JsonNode present = achieve["mPresent"];
			addPresent(user, (string)achieve["mDesc"], intOf(present, "mContentType"), intOf(present, "mContentId"), intOf(present, "mContentNum"));
		}

		/// <summary>SUCCESS with the whole kept user_data and the server time.</summary>
		private static JsonObject userDataReply(UserState user)
		{
			JsonObject res = result(SUCCESS);
			res["user_data"] = user.mUserData.DeepClone();
			res["server_time"] = serverTime();
			return res;
		}

		/// <summary>The user data reply of user/initialize and user/get_user_datas.</summary>
		private JsonObject userReply(UserState user)
		{
			JsonObject res = result(SUCCESS);
			res["uid"] = user.mUid;
			res["server_time"] = serverTime();
			res["user_data"] = user.mUserData.DeepClone();
			res["game_ctrl"] = mGameData["game_ctrl"].DeepClone();
			res["asset_bundle_datas"] = mGameData["asset_bundle_datas"].DeepClone();
			res["aws_ab_url"] = Address + AB_FOLDER + "/";
			res["store_url"] = mGameData["store_url"].DeepClone();
			return res;
		}

		// ユーザー作成
		private JsonObject initialize(Dictionary<string, string> form)
		{
			JsonObject new_user = mGameData["new_user"].AsObject();
			UserState user = new UserState();
			user.mUid = Guid.NewGuid().ToString("N");
			user.mUserData = new_user["user_data"].DeepClone().AsObject();
			mUserCodeCount++;
			user.mUserData["mUserCode"] = (100000000 + mUserCodeCount).ToString();
			foreach (KeyValuePair<string, JsonNode> list in new_user)
			{
				if (list.Key != "user_data") user.mLists[list.Key] = list.Value.DeepClone();
			}
			mUsers[user.mUid] = user;
			return userReply(user);
		}

		// ユーザーデータ取得
		private JsonObject getUserDatas(Dictionary<string, string> form)
		{
			UserState user = findUser(form);
			if (user == null) return result(FAILED);
			return userReply(user);
		}

		// バージョン
		private JsonObject getVersions(Dictionary<string, string> form)
		{
			JsonObject res = result(SUCCESS);
			res["versions"] = mGameData["versions"].DeepClone();
			return res;
		}

		// サーバー時間
		private JsonObject getServerTime(Dictionary<string, string> form)
		{
			JsonObject res = result(SUCCESS);
			res["server_time"] = serverTime();
			return res;
		}

		// 静的データとユーザーの一覧
		private JsonObject getGameData(Dictionary<string, string> form)
		{
			UserState user = findUser(form);
			if (user == null) return result(FAILED);
			JsonObject res = result(SUCCESS);
			foreach (KeyValuePair<string, JsonNode> master in mGameData["master"].AsObject())
			{
				res[master.Key] = master.Value.DeepClone();
			}
			foreach (KeyValuePair<string, JsonNode> list in user.mLists)
			{
				res[list.Key] = list.Value.DeepClone();
			}
			// お知らせのプレゼントはこのユーザーが受け取ったかどうか
			foreach (JsonNode info in res["data_information"].AsArray())
			{
				info["mIsReceived"] = user.mReceivedInfoPresents.Contains(intOf(info, "mPresentId"));
			}
			return res;
		}

		// 引き継ぎ完了
		private JsonObject finishRestore(Dictionary<string, string> form)
		{
			UserState user = findUser(form);
			if (user == null) return result(FAILED);
			user.mUserData["mIsExport"] = 0;
			user.mUserData["mPassWord"] = string.Empty;
			return result(SUCCESS);
		}

		// セッション日時
		private JsonObject setSessionDate(Dictionary<string, string> form)
		{
			UserState user = findUser(form);
			if (user == null) return result(FAILED);
			user.mSessionStartDate = field(form, "start_date");
			user.mSessionEndDate = field(form, "end_date");
			return result(SUCCESS);
		}

		// セーブデータ保存: 送られたまま保持する
		private JsonObject saveData(Dictionary<string, string> form)
		{
			UserState user = findUser(form);
			if (user == null) return result(FAILED);
			user.mAppVer = field(form, "app_ver");
			user.mSaveData = field(form, "save_data");
			user.mSaveCompress = field(form, "save_compress");
			return result(SUCCESS);
		}

		// セーブデータ読み込み: 保持したまま返す
		private JsonObject loadData(Dictionary<string, string> form)
		{
			UserState user = findUser(form);
			if (user == null) return result(FAILED);
			JsonObject res = result(SUCCESS);
			res["app_ver"] = user.mAppVer;
			res["save_data"] = user.mSaveData;
			res["save_compress"] = user.mSaveCompress;
			return res;
		}

		// 購入前: 商品が販売中なら受け付ける
		private JsonObject buyJewelBefore(Dictionary<string, string> form)
		{
			UserState user = findUser(form);
			if (user == null) return result(FAILED);
			string product_id = field(form, "product_id");
			foreach (JsonNode purchase in mGameData["master"]["list_data_purchase"]["data_purchase"].AsArray())
			{
				if (purchase["mProductId"].ToString() == product_id)
				{
					user.mPurchaseProductId = product_id;
					return result(SUCCESS);
				}
			}
			return result(FAILED);
		}

		/// <summary>
		/// Receipt check. The stand-in has no store to verify a receipt with, so no receipt passes:
		/// it answers FAILED and grants nothing.
		/// </summary>
		private JsonObject buyJewel(Dictionary<string, string> form)
		{
			return result(FAILED);
		}
	}
}
