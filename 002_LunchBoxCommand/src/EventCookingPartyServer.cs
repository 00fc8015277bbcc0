/*
 * Fetches cooking-party event data and event rewards from the server and keeps two pieces of
 * static state. mData is the event detail that RequestGetData builds for UI lists, and
 * mTargetDataLists holds the per-event egg lists that SetLists installs. The private receive
 * classes mirror the JSON, and RequestGetData turns them into the public Data, EggData and
 * RewardData types before replacing mData, which GetData returns. IsTargetEgg answers from
 * mTargetDataLists, and GetRewardDataByRewardType filters a Data's rewards by type.
 */
using System.Collections.Generic;

public class EventCookingPartyServer : BaseServer {

	/// <summary>
	/// Starts as an empty Data and is only ever replaced by a new Data, so GetData never returns
	/// null. Before the first successful RequestGetData it holds empty lists and zero points.
	/// </summary>
	private static Data mData = new Data();

	/// <summary>
	/// SetLists replaces this list as a whole. Until then it is empty, so IsTargetEgg returns
	/// false.
	/// </summary>
	private static List<TargetEggData> mTargetDataLists = new List<TargetEggData>();

	private static uint mWwwGid = 0;

	private class receiveData {
		public string result = "FAILED";
		/// <summary>
		/// These two counts gate the loops in RequestGetData: with a count of 0 the matching list
		/// is ignored even if it has entries.
		/// </summary>
		public int egg_counts = 0;
		public int reward_counts = 0;
		public long total_point = 0;
		public long my_point = 0;
		public string title = string.Empty;
		public string description = string.Empty;
		public List<ReceiveDataEgg> egg_datas = new List<ReceiveDataEgg>();
		public List<receiveDataReward> reward_datas = new List<receiveDataReward>();
	}

	private class receiveDataReward {
		/// <summary>
		/// RequestGetData turns any nonzero value here into true.
		/// </summary>
		public int is_can_recieve = 0;
		public int content_type = 0;
		public int content_id = 0;
		public int content_num = 0;
		public long need_point = 0;
		public int gacha_course = 0;
		public string title = string.Empty;
		public string description = string.Empty;
		public int reward_type = 0;
	}

	private class receiveGetPresentData {
		public string result = "FAILED";
		public List<UserPresent.Data> user_presents = null;
	}

	// ExchanegEvent.ExType.COOKING_PARTY
	// UIリスト用
	public class Data {

		public long mTotalPoint = 0;

		public long mMyPoint = 0;

		public string mTitle = string.Empty;

		public string mDescription = string.Empty;

		public List<EggData> mEggDataList = new List<EggData>();

		public List<RewardData> mRewardDataList = new List<RewardData>();

		// コンストラクタ
		public Data () {

		}

		/// <summary>
		/// Stores the given lists by reference, not as copies.
		/// </summary>
		public Data (string title, string description, List<EggData> egg_data_list, List<RewardData> reward_data_list, long total_point, long my_point) {
			mTitle = title;
			mDescription = description;
			mEggDataList = egg_data_list;
			mRewardDataList = reward_data_list;
			mTotalPoint = total_point;
			mMyPoint = my_point;
		}

	}

	/// <summary>
	/// 報酬リストデータ
	/// </summary>
	public class RewardData {
		/// ポイント獲得後かどうか
		public bool mIsCanRecieve = false;

		/// お渡し物のcontent_type
		public UserPresent.eCONTENT_TYPE mContentType = UserPresent.eCONTENT_TYPE.UNKNOWN;

		/// お渡し物のcontent_id
		public int mContentId = 0;

		/// お渡し物のcontent_num
		public int mContentNum = 0;

		/// 必要ポイント
		public long mNeedPoint = 0;

		/// ガチャを引けるかどうか
		public int mGachaCourse = 0;


		public string mTitle = string.Empty;

		public string mDescription = string.Empty;

		public int mRewardType = 0;

		public RewardData (bool is_can_recieve, int content_type, int content_id, int content_num, long need_point, int gacha_course, string title, string description, int reward_type) {
			mIsCanRecieve = is_can_recieve;
			// The cast has no range check, so a number the enum does not name still becomes an
			// enum value.
			mContentType = (UserPresent.eCONTENT_TYPE)content_type;
			mContentId = content_id;
			mContentNum = content_num;
			mNeedPoint = need_point;
			mGachaCourse = gacha_course;
			mTitle = title;
			mDescription = description;
			mRewardType = reward_type;
		}
	}

	public class EggData {
		public int mEggId = 0;
		public int mPoint = 0;

		// コンストラクタ
		public EggData (int egg_id, int point) {
			mEggId = egg_id;
			mPoint = point;
		}
	}

	// イベント情報取得
	public static void RequestGetData (
			int event_id,
			OnFinished on_finished = null
	) {

		CWww.Param[] param = {
			new CWww.Param( "uid", g2User.mGuid ),
			new CWww.Param( "event_id", event_id.ToString())
		};

		uint gid = 0;
		gid = mWwwGid = CWww.Request(Constants.SERVER_NAME + "event/get_cooking_party_datas", param, (res_str) => {
			if(IsSuccess(res_str)) {

				receiveData response = MiniJsonWrapper.ToObject<receiveData>(res_str);
				// Only a non-null reply rebuilds mData. The new lists are built in full before one
				// assignment at the end, so mData is replaced in a single step.
				if (response != null) {
					List<EggData> egg_data_list = new List<EggData>();
					if (response.egg_counts > 0) {
						foreach (ReceiveDataEgg data in response.egg_datas) {
							EggData eggData = new EggData(data.egg_id, data.point);
							egg_data_list.Add(eggData);
						}
					}

					List<RewardData> reward_data_list = new List<RewardData>();
					if (response.reward_counts > 0) {

						foreach(receiveDataReward data in response.reward_datas) {
							// is_can_recieve becomes a bool: 0 gives false, and any other value,
							// such as 1 or 2, gives true.
							RewardData rewardData = new RewardData(
								!(data.is_can_recieve == 0), 
								data.content_type, 
								data.content_id, 
								data.content_num, 
								data.need_point,
								data.gacha_course,
								data.title,
								data.description,
								data.reward_type);
							reward_data_list.Add(rewardData);
						}
					}
					mData = new Data(
						response.title,
						response.description,
						egg_data_list, 
						reward_data_list, 
						response.total_point, 
						response.my_point
					);
				} else {
					// mData keeps its previous contents, and the caller gets
					// RES_STR_DEFAULT_DATA_ERROR instead of the raw reply.
					res_str = RES_STR_DEFAULT_DATA_ERROR;
				}
			}

			if (on_finished != null) {
				on_finished(res_str);
			}
			ReleaseRequest(ref mWwwGid, gid);
		});
	}

	// Data取得
	public static Data GetData () {
		// Returns the shared instance itself, so a caller that changes it changes what later calls
		// see.
		return mData;
	}

	/// <summary>
	/// 報酬の受け取り
	/// ※必ずRequestGetDataを呼んだあとに呼び出すこと
	/// </summary>
	/// <param name="event_id">Event identifier.</param>
	/// <param name="on_finished">On finished.</param>
	public static void RequestGetRewardPresent(int event_id, OnFinished on_finished = null) {
		// Sends only uid and event_id and does not read mData.
		CWww.Param[] param = {
			new CWww.Param( "uid", g2User.mGuid ),
			new CWww.Param( "event_id", event_id.ToString() )
		};

		uint gid = 0;
		gid = mWwwGid = CWww.Request(Constants.SERVER_NAME + "event/req_event_reward_present_all", param, (res_str) => {
			if(IsSuccess(res_str)) {

				receiveGetPresentData response = MiniJsonWrapper.ToObject<receiveGetPresentData>(res_str);
				if (response != null) {

					if (response.user_presents != null) {
						// Only the present list is applied, and mData is left as it was.
						UserPresent.SetUserPresentData(response.user_presents);
					}

				} else {
					res_str = RES_STR_DEFAULT_DATA_ERROR;
				}
			}

			if (on_finished != null) {
				on_finished(res_str);
			}
			ReleaseRequest(ref mWwwGid, gid);
		});
	}

	// 2倍調理対象となる卵陣情報：ログイン時に取得
	public class ReceiveTargetEggData {
		public int event_id = 0;

		public List<ReceiveDataEgg> egg_datas = new List<ReceiveDataEgg>();
	}

	/// <summary>
	/// Public because it is also the element type of ReceiveTargetEggData, which SetLists accepts
	/// from outside this class.
	/// </summary>
	public class ReceiveDataEgg {
		public int egg_id = 0;
		public int point = 0;
	}

	public static void SetLists (List<ReceiveTargetEggData> receive_target_egg_datas) {

		// A null argument returns early and keeps the current lists, while an empty list clears
		// them.
		if( receive_target_egg_datas == null) {
			return;
		}
	
		mTargetDataLists = new List<TargetEggData>();
		foreach(ReceiveTargetEggData recvData in receive_target_egg_datas){
		
			List<EggData> egg_data_list = new List<EggData>();
			// Each received event becomes one TargetEggData. For example, event 5 with eggs (10,
			// 100) and (12, 50) gives event id 5 with two EggData entries.
			foreach(ReceiveDataEgg data in recvData.egg_datas) {
				egg_data_list.Add(new EggData(data.egg_id, data.point));
			}
			TargetEggData targetData = new TargetEggData(recvData.event_id, egg_data_list);
			mTargetDataLists.Add(targetData);
		}
	
	}

	public static bool IsTargetEgg (int egg_id) {

		bool result = false;

		// 2倍調理対象となる卵陣情報：ログイン時に取得
		foreach(TargetEggData data in mTargetDataLists) {

			// Events that DataEvent does not report as enabled are skipped, so an egg listed only
			// under such events gives false.
			if( !DataEvent.CheckEnableEventById(data.mEventId)) {
				// 開催中じゃないならスキップ
				continue;
			}

			EggData findEgg = data.mEggDataList.Find( (EggData ed) => {
				return ed.mEggId == egg_id;
			});

			// Stops at the first enabled event that lists the egg. With event 5 inactive listing
			// egg 10 and event 6 active listing egg 12, the result is true for 12 and false for
			// 10.
			if( findEgg != null) {
				result = true;
				break;
			}
		}
	
		return result;
	}

	public class TargetEggData {
		public int mEventId = 0;
		public List<EggData> mEggDataList = new List<EggData>();

		public TargetEggData () {

		}
 		public TargetEggData (int event_id, List<EggData> egg_data_list) {
			mEventId = event_id;
			mEggDataList = egg_data_list;
		}
	}

	/// <summary>
	/// データの中で、指定のタイプの報酬データを返す
	/// </summary>
	/// <returns>The reward data by reward type.</returns>
	/// <param name="event_data">Event data.</param>
	/// <param name="reward_type">Reward type.</param>
	public static List<RewardData> GetRewardDataByRewardType (Data event_data, eREWARD_TYPE reward_type) {

		// A null Data gives a new empty list rather than null.
		if( event_data == null ) {
			return new List<RewardData>();
		}

		// FindAll returns a new list, so callers can change it without touching mRewardDataList.
		// The match compares the stored int with the enum's number, so SOLO matches 2.
		return event_data.mRewardDataList.FindAll((RewardData data) => {
				return data.mRewardType == (int)reward_type;
		});
	}

	/// <summary>
	/// The numbers follow declaration order, UNKNOWN 0, OVERALL 1 and SOLO 2, and are compared with
	/// reward_type as received from the server.
	/// </summary>
	public enum eREWARD_TYPE {
		UNKNOWN,          /// 不明
		OVERALL,          /// 全体報酬
		SOLO,             /// 個人報酬
	}
}
