/*
 * Runs a trade by id on the server and, on success, applies the item list the reply carries to the
 * local item data; on_finished always gets the raw reply.
 */
using System.Collections.Generic;


public class TradeServer : BaseServer
{
	private class ReceiveData
	{
		public string result = "FAILED";
		public List<UserItem.Data> user_item;
	}

	private static uint mWwwGid;


	//=============================================================================
	// 交換実行
	//=============================================================================
	public static void RequestExecutionTrade(int trade_id, OnFinished on_finished = null)
	{
		CWww.Param[] param_list =
		{
			new CWww.Param("uid", g2User.mGuid),
			new CWww.Param("trade_id", trade_id.ToString())
		};

		uint gid = 0;
		gid = mWwwGid = CWww.Request
		(
			Constants.SERVER_NAME + "trade/execution_trade",
			param_list,
			delegate(string res_str)
			{
				if (IsSuccess(res_str))
				{
					ReceiveData receive_data = MiniJsonWrapper.ToObject<ReceiveData>(res_str);

					// ユーザーアイテム反映
					if (receive_data.user_item != null)
					{
						UserItem.SetItemData(receive_data.user_item);
					}
				}

				if (on_finished != null)
				{
					on_finished(res_str);
				}
				// The handle is released after the callback, whatever the reply was.
				ReleaseRequest(ref mWwwGid, gid);
			}
		);
	}
}
