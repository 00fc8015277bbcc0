/// <summary>
/// Sends three tutorial milestones: finishing the cooking tutorial for a cookware id, claiming the
/// tutorial present, and finishing the tutorial. Each method returns at once when there is no user
/// id, sending nothing and never calling on_finished, so a caller that waits on the callback gets
/// none. On success the reply's cookware or user data is applied when present, then on_finished
/// runs and the handle is released.
/// </summary>
public class TutorialServer : BaseServer
{
	private class ReceiveCookingData
	{
		public string result = "FAILED";
		/// <summary>
		/// This holds a single cookware entry, not a list.
		/// </summary>
		public UserCookware.Data user_cookware;
	}

	/// <summary>
	/// The present reply and the tutorial-finish reply share this class, since both carry only user
	/// data.
	/// </summary>
	private class ReceivData
	{
		public string result = "FAILED";
		public g2User.Data user_data;
	}

	private static uint mWwwGid;


	//=============================================================================
	// かんたんクッキングのチュートリアル終了
	//=============================================================================
	public static void RequestCookingTutorialFinish(int cookware_id, OnFinished on_finished = null)
	{
		// This return skips on_finished, so callers cannot rely on the callback when there is no
		// user id.
		if (string.IsNullOrEmpty(g2User.mGuid))
		{
			return;
		}

		CWww.Param[] param_list =
		{
			new CWww.Param("uid", g2User.mGuid),
			new CWww.Param("cookware_id", cookware_id.ToString())
		};

		uint gid = 0;
		gid = mWwwGid = CWww.Request
		(
			Constants.SERVER_NAME + "cooking/cooking_tutorial_finish",
			param_list,
			delegate(string res_str)
			{
				if (IsSuccess(res_str))
				{
					ReceiveCookingData receive_data = MiniJsonWrapper.ToObject<ReceiveCookingData>(res_str);

					// 調理器具反映
					if (receive_data.user_cookware != null)
					{
						UserCookware.SetUserCookWareData(receive_data.user_cookware);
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
	// チュートリアルプレゼント
	//=============================================================================
	public static void RequestPresentGoldEgg(OnFinished on_finished = null)
	{
		// Same guard as the cooking tutorial: with no user id, nothing is sent and on_finished is
		// not called.
		if (string.IsNullOrEmpty(g2User.mGuid))
		{
			return;
		}

		CWww.Param[] param_list = 
		{
			new CWww.Param("uid", g2User.mGuid),
		};

		uint gid = 0;
		gid = mWwwGid = CWww.Request
		(
			Constants.SERVER_NAME + "user/tutorial_present",
			param_list,
			delegate(string res_str)
			{
				if (IsSuccess(res_str))
				{
					ReceivData receive_data = MiniJsonWrapper.ToObject<ReceivData>(res_str);

					// ライフ反映
					if (receive_data.user_data != null)
					{
						g2User.SetUserData(receive_data.user_data);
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
	// チュートリアル終了
	//=============================================================================
	public static void RequestTutorialFinish(OnFinished on_finished = null)
	{
		// Same guard again: with no user id, this method neither sends nor calls back.
		if (string.IsNullOrEmpty(g2User.mGuid))
		{
			return;
		}

		CWww.Param[] param_list =
		{
			new CWww.Param("uid", g2User.mGuid),
		};

		uint gid = 0;
		gid = mWwwGid = CWww.Request
		(
			Constants.SERVER_NAME + "user/tutorial_finish",
			param_list,
			delegate(string res_str)
			{
				if (IsSuccess(res_str))
				{
					ReceivData receive_data = MiniJsonWrapper.ToObject<ReceivData>(res_str);

					// ライフ反映
					if (receive_data.user_data != null)
					{
						g2User.SetUserData(receive_data.user_data);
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
