/*
 * Talks to the panel-flip mini-game endpoints and keeps the latest server state in three static
 * fields, which the getters at the end hand out. RequestGetInfoPanelFlip refreshes the play
 * counts, RequestStartPanelFlip pays the cost and loads the board, and RequestFinishPanelFlip
 * reports the result and stores the prize. Finish sends back the sequence that Start stored, so a
 * successful Start has to come first; without one, "[]" is sent. Each callback updates state only
 * on a successful reply that parses, then calls on_finished, and finally releases the handle it
 * captured.
 */
using System.Collections.Generic;


public class MiniGameServer : BaseServer
{
	public class PanalFlipInfo
	{
		public int mUseGoldEggCount;
		public int mFreePlayCount;
		public bool mIsRestart;

		public PanalFlipInfo(){}
		/// <summary>
		/// is_restart arrives as an int: 0 maps to false, and any other value, such as 1 or -1,
		/// maps to true.
		/// </summary>
		public PanalFlipInfo(int use_gold_egg_count, int free_play_count, int is_restart = 0)
		{
			this.mUseGoldEggCount = use_gold_egg_count;
			this.mFreePlayCount = free_play_count;
			this.mIsRestart = is_restart == 0 ? false : true;
		}
	}

	public enum ePlayCondition : int
	{
		NEW_GAME = 0,
		CONTINUE,
	}

	public class PanalFlipPanelData
	{
		public int mId;
		public string mName = string.Empty;
		public int mPanelId;
		public int mIconEggId;
		public int mScore;
		public int mWeight;
		public int mFuncType1;
		public int mFuncData1;
		public int mFuncType2;
		public int mFuncData2;
	}

	public class PanalFlipRewardData
	{
		public int mId;
		public int mScoreRangeMin;
		public int mScoreRangeMax;
		public int mPresentId;
		public UserPresent.eCONTENT_TYPE mContentType;
		public int mContentId;
		public int mContentNum;
	}

	public class PanalFlipData
	{
		public ePlayCondition mPlayCondition;
		public int mFlipCount;
		public int mPanelCountWidth;
		public List<int> mSequenceDataLists = new List<int>();
		public List<PanalFlipPanelData> mPanelDataLists = new List<PanalFlipPanelData>();
		public List<PanalFlipRewardData> mRewardDataLists = new List<PanalFlipRewardData>();

		public PanalFlipData(){}
		public PanalFlipData(int play_condition, int flip_count, int panel_count_width, List<int> sequence_data_lists, List<PanalFlipPanelData> panel_data_lists, List<PanalFlipRewardData> reward_data_lists)
		{
			// The int is cast without a range check, so a value such as 5 becomes an
			// ePlayCondition that has no named member.
			this.mPlayCondition =(ePlayCondition)play_condition;
			this.mFlipCount = flip_count;
			this.mPanelCountWidth = panel_count_width;
			// The three lists are stored by reference and replace the empty defaults, so the lists
			// passed in become this object's lists.
			this.mSequenceDataLists = sequence_data_lists;
			this.mPanelDataLists = panel_data_lists;
			this.mRewardDataLists = reward_data_lists;
		}
	}

	private class receivePanalFlipGetInfoData
	{
		public string result = "FAILED";
		public int use_gold_egg_count;
		public int free_play_count;
		public int is_restart;
	}
	private class receivePanalFlipStartData
	{
		public string result = "FAILED";
		public int play_condition;
		public int flip_count;
		public int panel_count_width;
		public List<int> sequence_datas = new List<int>();
		public List<PanalFlipPanelData> panel_datas = new List<PanalFlipPanelData>();
		public List<PanalFlipRewardData> reward_datas = new List<PanalFlipRewardData>();
		public g2User.Data user_data;
		public List<UserItem.Data> user_item;
	}
	private class receivePanalFlipFinishData
	{
		public string result = "FAILED";
		public PanalFlipRewardData present = new PanalFlipRewardData();
		public int use_gold_egg_count;
		public int free_play_count;
	}

	// コスト種別
	// 0:不正,1:フリープレイ,2:チケット消費プレイ,3:金たまご消費プレイ
	public enum eCostType : int
	{
		UNKNOWN = 0,
		FREE_PLAY = 1,
		TICKET_PLAY,
		GOLD_EGG_PLAY
	}

	/// <summary>
	/// Each static starts as an empty instance, so the getters return a non-null object before the
	/// first successful reply.
	/// </summary>
	private static PanalFlipInfo mPanalFlipInfo = new PanalFlipInfo();
	private static PanalFlipData mPanalFlipData = new PanalFlipData();
	private static PanalFlipRewardData mPresentData = new PanalFlipRewardData();

	/// <summary>
	/// All three requests write this field, and each callback holds its own gid, so a newer request
	/// that overwrites the field does not change the handle an older reply passes to
	/// ReleaseRequest.
	/// </summary>
	private static uint mWwwGid = 0;

	// ==================================================
	// パネルフリップ情報取得
	// ==================================================
	public static void RequestGetInfoPanelFlip(OnFinished on_finished = null)
	{
		CWww.Param[] param_list =
		{
			new CWww.Param("uid", g2User.mGuid)
		};

		uint gid = 0;
		// The local gid keeps this call's handle for the closure, because the next request from
		// this class overwrites mWwwGid.
		gid = mWwwGid = CWww.Request
		(
			Constants.SERVER_NAME + "mini_game/get_panel_flip_info",
			param_list,
			delegate(string res_str)
			{
				if (IsSuccess(res_str))
				{
					receivePanalFlipGetInfoData receive_data = MiniJsonWrapper.ToObject<receivePanalFlipGetInfoData>(res_str);
					if (receive_data != null)
					{
						mPanalFlipInfo = new PanalFlipInfo(receive_data.use_gold_egg_count, receive_data.free_play_count, receive_data.is_restart);
					}
					else
					{
						// If the parse gives null, the previous info is kept and on_finished gets
						// the error string instead of the raw reply.
						res_str = RES_STR_DEFAULT_DATA_ERROR;
					}
				}

				if (on_finished != null)
				{
					on_finished(res_str);
				}
				// ReleaseRequest runs after on_finished, on success and failure alike.
				ReleaseRequest(ref mWwwGid, gid);
			}
		);
	}

	// ==================================================
	// パネルフリップスタート(スタート時にhttp通信する)
	// ==================================================
	public static void RequestStartPanelFlip(eCostType cost_type, int cost_num, OnFinished on_finished = null)
	{
		CWww.Param[] param_list =
		{
			new CWww.Param("uid", g2User.mGuid),
			new CWww.Param("cost_type", ((int)cost_type).ToString()),
			new CWww.Param("cost_num", cost_num.ToString())
		};

		uint gid = 0;
		gid = mWwwGid = CWww.Request
		(
			Constants.SERVER_NAME + "mini_game/panel_flip_start",
			param_list,
			delegate(string res_str)
			{
				if (IsSuccess(res_str))
				{
					receivePanalFlipStartData receive_data = MiniJsonWrapper.ToObject<receivePanalFlipStartData>(res_str);
					if (receive_data != null)
					{
						// This replaces the whole board, including the sequence that
						// RequestFinishPanelFlip later sends back.
						mPanalFlipData = new PanalFlipData
							(
								receive_data.play_condition,
								receive_data.flip_count,
								receive_data.panel_count_width,
								receive_data.sequence_datas,
								receive_data.panel_datas,
								receive_data.reward_datas
							);

						// 消費されたものを反映
						if (receive_data.user_data != null)
						{
							// Each part is applied only when the reply carries it, and a missing
							// part leaves the local copy as it was.
							g2User.SetUserData(receive_data.user_data);
						}
						if (receive_data.user_item != null)
						{
							UserItem.SetItemData(receive_data.user_item);
						}
					}
					else
					{
						res_str = RES_STR_DEFAULT_DATA_ERROR;
					}
				}

				if (on_finished != null)
				{
					on_finished(res_str);
				}
				ReleaseRequest(ref mWwwGid, gid);
			}
		);
	}

	// ==================================================
	// パネルフリップ終了
	// ==================================================
	public static string IntListToJson(List<int> lists)
	{
		// 列挙したデータをjsonに変換して返す
		string json_sequence = "[";
		
		// Builds the JSON array by hand: [3, 1, 4] gives "[3,1,4]", an empty list gives "[]", and
		// a null list throws on lists.Count.
		for (int ii = 0; ii < lists.Count; ++ii)
		{
			// カンマだけ外したかったので
			if(ii != 0)
			{
				json_sequence += ",";
			}
			json_sequence += lists[ii].ToString();
		}
		
		json_sequence += "]";
		
		return json_sequence;
	}
	
	public static void RequestFinishPanelFlip(int play_score, List<int> play_result, OnFinished on_finished = null)
	{
		CWww.Param[] param_list =
		{
			new CWww.Param("uid", g2User.mGuid),
			new CWww.Param("play_score", play_score.ToString()),
			new CWww.Param("play_result", IntListToJson(play_result)),
			new CWww.Param("play_sequence", IntListToJson(mPanalFlipData.mSequenceDataLists))
		};

		uint gid = 0;
		gid = mWwwGid = CWww.Request
		(
			Constants.SERVER_NAME + "mini_game/panel_flip_finish",
			param_list,
			delegate(string res_str)
			{
				if (IsSuccess(res_str))
				{
					receivePanalFlipFinishData receive_data = MiniJsonWrapper.ToObject<receivePanalFlipFinishData>(res_str);
					if (receive_data != null)
					{
						mPresentData = receive_data.present;
						// The info is built without is_restart, so mIsRestart is false after every
						// finished game until the next info request.
						mPanalFlipInfo = new PanalFlipInfo(receive_data.use_gold_egg_count, receive_data.free_play_count);
					}
					else
					{
						res_str = RES_STR_DEFAULT_DATA_ERROR;
					}
				}

				if (on_finished != null)
				{
					on_finished(res_str);
				}
				ReleaseRequest(ref mWwwGid, gid);
			}
		);
	}

	// ==================================================
	// サーバ側に保存されているオブジェクトを提供する側にメソッド追加
	// ==================================================
	public static PanalFlipInfo GetPanalFlipInfo()
	{
		// These getters return the live shared objects, so a caller's edits change the state held
		// here until the next reply replaces it.
		return mPanalFlipInfo;
	}
	public static PanalFlipData GetPanalFlipData()
	{
		return mPanalFlipData;
	}
	public static PanalFlipRewardData GetPanalFlipPresentData()
	{
		return mPresentData;
	}
}
