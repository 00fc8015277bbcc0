/*
 * Sends the cooking requests to the game server and, when a reply succeeds, copies the user,
 * cookware, recipe, egg, achievement, present and item data it returns into the client's static
 * stores. Every public method takes the same path. It builds a parameter array that starts with
 * the player's uid and calls CWww.Request with an endpoint under Constants.SERVER_NAME. Its
 * callback checks IsSuccess, deserializes the reply with MiniJsonWrapper, applies each non-null
 * part, then calls on_finished with the raw reply string whether or not the request succeeded.
 * Each method that sends json_gp_data clears the cached play log after a success, and all methods
 * share one static handle field.
 */
using System.Collections.Generic;

/// <summary>
/// Each request overwrites the single static handle in mWwwGid, but each callback kills its own
/// request and clears mWwwGid only while it still holds that request's handle.
/// </summary>
public class CookingServer : BaseServer {

	/// <summary>
	/// Holds the handle of the latest request from any method here. Each callback passes
	/// ReleaseRequest a reference to this field together with its own captured gid.
	/// </summary>
	private static uint mWwwGid = 0;

	/// <summary>
	/// Reply shape used by most endpoints here. A part the deserializer leaves null means that part
	/// of the local data is left untouched.
	/// </summary>
	private class ReceiveData {
		public string result = "FAILED";
		public g2User.Data user_data  = null;
		public UserCookware.Data user_cookware = null;
		public UserRecipe.Data user_recipe = null;
		/// <summary>
		/// Only RequestCookingStateUpdate reads this field, and only when that call asked for
		/// versions.
		/// </summary>
		public GameVersion.Data versions;
		/// <summary>
		/// Stays 0 unless the reply sets it, and the callbacks skip SetServerTime for 0 or negative
		/// values.
		/// </summary>
		public long server_time;
	}

	/// <summary>
	/// Reply shape for finishing a cook and for using an item while cooking. Unlike ReceiveData,
	/// cookware arrives as a list, and eggs can come both as a single egg and as a list.
	/// </summary>
	private class CookFinishReceiveData {
		public string result = "FAILED";
		public g2User.Data user_data  = null;
		public List<UserCookware.Data> user_cookware = null;
		public List<UserAchieve.Data> user_achieve = null;
		public UserEgg.Data user_egg = null;
		public List<UserEgg.Data> user_eggs = null;
		public List<UserPresent.Data> user_presents = null;
		public List<UserItem.Data> user_item = null;
	}

	// -------------------------------------------------------------------------

	// 調理開始
	public static void RequestCookingStart(
				int recipe_id,
				int recipe_egg_id,
				OnFinished on_finished = null
	){
		// The play log is captured as JSON here and cleared only after a successful reply, so a
		// failed request leaves it in place for the next call that sends json_gp_data.
		CWww.Param[] param = {
			new CWww.Param( "uid", g2User.mGuid ),
			new CWww.Param( "recipe_id", recipe_id.ToString()),
			new CWww.Param( "recipe_egg_id", recipe_egg_id.ToString()),
			new CWww.Param( "json_gp_data", CacheSave.GetPlayLogInJson()),
		};

		uint gid = 0;
		// The lambda captures this local gid, so the callback releases the handle of its own
		// request even after a later call has overwritten mWwwGid.
		gid = mWwwGid = CWww.Request(Constants.SERVER_NAME + "cooking/cooking_start", param, (res_str) => {
			// On failure no local data changes, but on_finished below still runs with the raw
			// reply, so callers must check the result themselves.
			if(IsSuccess(res_str)) {
				ReceiveData response = MiniJsonWrapper.ToObject<ReceiveData> (res_str);

				// Play_log初期化
				CacheSave.ClearPlayLog();

				if( response.user_cookware != null ) {
					UserCookware.SetUserCookWareData(response.user_cookware);
				}

				if( response.user_data != null ) {
					g2User.SetUserData(response.user_data, true);	// Play_log連動、sendData
				}

				// A zero server_time, which is also the field's default, leaves the game's server
				// time unchanged.
				if (response.server_time > 0) {
					GameCtrl.SetServerTime(response.server_time);
				}
			}

			if( on_finished != null ) {
				on_finished(res_str);
			}
			// The release comes last, after on_finished, so the handle stays registered while the
			// caller reacts to the reply.
			ReleaseRequest(ref mWwwGid, gid);
		});
	}

	// 調理終了
	public static void RequestCookingFinish(
				int cookware_id,				// Cookware.UserCookwareId 
				int result,						// ClassCooking.ResultData.Index
				string use_item_json,			// ClassCookingResult._use_item_jsonを渡す
				OnFinished on_finished = null
	){
		// The result argument is sent under the key roulette_type, and the current egg ids go as
		// JSON alongside the play log.
		CWww.Param[] param = {
			new CWww.Param( "uid", g2User.mGuid ),
			new CWww.Param( "cookware_id", cookware_id.ToString()),
			new CWww.Param( "roulette_type", result.ToString()),
			new CWww.Param( "use_item_json", use_item_json),
			new CWww.Param( "json_gp_data", CacheSave.GetPlayLogInJson()),
			new CWww.Param( "json_user_eggs", UserEgg.GetEggIdsInJson()),
		};

		uint gid = 0;
		gid = mWwwGid = CWww.Request(Constants.SERVER_NAME + "cooking/cooking_finish", param, (res_str) => {
			if(IsSuccess(res_str)) {
				CookFinishReceiveData response = MiniJsonWrapper.ToObject<CookFinishReceiveData> (res_str);

				// Play_log初期化
				CacheSave.ClearPlayLog();

				// ユーザーデータ更新
				// 戻り値 不要
				if( response.user_data != null ) {
					// User data is applied with false here, while start, cancel and state update
					// pass true.
					g2User.SetUserData(response.user_data, false);
				}

				if( response.user_cookware != null ) {
					UserCookware.SetUserCookWareData(response.user_cookware);
				}

				if( response.user_achieve != null ) {
					UserAchieve.SetUserAchieveData(response.user_achieve);
				}

				// A reply can carry both a single egg and an egg list. The single egg is applied
				// first, then the list.
				if( response.user_egg != null ) {
					UserEgg.SetEggData(response.user_egg);
				}

				if( response.user_eggs != null) {
					UserEgg.SetEggData(response.user_eggs);
				}

				if( response.user_presents != null ) {
					UserPresent.SetUserPresentData(response.user_presents);
				}

				if( response.user_item != null ) {
					UserItem.SetItemData(response.user_item);
				}
			}

			if( on_finished != null ) {
				on_finished(res_str);
			}
			ReleaseRequest(ref mWwwGid, gid);
		});
	}

	// 調理状態更新
	// サーバー時間を問い合わせするためにも使われる.
	public static void RequestCookingStateUpdate(
				int cookware_id,				// Cookware.UserCookwareId
				int is_table_set = 0,			// ExitDataから始めた場合はこの値を1にして調理中の物を料理台に出す
				OnFinished on_finished = null,
				bool is_need_version = false
	) {
		// is_need_version is sent as the string 1 or 0. is_table_set is sent exactly as given, 0
		// unless the caller passes another value.
		CWww.Param[] param = {
			new CWww.Param( "uid", g2User.mGuid ),
			new CWww.Param( "cookware_id", cookware_id.ToString() ),
			new CWww.Param( "is_table_set", is_table_set.ToString() ),
			new CWww.Param( "json_gp_data", CacheSave.GetPlayLogInJson() ),
			new CWww.Param( "is_need_version", is_need_version ?  "1" : "0" ),
		};

		uint gid = 0;
		gid = mWwwGid = CWww.Request(Constants.SERVER_NAME + "cooking/cooking_state_update", param, (res_str) => {
			if(IsSuccess(res_str)) {
				ReceiveData response = MiniJsonWrapper.ToObject<ReceiveData> (res_str);

				CacheSave.ClearPlayLog();

				if(response.user_data != null) {
					g2User.SetUserData(response.user_data, true);
				}

				if(response.user_cookware != null) {
					UserCookware.SetUserCookWareData(response.user_cookware);
				}

				// Versions are applied when this call asked for them, which depends on the
				// argument and not on whether the reply contains versions.
				if (is_need_version) {
					// チート対策
					GameVersion.SetData(response.versions);
				}
			}

			if( on_finished != null ) {
				on_finished(res_str);
			}
			ReleaseRequest(ref mWwwGid, gid);
		});
	}

	// 調理キャンセル
	// Cookware.UserCookwareId
	public static void RequestCookingCancel(
				int cookware_id,
				OnFinished on_finished = null
	) {
		CWww.Param[] param = {
			new CWww.Param( "uid", g2User.mGuid ),
			new CWww.Param( "cookware_id", cookware_id.ToString() ),
			new CWww.Param( "json_gp_data", CacheSave.GetPlayLogInJson() ),
		};

		uint gid = 0;
		gid = mWwwGid = CWww.Request(Constants.SERVER_NAME + "cooking/cooking_cancel", param, (res_str) => {
			if(IsSuccess(res_str)) {
				ReceiveData response = MiniJsonWrapper.ToObject<ReceiveData> (res_str);

				// Play_log初期化
				CacheSave.ClearPlayLog();

				if(response.user_cookware != null) {
					UserCookware.SetUserCookWareData(response.user_cookware);
				}

				if(response.user_data != null) {
					g2User.SetUserData(response.user_data, true);
				}

				if (response.server_time > 0) {
					GameCtrl.SetServerTime(response.server_time);
				}
			}

			if( on_finished != null ) {
				on_finished(res_str);
			}
			ReleaseRequest(ref mWwwGid, gid);

		});
	}

	/// 1/2ダブルアップパネル表示リザルト
	public static void RequestDaubleUpResult(
			int cookware_id,				// Cookware.UserCookwareId
			int doubleup_panel_id,
			OnFinished on_finished = null
	) {
		// Unlike the other methods that send the play log, this callback clears the log after
		// applying the user and cookware updates rather than before.
		CWww.Param[] param = {
			new CWww.Param( "uid", g2User.mGuid ),
			new CWww.Param( "cookware_id", cookware_id.ToString() ),
			new CWww.Param( "doubleup_panel_id", doubleup_panel_id.ToString() ),
			new CWww.Param( "json_gp_data", CacheSave.GetPlayLogInJson() ),
		};

		uint gid = 0;
		gid = mWwwGid = CWww.Request(Constants.SERVER_NAME + "cooking/doubleup_result", param, (res_str) => {
			if(IsSuccess(res_str)) {
				ReceiveData response = MiniJsonWrapper.ToObject<ReceiveData> (res_str);

				if(response.user_data != null) {
					g2User.SetUserData(response.user_data, false);
				}

				if(response.user_cookware != null) {
					UserCookware.SetUserCookWareData(response.user_cookware);
				}

				// Play_log初期化
				CacheSave.ClearPlayLog();
			}

			if( on_finished != null ) {
				on_finished(res_str);
			}
			ReleaseRequest(ref mWwwGid, gid);
		});
	}

	/// クッキングロータリー抽選ダブルアップ
	public static void RequestLotterDoubleUp(
			int cookware_id,
			OnFinished on_finished = null
	) {
		// No play log is sent here, and the callback does not clear it.
		CWww.Param[] param = {
			new CWww.Param( "uid", g2User.mGuid ),
			new CWww.Param( "cookware_id", cookware_id.ToString() )
		};

		uint gid = 0;
		gid = mWwwGid = CWww.Request(Constants.SERVER_NAME + "cooking/lotter_doubleup", param, (res_str) => {
			if(IsSuccess(res_str)) {
				ReceiveData response = MiniJsonWrapper.ToObject<ReceiveData> (res_str);

				if(response.user_data != null) {
					g2User.SetUserData(response.user_data, false);
				}

				if(response.user_cookware != null) {
					UserCookware.SetUserCookWareData(response.user_cookware);
				}
			}

			if( on_finished != null ) {
				on_finished(res_str);
			}
			ReleaseRequest(ref mWwwGid, gid);
		});
	}

	/// 調理中のアイテム使用
	public static void RequestCookingUseItem(
			int cookware_id,				// Cookware.UserCookwareId
			string use_item_json,			// 使用したアイテム情報
			bool is_movie_retry, 			// 動画広告からの遷移かどうか
			OnFinished on_finished = null
	) {
		// is_movie_retry is sent as 1 or 0, and use_item_json is passed through unchanged.
		CWww.Param[] param = {
			new CWww.Param( "uid", g2User.mGuid ),
			new CWww.Param( "cookware_id", cookware_id.ToString() ),
			new CWww.Param( "use_item_json", use_item_json ),
			new CWww.Param( "is_movie_retry", is_movie_retry ? "1" : "0" ),
		};

		uint gid = 0;
		gid = mWwwGid = CWww.Request(Constants.SERVER_NAME + "cooking/cooking_use_item", param, (res_str) => {
			if(IsSuccess(res_str)) {
				CookFinishReceiveData response = MiniJsonWrapper.ToObject<CookFinishReceiveData> (res_str);

				// response.user_dataはあるけど、返す値が↑と同じで戻り値不要のため、前と同じ処理にしている

				if( response.user_item != null ) {
					UserItem.SetItemData(response.user_item);
				}
			}

			if( on_finished != null ) {
				on_finished(res_str);
			}
			ReleaseRequest(ref mWwwGid, gid);
		});
	}

	/// 回転くじリトライ課金
	public static void RequestPayRouletteRetry(
			int cookware_id,				// Cookware.UserCookwareId
			OnFinished on_finished = null
	) {
		// Only uid and cookware_id are sent, and a success updates just user data and cookware.
		CWww.Param[] param = {
			new CWww.Param( "uid", g2User.mGuid ),
			new CWww.Param( "cookware_id", cookware_id.ToString() ),
		};

		uint gid = 0;
		gid = mWwwGid = CWww.Request(Constants.SERVER_NAME + "cooking/roulette_retry_pay_goldegg", param, (res_str) => {
			if(IsSuccess(res_str)) {
				ReceiveData response = MiniJsonWrapper.ToObject<ReceiveData> (res_str);

				if(response.user_data != null) {
					g2User.SetUserData(response.user_data, true);
				}

				if( response.user_cookware != null ) {
					UserCookware.SetUserCookWareData(response.user_cookware);
				}
			}

			if( on_finished != null ) {
				on_finished(res_str);
			}
			ReleaseRequest(ref mWwwGid, gid);
		});
	}

	/// 調理時短
	public static void RequestCookingShortening (
			int cookware_id,				// CookingServer.cs
			int gold_egg_num,				// My_ExitData.cs
			OnFinished on_finished = null
	) {

		// With no uid the method returns before sending anything and never calls on_finished, so a
		// caller waiting on that callback gets no reply, and mWwwGid keeps its previous value.
		if( string.IsNullOrEmpty(g2User.mGuid)) {
			return;
		}

		CWww.Param[] param = {
			new CWww.Param( "uid", g2User.mGuid ),
			new CWww.Param( "cookware_id", cookware_id.ToString()),
			new CWww.Param( "gold_egg_num", gold_egg_num.ToString()),
		};

		uint gid = 0;
		gid = mWwwGid = CWww.Request(Constants.SERVER_NAME + "cooking/cooking_time_shortening", param, (res_str) => {
			if(IsSuccess(res_str)) {
				ReceiveData response = MiniJsonWrapper.ToObject<ReceiveData> (res_str);

				if (response.user_cookware != null) {
					UserCookware.SetUserCookWareData(response.user_cookware);
				}

				if(response.user_data != null) {
					g2User.SetUserData(response.user_data, true);
				}

				if (response.server_time > 0) {
					GameCtrl.SetServerTime(response.server_time);
				}
			}

			if (on_finished != null) {
				on_finished(res_str);
			}
			ReleaseRequest(ref mWwwGid, gid);
		});
	}

	/// あたり回避
	public static void RequestRotAvoidance(
			int cookware_id,				// CookingServer.cs
			int item_id,
			OnFinished on_finished
	) {
		// on_finished has no default value here, but the callback still checks it for null.
		CWww.Param[] param = {
			new CWww.Param( "uid", g2User.mGuid ),
			new CWww.Param( "cookware_id", cookware_id.ToString()),
			new CWww.Param( "item_id", item_id.ToString()),
		};

		uint gid = 0;
		gid = mWwwGid = CWww.Request(Constants.SERVER_NAME + "cooking/rot_avoidance", param, (res_str) => {
			if(IsSuccess(res_str)) {
				ReceiveData response = MiniJsonWrapper.ToObject<ReceiveData> (res_str);

				if(response.user_data != null) {
					g2User.SetUserData(response.user_data, true);
				}

				if(response.user_cookware != null) {
					UserCookware.SetUserCookWareData(response.user_cookware);
				}

				if (response.server_time > 0) {
					GameCtrl.SetServerTime(response.server_time);
				}
			}

			if( on_finished != null ) {
				on_finished(res_str);
			}
			ReleaseRequest(ref mWwwGid, gid);
		});

	}

	/// レシピ購入
	public static void RequestBuyRecipe(
			int recipe_id,
			OnFinished on_finished
	) {
		// The recipe id is sent under the key resipe_id, while RequestCookingStart uses recipe_id.
		CWww.Param[] param = {
			new CWww.Param( "uid", g2User.mGuid ),
			new CWww.Param( "resipe_id", recipe_id.ToString()),
			new CWww.Param( "json_gp_data", CacheSave.GetPlayLogInJson()),
		};
		uint gid = 0;
		gid = mWwwGid = CWww.Request(Constants.SERVER_NAME + "cooking/buy_recipe", param, (res_str) => {
			if(IsSuccess(res_str)) {
				ReceiveData response = MiniJsonWrapper.ToObject<ReceiveData> (res_str);

				// Play_log初期化
				CacheSave.ClearPlayLog();

				if( response.user_data != null ) {
					g2User.SetUserData(response.user_data, true);
				}
				if( response.user_recipe != null ) {
					// This is the only method here that applies recipe data from a reply.
					UserRecipe.SetUserReceipeData(response.user_recipe);
				}
			}

			if( on_finished != null ) {
				on_finished(res_str);
			}
			ReleaseRequest(ref mWwwGid, gid);
		});
	}
}
