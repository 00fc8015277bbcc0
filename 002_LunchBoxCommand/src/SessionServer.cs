/// <summary>
/// Reports a session's start and end dates to the server, using the current game time as the start.
/// It returns false without sending when there is no user id yet, and true once the request is
/// sent; the callback gets the raw reply with no success check.
/// </summary>
public class SessionServer : BaseServer
{
	private static uint mWwwGid = 0;


	//=============================================================================
	// セッション日時リクエスト
	//=============================================================================
	public static bool ReqLogStartEndDate(string end_date, OnFinished on_finished = null)
	{
		if (string.IsNullOrEmpty(g2User.mGuid))
		{
			return false;
		}

		CWww.Param[] param_list = 
		{
			new CWww.Param("uid", g2User.mGuid),
			new CWww.Param("start_date", GDUtillity.ExchangeDateTime2Str(GameCtrl.GetNowDateTime())),
			new CWww.Param("end_date", end_date)
		};

		uint gid = 0;
		gid = mWwwGid = CWww.Request
		(
			Constants.SERVER_NAME + "session/set_session_date",
			param_list,
			delegate(string res_str)
			{
				if (on_finished != null)
				{
					on_finished(res_str);
				}
				ReleaseRequest(ref mWwwGid, gid);
			}
		);
		
		return true;
	}
}
