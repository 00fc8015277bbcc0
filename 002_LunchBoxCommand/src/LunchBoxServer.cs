using System.Collections.Generic;


/// <summary>
/// Sends one finished lunch box to the server and applies the returned user, diagnosis, achievement
/// and present data locally.
/// </summary>
public class LunchBoxServer : BaseServer
{
	private class MakeReceiveData
	{
		public string result = "FAILED";
		public g2User.Data user_data;
		public DataLunchBox.DiagnosticationData diagnostication;
		public List<UserAchieve.Data> user_achieve;
		public List<UserPresent.Data> user_presents;
	}

	private static uint mWwwGid = 0;


	//=============================================================================
	// 弁当作成
	//=============================================================================
	public static void RequestLunchBoxMake(string luncbox_data, OnFinished on_finished = null)
	{
		CWww.Param[] param_list = 
		{
			new CWww.Param("uid", g2User.mGuid),
			new CWww.Param("json_lunchbox_data", luncbox_data),
			new CWww.Param("json_gp_data", CacheSave.GetPlayLogInJson())
		};

		uint gid = 0;
		gid = mWwwGid = CWww.Request
		(
			Constants.SERVER_NAME + "lunchbox/lunchbox_make",
			param_list,
			delegate(string res_str)
			{
				if (IsSuccess(res_str))
				{
					MakeReceiveData receive_data = MiniJsonWrapper.ToObject<MakeReceiveData>(res_str);
					// The play log went up with this request, so it is cleared only once the
					// server reports success; on failure it stays queued for the next send.
					CacheSave.ClearPlayLog();

					// g2User
					if (receive_data.user_data != null)
					{
						g2User.SetUserData(receive_data.user_data);
					}

					// 弁当診断
					if (receive_data.diagnostication != null)
					{
						DataLunchBox.SetDiagnosticationData(receive_data.diagnostication);
					}
					// 実績報酬
					if (receive_data.user_achieve != null)
					{
						UserAchieve.SetUserAchieveData(receive_data.user_achieve);
					}

					// プレゼント
					if(receive_data.user_presents != null){
						UserPresent.SetUserPresentData(receive_data.user_presents);
					}
				}

				if (on_finished != null)
				{
					on_finished(res_str);
				}
				// The handle is killed after the callback runs, so the callback still sees the
				// live request; each reply kills its own request and clears mWwwGid only while it
				// still holds that request's handle.
				ReleaseRequest(ref mWwwGid, gid);
			}
		);
	}
}
