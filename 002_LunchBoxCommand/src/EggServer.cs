/*
 * Sends egg requests and, when a reply succeeds, applies it to the local user, egg, present,
 * achievement and item stores. It follows the same path as CookingServer: build the parameters,
 * send with CWww.Request, apply the non-null parts on success, always call on_finished, then
 * release the captured handle. All four methods share one static handle. The table-egg and
 * rare-serif requests read the small ReceiveData shape, and the hide-and-seek discovery reads
 * ReceiveDiscoverData, which adds presents, items and an egg list.
 */
using System.Collections.Generic;

public class EggServer : BaseServer {

	private static uint mWwwGid = 0;

	private class ReceiveData {
		public string result = "FAILED";
		public g2User.Data user_data  = null;
		public UserEgg.Data user_egg = null;
		public List<UserAchieve.Data> user_achieve = null;
	}

	private class ReceiveDiscoverData {
		public string result = "FAILED";
		public g2User.Data user_data  = null;
		public UserEgg.Data user_egg = null;
		/// <summary>
		/// The deserializer fills this from the JSON key recieve_present, and it goes to
		/// SetReceivePresentData, separately from the user_presents list.
		/// </summary>
		public UserPresent.Data recieve_present = null;
		public List<UserAchieve.Data> user_achieve = null;
		public List<UserPresent.Data> user_presents = null;
		public List<UserEgg.Data> user_eggs = null;
		public List<UserItem.Data> user_item = null;
	}

	// テーブルに飾る卵を設定
	public static void RequestSetTableEgg (
			int egg_id,
			OnFinished on_finished = null
	){
		CWww.Param[] param = {
			new CWww.Param( "uid", g2User.mGuid ),
			new CWww.Param( "egg_id", egg_id.ToString() ),		// 0のときは、設定解除
			new CWww.Param( "json_gp_data", CacheSave.GetPlayLogInJson() ),
		};

		uint gid = 0;
		// The assignments run in the opposite order from the other methods, but both gid and
		// mWwwGid still end up holding the returned handle.
		mWwwGid = gid = CWww.Request(Constants.SERVER_NAME + "egg/set_table_egg", param, (res_str) => {
			if(IsSuccess(res_str)) {
				ReceiveData response = MiniJsonWrapper.ToObject<ReceiveData> (res_str);

				// Play_log初期化
				CacheSave.ClearPlayLog();

				// Only user data is applied, though ReceiveData can also carry an egg and
				// achievements.
				if( response.user_data != null ) {
					g2User.SetUserData(response.user_data, true);
				}
			}

			if( on_finished != null ) {
				on_finished(res_str);
			}
			ReleaseRequest(ref mWwwGid, gid);
		});
	}

	/// 初回レアセリフ
	public static void RequestGetNewRareSerif(
			int voice_id,
			OnFinished on_finished = null
	) {
		CWww.Param[] param = {
			new CWww.Param( "uid", g2User.mGuid ),
			new CWww.Param( "voice_id", voice_id.ToString() ),
			new CWww.Param( "json_gp_data", CacheSave.GetPlayLogInJson() ),
		};

		uint gid = 0;
		gid = mWwwGid = CWww.Request(Constants.SERVER_NAME + "egg/get_new_rare_serif", param, (res_str) => {
			if(IsSuccess(res_str)) {
				ReceiveData response = MiniJsonWrapper.ToObject<ReceiveData> (res_str);

				// Play_log初期化
				CacheSave.ClearPlayLog();

				if( response.user_data != null ) {
					g2User.SetUserData(response.user_data, true);
				}
				if( response.user_egg != null ) {
					UserEgg.SetEggData(response.user_egg);
				}
				if( response.user_achieve != null ) {
					UserAchieve.SetUserAchieveData(response.user_achieve);
				}
			}

			if( on_finished != null ) {
				on_finished(res_str);
			}
			ReleaseRequest(ref mWwwGid, gid);
		});
	}

	/// かくれんぼ卵の出現
	public static void RequestHideSeekAppearance(
			List<int> egg_id_lists,
			OnFinished on_finished = null
	) {

		// A null or empty list calls on_finished with DATA_ERROR at once and sends nothing, so
		// mWwwGid is not touched.
		if( egg_id_lists == null || egg_id_lists.Count <= 0) {
			if( on_finished != null ) {
				on_finished(DATA_ERROR);
			}
			return;
		}

		// The ids go as one JSON array string, so the list 3, 7 is sent as [3,7].
		CWww.Param[] param = {
				new CWww.Param( "uid", g2User.mGuid ),
				new CWww.Param( "egg_ids", MiniJSON.Json.Serialize(egg_id_lists) )
		};

		uint gid = 0;
		gid = mWwwGid = CWww.Request(Constants.SERVER_NAME + "egg/hide_seek_appearance", param, (res_str) => {
			// A successful reply changes no local state. The caller gets the raw string only
			// through on_finished.
			if(IsSuccess(res_str)) {

			}

			if( on_finished != null ) {
				on_finished(res_str);
			}
			ReleaseRequest(ref mWwwGid, gid);
		});
	}

	/// かくれんぼ卵の発見
	public static void RequestHideSeekDiscover(
			int hide_seek_id,
			int egg_id,
			OnFinished on_finished = null
		){

		// The count sent is the local egg's mHideSeekDiscover value, or 0 when no egg with that id
		// is loaded locally.
		int hide_seek_count = 0;

		// ユーザーの卵データ取得
		UserEgg.Data userEgg = UserEgg.GetEggDataById( egg_id);
		if( userEgg != null) {
			hide_seek_count = userEgg.mHideSeekDiscover;
		}

		CWww.Param[] param = {
			new CWww.Param( "uid", g2User.mGuid ),
			new CWww.Param( "egg_id", egg_id.ToString() ),
			new CWww.Param( "hide_seek_id", hide_seek_id.ToString() ),
			new CWww.Param( "hide_seek_count", hide_seek_count.ToString() ),
			new CWww.Param( "json_gp_data", CacheSave.GetPlayLogInJson())
		};

		uint gid = 0;
		gid = mWwwGid = CWww.Request(Constants.SERVER_NAME + "egg/hide_seek_discover", param, (res_str) => {
			if(IsSuccess(res_str)) {
				ReceiveDiscoverData response = MiniJsonWrapper.ToObject<ReceiveDiscoverData> (res_str);

				// Play_log初期化
				CacheSave.ClearPlayLog();

				if( response.user_data != null ) {
					// User data is applied with false here, while the other egg requests pass
					// true.
					g2User.SetUserData(response.user_data, false);
				}
				if( response.user_egg != null ) {
					UserEgg.SetEggData(response.user_egg);
				}
				if( response.recieve_present != null ) {
					UserPresent.SetReceivePresentData(response.recieve_present);
				}
				if( response.user_achieve != null ) {
					UserAchieve.SetUserAchieveData(response.user_achieve);
				}

				if( response.user_presents != null ) {
					UserPresent.SetUserPresentData(response.user_presents);
				}
				if (response.user_item != null) {
					UserItem.SetItemData(response.user_item);
				}

				if (response.user_eggs != null) {
					UserEgg.SetEggData(response.user_eggs);
				}
			}

			if( on_finished != null ) {
				on_finished(res_str);
			}
			ReleaseRequest(ref mWwwGid, gid);
		});
	}
}
