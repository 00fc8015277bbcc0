/*
 * Sends the two calls for buying jewels: a notice before purchase with the product id, then the
 * purchase itself with the receipt. Only the reply to the second call changes local state: it
 * updates user data and presents, then refreshes the gold egg shown in the header.
 */
using System.Collections.Generic;


public class PurchaseServer : BaseServer
{
	private class ReceiveData
	{
		public string result = "FAILED";
		public g2User.Data user_data;
		public List<UserPresent.Data> user_presents;
	}

	private static uint mWwwGid;

	/// <summary>
	/// 事前リクエスト
	/// </summary>
	/// <param name="product_id">商品ID</param>
	/// <param name="on_finished">終了コールバック</param>
	public static void RequestPurchaseBefore(string product_id, OnFinished on_finished)
	{
		CWww.Param[] param_list = 
		{
			new CWww.Param("uid", g2User.mGuid),
			new CWww.Param("product_id", product_id),
		};

		uint gid = 0;
		gid = mWwwGid = CWww.Request
		(
			Constants.SERVER_NAME + "payment/buy_jewel_before",
			param_list,
			delegate(string res_str)
			{
				// The success branch is empty, so nothing local changes and on_finished gets the
				// raw reply either way.
				if (IsSuccess(res_str))
				{
				}

				// on_finished has no default here, but it is still null-checked.
				if (on_finished != null)
				{
					on_finished(res_str);
				}
				ReleaseRequest(ref mWwwGid, gid);
			}
		);
	}

	/// <summary>
	/// リクエスト
	/// </summary>
	/// <param name="product_id">商品ID</param>
	/// <param name="receipt">レシート</param>
	/// <param name="is_register">商品を買ったか</param>
	/// <param name="on_finished">終了コールバック</param>
	public static void RequestPurchase(string product_id, string receipt, bool is_register, OnFinished on_finished)
	{
		CWww.Param[] param_list = 
		{
			new CWww.Param("uid", g2User.mGuid),
			new CWww.Param("product_id", product_id),
			new CWww.Param("receipt", receipt),
			new CWww.Param("is_register", is_register.ToString()),
		};

		uint gid = 0;
		gid = mWwwGid = CWww.Request
		(
			Constants.SERVER_NAME + "payment/buy_jewel",
			param_list,
			delegate(string res_str)
			{
				if (IsSuccess(res_str))
				{
					ReceiveData receive_data = MiniJsonWrapper.ToObject<ReceiveData>(res_str);

					// ゴールド卵が返ってきているので更新
					if (receive_data.user_data != null)
					{
						g2User.SetUserData(receive_data.user_data, false);
					}
					if(receive_data.user_presents != null){
						UserPresent.SetUserPresentData(receive_data.user_presents);
					}

					// ヘッダーの金たまご更新
					HeaderAccessor.header.ReflectGoldEgg();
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
