/*
 * Buys a shop item by id and sends the cached play log with the request. A success reply clears
 * that log, then applies user data, items and cookware, each only when present, before on_finished
 * gets the raw reply.
 */
using System.Collections.Generic;


public class ShopServer : BaseServer
{
	private class ReceiveData
	{
		public string result = "FAILED";
		public g2User.Data user_data;
		public List<UserItem.Data> user_items;
		public List<UserCookware.Data> user_cookware;
	}

	private static uint mWwwGid;


	//=============================================================================
	// ショップ石およびコインでアイテム購入
	//=============================================================================
	public static void RequestBuyShopItem(int shop_id, OnFinished on_finished = null)
	{
		CWww.Param[] param_list = 
		{
			new CWww.Param("uid", g2User.mGuid),
			new CWww.Param("shop_id", shop_id.ToString()),
			new CWww.Param("json_gp_data", CacheSave.GetPlayLogInJson())
		};

		uint gid = 0;
		gid = mWwwGid = CWww.Request
		(
			Constants.SERVER_NAME + "shop/buy",
			param_list,
			delegate(string res_str)
			{
				if (IsSuccess(res_str))
				{
					ReceiveData receive_data = MiniJsonWrapper.ToObject<ReceiveData>(res_str);
					// The log is cleared only on success, after it went out with this request; a
					// failed reply leaves it in place.
					CacheSave.ClearPlayLog();

					// ライフ反映
					if (receive_data.user_data != null)
					{
						g2User.SetUserData(receive_data.user_data);
					}

					// ユーザーアイテム反映
					if (receive_data.user_items != null)
					{
						UserItem.SetItemData(receive_data.user_items);
					}

					// ユーザー調理器具反映
					if (receive_data.user_cookware != null)
					{
						// Cookware is applied last, after user data and items, and is skipped when
						// the reply has none.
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
}
