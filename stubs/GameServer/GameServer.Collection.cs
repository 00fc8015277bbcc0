// Stand-in for the game's server, part of GameServer: 図鑑・実績・プレゼント・シリアル・アイテム・交換 (egg/*, achievement/*, present/*, serial_code/*, item/*, trade/*).
using System;
using System.Collections.Generic;
using System.Text.Json.Nodes;

namespace ServerStandIn
{
	public partial class GameServer
	{
		private void registerCollection()
		{
			mHandlers["egg/set_table_egg"] = setTableEgg;
			mHandlers["egg/get_new_rare_serif"] = getNewRareSerif;
			mHandlers["achievement/get_user_achievement_datas"] = getUserAchievementDatas;
			mHandlers["achievement/clear_client_achieve"] = clearClientAchieve;
			mHandlers["present/get_user_presents"] = getUserPresents;
			mHandlers["present/receive"] = receivePresent;
			mHandlers["present/info_present"] = receiveInfoPresent;
			mHandlers["serial_code/receive_serial_code_prize"] = receiveSerialCodePrize;
			mHandlers["item/use_item"] = useItem;
			mHandlers["trade/execution_trade"] = executionTrade;
		}

		/// <summary>
		/// What the operators' tool does: puts a present in a user's box (UserPresent.eCONTENT_TYPE
		/// content). Its user present id, or 0 when there is no such user.
		/// </summary>
		public int GivePresent(string uid, string title, int content_type, int content_id, int content_num)
		{
			lock (mLock)
			{
				UserState user;
				if (uid == null || !mUsers.TryGetValue(uid, out user)) return 0;
				return addPresent(user, title, content_type, content_id, content_num);
			}
		}

		// 作ったたまごをテーブルに飾る (0 で解除)
		private JsonObject setTableEgg(Dictionary<string, string> form)
		{
			UserState user = findUser(form);
			if (user == null) return result(FAILED);
			int egg_id = intField(form, "egg_id");
			if (egg_id != 0 && intOf(findRow(userList(user, "user_egg"), "mEggId", egg_id), "mMakeCount") <= 0) return result(FAILED);
			applyPlayLog(user, form);
			user.mUserData["mTableEggId"] = egg_id;
			return userDataReply(user);
		}

		// 初めて聞いた限定台詞・レア限定台詞: その台詞のたまごに印を付ける
		private JsonObject getNewRareSerif(Dictionary<string, string> form)
		{
			UserState user = findUser(form);
			if (user == null) return result(FAILED);
			int voice_id = intField(form, "voice_id");
			foreach (JsonNode egg in master("list_data_egg", "data_egg"))
			{
				bool is_unique = voice_id == intOf(egg, "mUniqueVoiceId");
				if (voice_id <= 0 || (!is_unique && voice_id != intOf(egg, "mRareUniqueVoiceId"))) continue;
				JsonObject user_egg = findRow(userList(user, "user_egg"), "mEggId", intOf(egg, "mId"));
				if (user_egg == null) return result(FAILED);
				applyPlayLog(user, form);
				user_egg[is_unique ? "mIsUniqueVoice" : "mIsRareUniqueVoice"] = true;
				JsonObject res = userDataReply(user);
				res["user_egg"] = user_egg.DeepClone();
				res["user_achieve"] = achieveList(user).DeepClone();
				return res;
			}
			return result(FAILED);
		}

		/// <summary>The user's row of each achievement of the master data, made when missing.</summary>
		private JsonArray achieveList(UserState user)
		{
			foreach (JsonNode achieve in master("list_data_achieve", "data_achieve")) achieveRow(user, achieve);
			return userList(user, "user_achieve");
		}

		// 実績の達成状況
		private JsonObject getUserAchievementDatas(Dictionary<string, string> form)
		{
			UserState user = findUser(form);
			if (user == null) return result(FAILED);
			JsonObject res = result(SUCCESS);
			res["user_achieve"] = achieveList(user).DeepClone();
			return res;
		}

		/// <summary>
		/// The achievements the client counts (UserAchieve.CheckClientClearAchieve): the play log
		/// counted (applyPlayLog), each one reached cleared and its present put in the box.
		/// </summary>
		private JsonObject clearClientAchieve(Dictionary<string, string> form)
		{
			UserState user = findUser(form);
			if (user == null) return result(FAILED);
			applyPlayLog(user, form);
			JsonObject data = user.mUserData;
			JsonObject table_egg = findRow(userList(user, "user_egg"), "mEggId", intOf(data, "mTableEggId"));

			JsonArray rows = achieveList(user);
			foreach (JsonNode achieve in master("list_data_achieve", "data_achieve"))
			{
				JsonObject row = findRow(rows, "mAchieveId", intOf(achieve, "mId"));
				if (!isAchieveCounted(user, row, achieve)) continue;
				int value = intOf(achieve, "mConditionValue");
				bool is_table_egg = table_egg != null && intOf(achieve, "mCondition") == intOf(table_egg, "mEggId");
				int count = intOf(row, "mCount");
				switch (intOf(achieve, "mType"))
				{
				case 12: case 109:	// GP のゾロ目 (6桁以上)
					string gp = intOf(data, "mGp").ToString();
					count = (value.ToString().Length == 1 && gp.Length >= 6 && gp == new string(value.ToString()[0], gp.Length)) ? value : 0;
					break;
				case 13: case 110: case 111: case 112: case 113: break;	// 遊びのログで数えた (applyPlayLog)
				case 14: count = intOf(data, "mTotalGp"); break;
				case 15: count = intOf(data, "mTapCnt"); break;
				case 16: count = is_table_egg ? intOf(table_egg, "mTapCount") : count; break;
				case 25:	// 改造アイテムの数
					count = 0;
					foreach (JsonNode item in userList(user, "user_item"))
					{
						if (intOf(item, "mNum") > 0 && intOf(findRow(master("list_data_item", "data_item"), "mId", intOf(item, "mItemId")), "mCategory") == 4) count++;
					}
					break;
				default: continue;
				}
				countAchieve(user, achieve, count, value);
			}
			JsonObject res = userDataReply(user);
			res["user_achieve"] = rows.DeepClone();
			res["user_presents"] = userList(user, "user_presents").DeepClone();
			return res;
		}

		// プレゼントボックス
		private JsonObject getUserPresents(Dictionary<string, string> form)
		{
			UserState user = findUser(form);
			if (user == null) return result(FAILED);
			JsonObject res = result(SUCCESS);
			res["user_presents"] = userList(user, "user_presents").DeepClone();
			return res;
		}

		// プレゼントを受け取る: 中身を渡してボックスから出す (受け取り済みは断る)
		private JsonObject receivePresent(Dictionary<string, string> form)
		{
			UserState user = findUser(form);
			if (user == null) return result(FAILED);
			JsonArray presents = userList(user, "user_presents");
			JsonObject present = findRow(presents, "mId", intField(form, "user_present_id"));
			if (present == null) return result(FAILED);
			presents.Remove(present);
			JsonObject res = giveContentReply(user, form, present);
			res["user_present"] = present;
			return res;
		}

		// お知らせのプレゼント: お知らせに付いた中身を一度だけ渡す
		private JsonObject receiveInfoPresent(Dictionary<string, string> form)
		{
			UserState user = findUser(form);
			int present_id = intField(form, "user_present_id");
			JsonObject info = findRow(mGameData["master"]["data_information"].AsArray(), "mPresentId", present_id);
			if (user == null || info == null || present_id <= 0 || user.mReceivedInfoPresents.Contains(present_id)) return result(FAILED);
			user.mReceivedInfoPresents.Add(present_id);
			return giveContentReply(user, form, info);
		}

		/// <summary>The play log counted, the content (mContentType/Id/Num) given, and the user data with the list it went to.</summary>
		private JsonObject giveContentReply(UserState user, Dictionary<string, string> form, JsonObject content)
		{
			applyPlayLog(user, form);
			int type = intOf(content, "mContentType");
			giveContent(user, type, intOf(content, "mContentId"), intOf(content, "mContentNum"));
			JsonObject res = userDataReply(user);
			string list = type == 4 ? "user_item" : type == 5 ? "user_egg" : type == 6 ? "user_cookware" : type == 7 ? "user_recipe" : null;
			if (list != null) res[list] = userList(user, list).DeepClone();
			return res;
		}

		// シリアルコード: マスターデータのコードでこのユーザーがまだ使っていなければ賞品をボックスへ
		private JsonObject receiveSerialCodePrize(Dictionary<string, string> form)
		{
			UserState user = findUser(form);
			if (user == null) return result(FAILED);
			string code = field(form, "serial_code");
			foreach (JsonNode serial in mGameData["serial_code"].AsArray())
			{
				if ((string)serial["mCode"] != code || user.mUsedSerialCodes.Contains(code)) continue;
				user.mUsedSerialCodes.Add(code);
				addPresent(user, (string)serial["mTitle"], intOf(serial, "mContentType"), intOf(serial, "mContentId"), intOf(serial, "mContentNum"));
				JsonObject res = result(SUCCESS);
				res["user_presents"] = userList(user, "user_presents").DeepClone();
				return res;
			}
			// クライアントはエラーのタイトルと本文を表示する (URLエスケープ)
			JsonObject refused = result(FAILED);
			refused["error_title"] = Uri.EscapeDataString("シリアルコード");
			refused["error_message"] = Uri.EscapeDataString("このコードは使えないか、使用済みです。");
			return refused;
		}

		/// <summary>
		/// Uses one owned usable item: a booster's end time (now + mEffParam1 minutes) in user_data,
		/// the lunch-box save slot or limit raised by mEffParam1 up to the game's maximum.
		/// </summary>
		private JsonObject useItem(Dictionary<string, string> form)
		{
			UserState user = findUser(form);
			if (user == null) return result(FAILED);
			JsonObject item = findRow(master("list_data_item", "data_item"), "mId", intField(form, "item_id"));
			if (item == null || intOf(item, "mUseType") < 1 || !addItem(user, intOf(item, "mId"), -1)) return result(FAILED);
			JsonObject data = user.mUserData;
			JsonNode effect = item["mEffect"];
			int param = intOf(effect, "mEffParam1");
			string end_time = dateString(serverTime() + param * 60);
			switch (intOf(effect, "mEffId"))
			{
			case 8: data["mRareSerifRateItemTime"] = end_time; break;
			case 9: data["mTapItemUseTime"] = end_time; break;
			case 10: data["mHideSeekRateItemTime"] = end_time; break;
			case 11: data["mSoySauceHeavenItemTime"] = end_time; break;
			case 115: data["mEventPointUpItemTime"] = end_time; break;
			case 111: data["mLunchBoxSaveSlot"] = Math.Min(intOf(data, "mLunchBoxSaveSlot") + param, intOf(mGameData["game_ctrl"], "mLunchBoxSaveSlotMax")); break;
			case 112: data["mLunchBoxLimit"] = Math.Min(intOf(data, "mLunchBoxLimit") + param, intOf(mGameData["game_ctrl"], "mLunchBoxLimitMax")); break;
			}
			JsonObject res = userDataReply(user);
			res["user_items"] = userList(user, "user_item").DeepClone();
			return res;
		}

		// 交換: 期間内の交換で、払うアイテムが足りれば取って中身を渡す
		private JsonObject executionTrade(Dictionary<string, string> form)
		{
			UserState user = findUser(form);
			if (user == null) return result(FAILED);
			JsonObject trade = findRow(master("list_data_trade", "data_trade"), "mId", intField(form, "trade_id"));
			long now = serverTime();
			if (trade == null || now < intOf(trade, "mFromDate") || (intOf(trade, "mToDate") > 0 && now >= intOf(trade, "mToDate"))) return result(FAILED);
			if (!addItem(user, intOf(trade, "mPayContent"), -intOf(trade, "mPayValue"))) return result(FAILED);
			foreach (JsonNode content in trade["mContentData"].AsArray())
			{
				giveContent(user, intOf(content, "mContentType"), intOf(content, "mContentId"), intOf(content, "mContentNum"));
			}
			JsonObject res = result(SUCCESS);
			res["user_item"] = userList(user, "user_item").DeepClone();
			return res;
		}
	}
}
