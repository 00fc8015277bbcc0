/*
 * Submits a serial code and, when the server accepts it, adds the returned prize presents to the
 * local present list; on_finished always gets the raw reply.
 */
using System.Collections.Generic;
using UnityEngine;


public class SerialCodeServer : BaseServer
{
	private class ReceiveData
	{
		public string result = "FAILED";
		public List<UserPresent.Data> user_presents;
	}

	private static uint mWwwGid;


	//=============================================================================
	// シリアルコード入力
	//=============================================================================
	public static void RequestInputSerial(string input_code, OnFinished on_finished = null)
	{
		CWww.Param[] param_list =
		{
			new CWww.Param("uid", g2User.mGuid),
			new CWww.Param("serial_code", input_code)
		};

		uint gid = 0;
		gid = mWwwGid = CWww.Request
		(
			Constants.SERVER_NAME + "serial_code/receive_serial_code_prize",
			param_list,
			delegate(string res_str)
			{
				if (IsSuccess(res_str))
				{
					ReceiveData receive_data = MiniJsonWrapper.ToObject<ReceiveData>(res_str);
					// A success reply without presents changes nothing locally.
					if (receive_data.user_presents != null)
					{
						// プレゼント追加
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
}
