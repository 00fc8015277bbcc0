/*
 * Fetches, claims and shares presents through the server, and writes each reply into UserPresent
 * and the other user stores. RequestRecievePresent picks one of two endpoints by eREQUEST_TYPE and
 * sends the cached play log. On success it applies every part the reply carries, then removes the
 * claimed present from the local list. RequestSharePresent clears a static flag when it sends and
 * sets it only when the reply brings a present; IsGetPresent reads that flag. All requests share
 * one mWwwGid, while each callback releases the handle it captured.
 */
using System.Collections.Generic;


public class PresentServer : BaseServer
{
	/// <summary>
	/// This value picks the endpoint: INFORMATION posts to "present/info_present", and any other
	/// value posts to "present/receive".
	/// </summary>
	public enum eREQUEST_TYPE
	{
		DEFAULT = 0,
		INFORMATION = 1,
	}

	private class ReceiveData
	{
		public string result = "FAILED";
		public List<UserPresent.Data> user_presents;
	}

	private class ReceivePresentData
	{
		public string result = "FAILED";
		public UserPresent.Data user_present;
		public g2User.Data user_data;
		public List<UserItem.Data> user_item;
		public List<UserEgg.Data> user_egg;
		public List<UserCookware.Data> user_cookware;
		public List<UserRecipe.Data> user_recipe;
		public List<UserAchieve.Data> user_achieve;
	}

	private class ShareReceiveData
	{
		public string result = "FAILED";
		public g2User.Data user_data;
		/// <summary>
		/// This holds a single present, not a list, and it is passed to SetReceivePresentData.
		/// </summary>
		public UserPresent.Data user_presents;
		public List<UserItem.Data> user_item;
	}


	/// <summary>
	/// The flag is false from the start of each share request until a reply with a present arrives,
	/// and it stays false after a failed reply or a reply with no present.
	/// </summary>
	private static bool mSharePresentGet;

	private static uint mWwwGid = 0;


	//=============================================================================
	// プレゼント一覧取得
	//=============================================================================
	public static void RequestPresentList(OnFinished on_finished = null)
	{
		CWww.Param[] param_list = 
		{
			new CWww.Param("uid", g2User.mGuid)
		};

		uint gid = 0;
		gid = mWwwGid = CWww.Request
		(
			Constants.SERVER_NAME + "present/get_user_presents",
			param_list,
			delegate(string res_str)
			{
				if (IsSuccess(res_str))
				{
					// The local presents are reset before parsing, so a success reply without
					// user_presents leaves the list empty.
					UserPresent.InitUserPresentDatas();
					ReceiveData receive_data = MiniJsonWrapper.ToObject<ReceiveData>(res_str);
					if(receive_data.user_presents != null)
					{
						UserPresent.SetUserPresentData(receive_data.user_presents);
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


	//=============================================================================
	// プレゼント受け取る
	//=============================================================================
	public static void RequestRecievePresent
	(
		int user_present_id,
		eREQUEST_TYPE type,
		OnFinished on_finished = null
	)
	{
		CWww.Param[] param_list =
		{
			new CWww.Param("uid", g2User.mGuid),
			new CWww.Param("user_present_id", user_present_id.ToString()),
			new CWww.Param("json_gp_data", CacheSave.GetPlayLogInJson())
		};

		// This is the default endpoint; the switch changes it only for INFORMATION.
		string server_name = Constants.SERVER_NAME + "present/receive";
		switch(type)
		{
		case eREQUEST_TYPE.INFORMATION: // お知らせプレゼント
			server_name = Constants.SERVER_NAME + "present/info_present";
			break;

		default:
			break;
		}

		uint gid = 0;
		gid = mWwwGid = CWww.Request
		(
			server_name,
			param_list,
			delegate(string res_str)
			{
				if (IsSuccess(res_str))
				{
					ReceivePresentData receive_data = MiniJsonWrapper.ToObject<ReceivePresentData>(res_str);
					// The play log went out with this request, so it is cleared only once the
					// server accepts it; a failed reply leaves it in place.
					CacheSave.ClearPlayLog();

					// 当該プレゼント取得状態を更新
					if (receive_data.user_present != null)
					{
						UserPresent.SetReceivePresentData(receive_data.user_present);
					}

					// ライフ反映
					if (receive_data.user_data != null)
					{
						g2User.SetUserData(receive_data.user_data);
					}
					// アイテム
					if (receive_data.user_item != null)
					{
						UserItem.SetItemData(receive_data.user_item);
					}
					// タマゴ
					if (receive_data.user_egg != null)
					{
						UserEgg.SetEggData(receive_data.user_egg);
					}
					// 調理器具
					if (receive_data.user_cookware != null)
					{
						UserCookware.SetUserCookWareData(receive_data.user_cookware);
					}
					// レシピ
					if (receive_data.user_recipe != null)
					{
						UserRecipe.SetUserReceipeData(receive_data.user_recipe);
					}
					// 実績報酬
					if(receive_data.user_achieve != null)
					{
						UserAchieve.SetUserAchieveData(receive_data.user_achieve);
					}

					// プレゼント一覧から削除
					UserPresent.RemoveUserPresentsById(user_present_id);
				}

				if (on_finished != null)
				{
					on_finished(res_str);
				}
				ReleaseRequest(ref mWwwGid, gid);
			}
		);
	}


	//=============================================================================
	// シェア、掲示板し完了後にプレゼント一覧更新リクエスト
	//=============================================================================
	/// <summary>
	/// シェア、掲示板送信完了時にプレゼント更新
	/// </summary>
	public static bool IsGetPresent()
	{
		return mSharePresentGet;
	}
	
	/// <summary>
	/// プレゼント一覧更新
	/// </summary>
	/// <param name="place">返事一覧更新</param>
	/// <param name="on_finished">コールバック</param>
	public static void RequestSharePresent(UserPresent.eSHARE_PRESENT_PLACE place, OnFinished on_finished = null)
	{
		// The flag is cleared before sending, so IsGetPresent reads false while the reply is
		// pending.
		mSharePresentGet = false;
		CWww.Param[] param_list = 
		{
			new CWww.Param("uid", g2User.mGuid),
			new CWww.Param("share_place", ((int)place).ToString())
		};
		
		uint gid = 0;
		gid = mWwwGid = CWww.Request
			(
				Constants.SERVER_NAME + "present/sns_share_present",
				param_list,
				delegate(string res_str)
				{
					if (IsSuccess(res_str))
					{
						ShareReceiveData receive_data = MiniJsonWrapper.ToObject<ShareReceiveData>(res_str);
						
						// ライフ反映
						if (receive_data.user_data != null)
						{
							g2User.SetUserData(receive_data.user_data);
						}
						// プレゼントがあれば更新
						if(receive_data.user_presents != null)
						{
							// Only a reply that carries a present sets the flag.
							mSharePresentGet = true;
							UserPresent.SetReceivePresentData(receive_data.user_presents);
						}
						
						// アイテム
						if (receive_data.user_item != null)
						{
							UserItem.SetItemData(receive_data.user_item);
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
}
