using System;
using System.Collections;
using System.Collections.Generic;

public class GachaServer : BaseServer {

	public GachaServer()
	{
	}

	static uint mWwwGid = 0;

	/// -------------------------------------------------------------------------------------------
	/// response data
	/// <summary>
	/// ガチャコース情報を受信したクラス
	/// </summary>
	private static RecievedGachaCourses mGetGachaCourse = null;
	/// <summary>
	/// アイテムリスト情報を受信したクラス
	/// </summary>
	private static RecievedGachaCourseItemList mGetGachaCourseItemList = null;
	/// <summary>
	/// ガシャ実行の結果を受信したクラス
	/// </summary>
	private static RecievedGachaResult mGetGachaResult = null;
	/// <summary>
	/// コース詳細情報を受信したクラス
	/// </summary>
	private static RecievedGachaCourseDetail mGetGachaCourseDetail = null;
	/// <summary>
	/// 前回取得したリクエストタイプ
	/// </summary>
	private static eRequestType mRequestType = eRequestType.NONE;
	public static eRequestType RequestType { get { return mRequestType; } }

	/// <summary>
	/// 送信先URL(パス後半)
	/// </summary>
	private static readonly string SERVER_GACHA_COURSE_ADDRESS = "gacha/get_course";
	private static readonly string SERVER_GACHA_ITEM_LIST_ADDRESS = "gacha/get_course_item_lists";
	private static readonly string SERVER_GACHA_RESULT_ADDRESS = "gacha/get_result";
	private static readonly string SERVER_GACHA_EXECUTE_ADDRESS = "gacha/lottery";

	/// <summary>
	/// UNIX時間の起点(日本時間)
	/// </summary>
	public static DateTime UnixEpoch = new DateTime(1970,1,1,9,0,0);

	/// <summary>
	/// server request type
	/// 前回取得したリクエストタイプ取得用
	/// </summary>
	public enum eRequestType {
		NONE,
		RESULT,						// ガチャ結果取得
		ITEM_LIST,					// アイテムリスト取得
		EXECUTE,					// ガチャ抽選 リクエスト
		COURSE,						// ガチャコース ガチャコース一覧取得
	}

	/// <summary>
	/// 受信したガチャコースデータ取得
	/// </summary>
	/// <returns></returns>
	public static GachaTypes.GachaInfoData GetGachaCourseDatas(){
		if (mGetGachaCourse == null) {
			return null;
		}

		if (mGetGachaCourse.data == null) {
			return null;
		}

		GachaTypes.GachaInfoData gachaInfo = new GachaTypes.GachaInfoData(mGetGachaCourse);

		return gachaInfo;
	}

	/// <summary>
	/// 受信したアイテム一覧を取得
	/// </summary>
	/// <returns></returns>
	public static List<GachaTypes.CourseItemData> GetItemListDatas(){
		RecievedGachaCourseItemList recievedItem = mGetGachaCourseItemList;
		if (recievedItem == null) {
			return null;
		}

		if (recievedItem.data == null) {
			return null;
		}

		List<GachaTypes.CourseItemData> itemListDatas = new List<GachaTypes.CourseItemData>();
		// Assumes item_list is not null once data is present; an empty list yields an empty result
		// list, not null.
		foreach (RecievedGachaCourseItemList.GachaCourseItem.Items item in recievedItem.data.item_list) {
			GachaTypes.CourseItemData data = new GachaTypes.CourseItemData();
			// The server sends line breaks as the two characters backslash and n; they are turned
			// into real newlines for display. A null item_name or info would throw here.
			data.item_name	= item.item_name.Replace ("\\n","\n");
			data.info		= item.info.Replace ("\\n","\n");
			itemListDatas.Add (data);
		}

		return itemListDatas;
	}

	/// <summary>
	/// 受信した確率表示データ取得
	/// </summary>
	/// <returns></returns>
	public static GachaTypes.GachaCourseDetail GetGachaCourseDetails(){
		RecievedGachaCourseDetail recievedCourseDetail = mGetGachaCourseDetail;
		if (recievedCourseDetail == null) {
			return null;
		}

		if (recievedCourseDetail.data == null) {
			return null;
		}

		GachaTypes.GachaCourseDetail gachaCourseDetail = new GachaTypes.GachaCourseDetail( recievedCourseDetail );

		return gachaCourseDetail;
	}

	/// <summary>
	/// ガチャ結果の結果取得
	/// </summary>
	/// <returns></returns>
	public static GachaTypes.GachaResultData GetResultData(){
		if (mGetGachaResult == null) {
			return null;
		}

		if (mGetGachaResult.data == null) {
			return null;
		}

		// User data and items are written into the global state before the result object is built,
		// so a caller that only peeks still changes player state.
		if (mGetGachaResult.user_data != null) {
			g2User.SetUserData (mGetGachaResult.user_data, true);
		}

		if (mGetGachaResult.user_items != null) {
			UserItem.SetItemData (mGetGachaResult.user_items);
		}

		// The stored result is cleared after one read, so a second call returns null and user data
		// and items are applied only once per reply.
		GachaTypes.GachaResultData gachaResult = new GachaTypes.GachaResultData(mGetGachaResult);
		mGetGachaResult = null;

		return gachaResult;
	}

	public static string CreateTrackNumber(){
		// Seconds since the epoch, truncated to uint; a now earlier than the epoch gives a
		// negative double whose cast to uint is not defined to be meaningful.
		uint elapsedSeconds = (uint)(GameCtrl.GetNowDateTime() - UnixEpoch).TotalSeconds;

		return elapsedSeconds.ToString();
	}

	/// <summary>
	/// コース一覧リクエストを作成
	/// </summary>
	/// <param name="guid"></param>
	/// <returns></returns>
	public static CWww.Param[] CreateCourseRequestParam(string guid) {
		List<CWww.Param> prms = new List<CWww.Param>();
		prms.Add (new CWww.Param ("uid", guid));

		return prms.ToArray ();
	}

	/// <summary>
	/// ガシャ結果リクエストを作成
	/// </summary>
	/// <param name="guid"></param>
	/// <param name="course_id"></param>
	/// <param name="price_type"></param>
	/// <param name="track_number"></param>
	/// <returns></returns>
	public static CWww.Param[] CreateResultRequestParam(string guid, string course_id, string price_type, string track_number){
		List<CWww.Param> prms = new List<CWww.Param>();
		prms.Add (new CWww.Param ("uid", guid));
		prms.Add (new CWww.Param ("course_id", course_id));
		prms.Add (new CWww.Param ("price_type", price_type));
		prms.Add (new CWww.Param ("track_number", track_number));
		// The cached play log is attached to every result request and removed only once a reply
		// succeeds.
		prms.Add(new CWww.Param("json_gp_data", CacheSave.GetPlayLogInJson()));

		return prms.ToArray ();
	}

	/// <summary>
	/// アイテムリストリクエストを作成
	/// </summary>
	/// <param name="guid"></param>
	/// <param name="course_id"></param>
	/// <returns></returns>
	public static CWww.Param[] CreateItemListRequestParam(string guid, string course_id){
		List<CWww.Param> prms = new List<CWww.Param>();
		prms.Add (new CWww.Param ("uid", guid));
		prms.Add (new CWww.Param ("course_id", course_id));

		return prms.ToArray ();
	}

	/// <summary>
	/// ガチャ関連のリクエストを送信
	/// </summary>
	/// <returns></returns>
	public static bool Request(eRequestType requestType, CWww.Param[] prms, OnFinished on_finished = null) {

		string server_add = string.Empty;
		switch (requestType) {
		case eRequestType.COURSE:		server_add = SERVER_GACHA_COURSE_ADDRESS;		break;
		case eRequestType.EXECUTE:		server_add = SERVER_GACHA_EXECUTE_ADDRESS;		break;
		case eRequestType.ITEM_LIST:	server_add = SERVER_GACHA_ITEM_LIST_ADDRESS;	break;
		case eRequestType.RESULT:		server_add = SERVER_GACHA_RESULT_ADDRESS;		break;
		}

		// Unknown types, including NONE, send nothing and return false, leaving mRequestType
		// unchanged.
		if (string.IsNullOrEmpty (server_add)) {
			return false;
		}

		// Set before sending so the callback can tell which reply it holds.
		mRequestType = requestType;

		// The reply callback reads the shared mRequestType, not the requestType of this call, so a
		// second Request sent before the first reply arrives makes the first reply be stored as
		// the second kind. mWwwGid is overwritten too, but each callback kills its own request and
		// clears mWwwGid only while it still holds that request's handle.
		uint gid = 0;
		gid = mWwwGid = CWww.Request (Constants.SERVER_NAME + server_add, prms, (string res_str) => {
			if (IsSuccess(res_str)) {
				switch (mRequestType) {
				case eRequestType.COURSE:	{
					mGetGachaCourse = new RecievedGachaCourses();
					mGetGachaCourse = MiniJsonWrapper.ToObject<RecievedGachaCourses>(res_str);
					if (mGetGachaCourse != null) {
					}
				} break;
				case eRequestType.RESULT:
				case eRequestType.EXECUTE:	{
					mGetGachaResult = new RecievedGachaResult();
					mGetGachaResult = MiniJsonWrapper.ToObject<RecievedGachaResult>(res_str);
					if (mGetGachaResult != null) {
					}

					// The play log sent as json_gp_data is cleared only after a successful RESULT
					// or EXECUTE reply, so a failed draw keeps the log for the next attempt.
					CacheSave.ClearPlayLog();
                }break;
				// An ITEM_LIST reply is parsed as RecievedGachaCourseDetail and stored in
				// mGetGachaCourseDetail, so GetGachaCourseDetails sees it, while
				// mGetGachaCourseItemList is never assigned here and GetItemListDatas keeps
				// returning null.
				case eRequestType.ITEM_LIST:{
					mGetGachaCourseDetail = new RecievedGachaCourseDetail();
					mGetGachaCourseDetail = MiniJsonWrapper.ToObject<RecievedGachaCourseDetail>(res_str);
					if (mGetGachaCourseDetail != null) {
					}
				}break;
				}
			}
			// on_finished runs whether or not IsSuccess passed, receiving the raw reply string;
			// callers must check the result themselves.
			if (on_finished != null) on_finished (res_str);
			ReleaseRequest(ref mWwwGid, gid);
        });

        return true;
	}

	/// <summary>
	/// fatal_error を取得
	/// </summary>
	/// <param name="res_str"></param>
	/// <returns></returns>
	public static bool IsFatalError(string res_str) {

		if (string.IsNullOrEmpty (res_str)) {
			return false;
		}

		// The cast throws if the reply is valid JSON but not an object, e.g. a bare array;
		// unparsable text gives null and returns false.
		IDictionary obj = (IDictionary)MiniJSON.Json.Deserialize (res_str);
		if (obj == null || obj ["result"] == null) {
			return false;
		}

		// Only the exact uppercase text FATAL_ERROR counts; any other result value, including
		// FAILED, is not fatal.
		if (obj ["result"].ToString () != "FATAL_ERROR") {
			return false;
		}

		return true;
	}

	/// <summary>
	/// -------------------------------------------------------------------------------------------
	/// received data formats
	/// レスポンスで受信するデータ
	/// </summary>
	public class ReceivedData {
		/// <summary>
		/// Defaults to FAILED so that a reply missing the result field is not read as success.
		/// </summary>
		public string result = "FAILED";
		public string error_message = string.Empty;
		public string debug_msg = string.Empty;
		public ReceivedData(){}
	}

	/// <summary>
	/// コース情報取得正常動作のレスポンスデータ型
	/// </summary>
	public class RecievedGachaCourses : ReceivedData {
		/// <summary>
		/// やりくり広告
		/// </summary>
		public int advertising = 0;
		/// <summary>
		/// ガチャ開催情報 一覧
		/// </summary>
		public List<RecievedGachaCourse> data = new List<RecievedGachaCourse>();
		public class RecievedGachaCourse {
			/// <summary>
			/// コースID
			/// </summary>
			public int course_id = 0;
			public int course_entry = 0;
			public int course_performance = 0;
			/// <summary>
			/// コース名
			/// </summary>
			public string course_name = string.Empty;
			/// <summary>
			/// コース説明文
			/// </summary>
			public string course_info = string.Empty;
			/// <summary>
			/// コースの開始時間
			/// </summary>
			public string start_date = string.Empty;
			/// <summary>
			/// コースの終了時間
			/// </summary>
			public string end_date = string.Empty;
			/// <summary>
			/// 価格情報
			/// </summary>
			public List<RecievedGachaCoursePrice> price = new List<RecievedGachaCoursePrice>();
			public class RecievedGachaCoursePrice {
				/// <summary>
				/// タイプ
				/// </summary>
				public int type = 0;
				/// <summary>
				/// 価格
				/// </summary>
				public int value = 0;
				/// <summary>
				/// 残り回数
				/// </summary>
				public int rest = 0;
				public int option = 0;
			}
		}

	}

	/// <summary>
	/// アイテムリスト取得正常動作のレスポンスデータ型
	/// </summary>
	public class RecievedGachaCourseItemList : ReceivedData {
		/// <summary>
		/// アイテム情報
		/// </summary>
		public GachaCourseItem data = new GachaCourseItem();
		public class GachaCourseItem {
			public int course_id = 0;
			/// <summary>
			/// アイテム個別情報
			/// </summary>
			public List<Items> item_list = new List<Items>();
			public class Items {
				public int place_id = 0;
				/// <summary>
				/// 所持しているか
				/// </summary>
				public int possession = 0;
				/// <summary>
				/// カテゴリ
				/// </summary>
				public int category = 0;
				public int item_id = 0;
				public int sub_item_value = 0;
				/// <summary>
				/// アイテム名
				/// </summary>
				public string item_name = string.Empty;
				/// <summary>
				/// アイテム口上
				/// </summary>
				public string info = string.Empty;
			}
		}
	}

	/// <summary>
	/// ガシャ抽選結果取得正常動作のレスポンスデータ型
	/// </summary>
	public class RecievedGachaResult : ReceivedData {
		public g2User.Data user_data = null;
		public List<UserItem.Data> user_items = null;

		/// <summary>
		/// ガシャ抽選結果
		/// </summary>
		public GachaResult data = new GachaResult();
		public class GachaResult {
			/// <summary>
			/// やりくり広告
			/// </summary>
			public int advertising = 0;
			/// <summary>
			/// 抽選ID
			/// </summary>
			public string track_number = string.Empty;
			/// <summary>
			/// 結果ごとの情報
			/// </summary>
			public List<ItemSet> item = new List<ItemSet>();
			public class ItemSet {
				/// <summary>
				/// 排出レア度
				/// </summary>
				public int performance = 0;
				/// <summary>
				/// タマゴ色 / ガシャ使用の有無
				/// </summary>
				public int egg_color = 0;
				/// <summary>
				/// 天井かどうか
				/// </summary>
				public int win_flag = 0;
				/// <summary>
				/// アイテムID
				/// </summary>
				public int item_id = 0;
				/// <summary>
				/// アイテムIDがコースアイテムの場合はガシャコースのID、それ以外はアイテムの値
				/// </summary>
				public int item_value = 0;
				public int sub_item_value = 0;
				/// <summary>
				/// 排出数
				/// </summary>
				public int unique_flag = 0;
				/// <summary>
				/// 結果の一覧のタブ分割？
				/// </summary>
				public int category = 0;
			}
		}
	}

	/// <summary>
	/// コース詳細取得正常動作のレスポンスデータ型
	/// </summary>
	public class RecievedGachaCourseDetail : ReceivedData {
		/// <summary>
		/// 確率情報
		/// </summary>
		public GachaCourseDetail data = new GachaCourseDetail();
		public class GachaCourseDetail {
			/// <summary>
			/// ヘッダ
			/// </summary>
			public string header = string.Empty;
			/// <summary>
			/// フッタ
			/// </summary>
			public string footer = string.Empty;
			/// <summary>
			/// 確率表示分割単位
			/// </summary>
			public List<CategoryData> category_data = new List<CategoryData>();
			public class CategoryData {
				/// <summary>
				/// 確率表示分割単位 名
				/// </summary>
				public string category_name = string.Empty;
				/// <summary>
				/// 確率表示アイテム
				/// </summary>
				public List<CategoryItem> category_item = new List<CategoryItem>();
				public class CategoryItem {
					/// <summary>
					/// アイテムID
					/// </summary>
					public int id = 0;
					/// <summary>
					/// アイテム名
					/// </summary>
					public string name = string.Empty;
					/// <summary>
					/// アイテム確率
					/// </summary>
					public string probability = string.Empty;
					/// <summary>
					/// ピックアップかどうか
					/// </summary>
					public int pick_up = 0;
					/// <summary>
					/// 限定かどうか
					/// </summary>
					public int limited = 0;
				}
			}
		}
	}
}
