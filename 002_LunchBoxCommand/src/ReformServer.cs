/*
 * Sets the user's reform item on the server by id. A success reply may carry user data and
 * achievement data, and each is applied only when present, before on_finished gets the raw reply.
 */
using System.Collections.Generic;
using UnityEngine;


public class ReformServer : BaseServer
{
	private class ReceiveData
	{
		public string result = "FAILED";
		public g2User.Data user_data;
		public List<UserAchieve.Data> user_achieve;
	}

	private static uint mWwwGid;


	//=============================================================================
	// リフォーム設定
	//=============================================================================
	public static void RequestSetReform
	(
		int reform_item_id,
		OnFinished on_finished = null
	)
	{
		CWww.Param[] param_list = 
		{
			new CWww.Param("uid", g2User.mGuid),
			new CWww.Param("reform_item_id", reform_item_id.ToString())
		};

		uint gid = 0;
		gid = mWwwGid = CWww.Request
		(
			Constants.SERVER_NAME + "user/set_user_reform",
			param_list,
			delegate(string res_str)
			{
				if (IsSuccess(res_str))
				{
					ReceiveData receive_data = MiniJsonWrapper.ToObject<ReceiveData>(res_str);

					// g2User反映
					if (receive_data.user_data != null)
					{
						g2User.SetUserData(receive_data.user_data);
					}

					// 実績報酬
					if(receive_data.user_achieve != null)
					{
						UserAchieve.SetUserAchieveData(receive_data.user_achieve);
					}
				}

				if (on_finished != null)
				{
					on_finished(res_str);
				}
				// The handle this call captured is released after on_finished, on success and
				// failure alike.
				ReleaseRequest(ref mWwwGid, gid);
			}
		);
	}
}
