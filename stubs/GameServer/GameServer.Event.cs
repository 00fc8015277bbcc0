// Stand-in for the game's server, part of GameServer: イベント・ミニゲーム・かくれんぼ・リフォーム・広告 (event/*, mini_game/*, egg/hide_seek_*, user/set_user_reform, ad/*).
using System;
using System.Collections.Generic;
using System.Text.Json.Nodes;

namespace ServerStandIn
{
	public partial class GameServer
	{
		private const string MINI_GAME_MISMATCH = "MINI_GAME_MISMATCH";	// PanelFlipController.SERVER_DATA_MISS_MATCH
		private const int EVENT_CATEGORY_COOKING_PARTY = 20;
		private const int REWARD_TYPE_OVERALL = 1;
		private const int ITEM_CATEGORY_REFORM = 4;
		private const int EFF_TYPE_PANEL_FLIP_PLAY = 12;
		private const int FUNC_TYPE_ADD_FLIP_COUNT = 1;
		private const int ACHIEVE_TYPE_HIDE_SEEK_DISCOVER_TOTAL = 20;
		private const int ACHIEVE_TYPE_HIDE_SEEK_DISCOVER_EGG_TOTAL = 21;
		private const int ACHIEVE_TYPE_PARTICULAR_REFORM = 24;
		private const int AD_TYPE_INTERSTITIAL = 2;

		private void registerEvent()
		{
			mHandlers["event/get_cooking_party_datas"] = getCookingPartyDatas;
			mHandlers["event/req_event_reward_present_all"] = reqEventRewardPresentAll;
			mHandlers["mini_game/get_panel_flip_info"] = getPanelFlipInfo;
			mHandlers["mini_game/panel_flip_start"] = panelFlipStart;
			mHandlers["mini_game/panel_flip_finish"] = panelFlipFinish;
			mHandlers["egg/hide_seek_appearance"] = hideSeekAppearance;
			mHandlers["egg/hide_seek_discover"] = hideSeekDiscover;
			mHandlers["user/set_user_reform"] = setUserReform;
			mHandlers["ad/ad_reward_receive"] = adRewardReceive;
			mHandlers["ad/movie_ad_log_datas"] = adLog;
			mHandlers["ad/pure_ad_log"] = adLog;
			mHandlers["ad/get_pure_advertisement"] = getPureAdvertisement;
		}

		//=====================================================================
		// イベント (料理パーティー)
		//=====================================================================
		/// <summary>Whether now is within master dates ("" for open): from <= now < to.</summary>
		private static bool isWithin(string from_date, string to_date)
		{
			string now = dateString(serverTime());
			return (from_date.Length == 0 || string.CompareOrdinal(from_date, now) <= 0)
				&& (to_date.Length == 0 || string.CompareOrdinal(now, to_date) < 0);
		}

		/// <summary>
		/// The event row of the id within its holding period (from, to), or with is_holding false within
		/// its page's period (notice, reward, each falling back to from and to as the client's), or null.
		/// </summary>
		private JsonObject eventRow(int event_id, bool is_holding)
		{
			foreach (JsonNode ev in mGameData["master"]["list_data_event"]["data_events"].AsArray())
			{
				string from = ev["from_date"].ToString();
				string to = ev["to_date"].ToString();
				if (!is_holding && ev["notice_date"].ToString().Length > 0) from = ev["notice_date"].ToString();
				if (!is_holding && ev["reward_date"].ToString().Length > 0) to = ev["reward_date"].ToString();
				if (ev["id"].ToString() == event_id.ToString() && isWithin(from, to)) return ev.AsObject();
			}
			return null;
		}

		/// <summary>
		/// Adds the points of a made egg to each running event that targets it (data_event_target_egg).
		/// Called at a cooking finish.
		/// </summary>
		private void addEventPoints(UserState user, int egg_id)
		{
			foreach (JsonNode target in mGameData["master"]["data_event_target_egg"].AsArray())
			{
				int event_id = intOf(target, "event_id");
				JsonObject egg = findRow(target["egg_datas"].AsArray(), "egg_id", egg_id);
				if (egg == null || eventRow(event_id, true) == null) continue;
				long points;
				user.mEventPoints.TryGetValue(event_id, out points);
				user.mEventPoints[event_id] = points + intOf(egg, "point");
			}
		}

		private long totalEventPoints(int event_id)
		{
			long total = 0;
			foreach (UserState user in mUsers.Values)
			{
				long points;
				if (user.mEventPoints.TryGetValue(event_id, out points)) total += points;
			}
			return total;
		}

		/// <summary>The rewards of an event, each with whether its points are reached (overall: everyone's, solo: the user's).</summary>
		private List<KeyValuePair<JsonObject, bool>> eventRewards(UserState user, int event_id)
		{
			long total = totalEventPoints(event_id);
			long mine;
			user.mEventPoints.TryGetValue(event_id, out mine);
			List<KeyValuePair<JsonObject, bool>> rewards = new List<KeyValuePair<JsonObject, bool>>();
			foreach (JsonNode reward in mGameData["event_rewards"].AsArray())
			{
				if (intOf(reward, "mEventId") != event_id) continue;
				long points = intOf(reward, "mRewardType") == REWARD_TYPE_OVERALL ? total : mine;
				rewards.Add(new KeyValuePair<JsonObject, bool>(reward.AsObject(), points >= intOf(reward, "mNeedPoint")));
			}
			rewards.Sort((a, b) => intOf(a.Key, "mNeedPoint").CompareTo(intOf(b.Key, "mNeedPoint")));
			return rewards;
		}

		// イベント情報
		private JsonObject getCookingPartyDatas(Dictionary<string, string> form)
		{
			UserState user = findUser(form);
			int event_id = intField(form, "event_id");
			JsonObject ev = eventRow(event_id, false);
			if (user == null || ev == null || ev["category"].ToString() != EVENT_CATEGORY_COOKING_PARTY.ToString()) return result(FAILED);

			JsonArray egg_datas = new JsonArray();
			foreach (JsonNode target in mGameData["master"]["data_event_target_egg"].AsArray())
			{
				if (intOf(target, "event_id") == event_id) foreach (JsonNode egg in target["egg_datas"].AsArray()) egg_datas.Add(egg.DeepClone());
			}
			JsonArray reward_datas = new JsonArray();
			foreach (KeyValuePair<JsonObject, bool> reward in eventRewards(user, event_id))
			{
				JsonObject row = reward.Key;
				reward_datas.Add(new JsonObject
				{
					["is_can_recieve"] = reward.Value && !user.mEventRewardsTaken.Contains(intOf(row, "mId")) ? 1 : 0,
					["content_type"] = intOf(row, "mContentType"),
					["content_id"] = intOf(row, "mContentId"),
					["content_num"] = intOf(row, "mContentNum"),
					["need_point"] = intOf(row, "mNeedPoint"),
					["gacha_course"] = intOf(row, "mGachaCourse"),
					["title"] = row["mTitle"].ToString(),
					["description"] = row["mDescription"].ToString(),
					["reward_type"] = intOf(row, "mRewardType"),
				});
			}
			long mine;
			user.mEventPoints.TryGetValue(event_id, out mine);
			JsonObject res = result(SUCCESS);
			res["egg_counts"] = egg_datas.Count;
			res["reward_counts"] = reward_datas.Count;
			res["total_point"] = totalEventPoints(event_id);
			res["my_point"] = mine;
			res["title"] = ev["title"].ToString();
			res["description"] = ev["description"].ToString();
			res["egg_datas"] = egg_datas;
			res["reward_datas"] = reward_datas;
			return res;
		}

		// 到達した報酬をすべてプレゼントボックスへ
		private JsonObject reqEventRewardPresentAll(Dictionary<string, string> form)
		{
			UserState user = findUser(form);
			int event_id = intField(form, "event_id");
			if (user == null || eventRow(event_id, false) == null) return result(FAILED);
			foreach (KeyValuePair<JsonObject, bool> reward in eventRewards(user, event_id))
			{
				JsonObject row = reward.Key;
				if (!reward.Value || !user.mEventRewardsTaken.Add(intOf(row, "mId"))) continue;
				addPresent(user, row["mTitle"].ToString(), intOf(row, "mContentType"), intOf(row, "mContentId"), intOf(row, "mContentNum"));
			}
			JsonObject res = result(SUCCESS);
			res["user_presents"] = userList(user, "user_presents").DeepClone();
			return res;
		}

		//=====================================================================
		// ミニゲーム (パネルめくり)
		//=====================================================================
		/// <summary>The user's panel flip settings, set from the master data on first use.</summary>
		private JsonObject panelFlip(UserState user)
		{
			JsonObject data = mGameData["panel_flip"].AsObject();
			if (user.mPanelFlipFreeCount < 0)
			{
				user.mPanelFlipFreeCount = intOf(data, "mFreePlayCount");
				user.mPanelFlipGoldEggCount = intOf(data, "mUseGoldEggCount");
			}
			return data;
		}

		private static JsonObject panelFlipInfoReply(UserState user)
		{
			JsonObject res = result(SUCCESS);
			res["use_gold_egg_count"] = user.mPanelFlipGoldEggCount;
			res["free_play_count"] = user.mPanelFlipFreeCount;
			return res;
		}

		// 無料プレイ数と金卵の価格
		private JsonObject getPanelFlipInfo(Dictionary<string, string> form)
		{
			UserState user = findUser(form);
			if (user == null) return result(FAILED);
			panelFlip(user);
			JsonObject res = panelFlipInfoReply(user);
			res["is_restart"] = user.mPanelFlipSequence == null ? 0 : 1;
			return res;
		}

		/// <summary>The flips a panel adds (its ADD_FLIP_COUNT effects).</summary>
		private static int addedFlips(JsonNode panel)
		{
			return (intOf(panel, "mFuncType1") == FUNC_TYPE_ADD_FLIP_COUNT ? intOf(panel, "mFuncData1") : 0)
				+ (intOf(panel, "mFuncType2") == FUNC_TYPE_ADD_FLIP_COUNT ? intOf(panel, "mFuncData2") : 0);
		}

		// ゲーム開始: コストを取り、パネルを重みで引いて、めくれる回数ぶんの並びにする (遊び途中ならその続き)
		private JsonObject panelFlipStart(Dictionary<string, string> form)
		{
			UserState user = findUser(form);
			if (user == null) return result(FAILED);
			JsonObject data = panelFlip(user);
			int cost_num = intField(form, "cost_num");
			bool is_continue = user.mPanelFlipSequence != null;
			if (!is_continue)
			{
				switch (intField(form, "cost_type"))
				{
				case 1:
					if (user.mPanelFlipFreeCount <= 0) return result(FAILED);
					user.mPanelFlipFreeCount--;
					break;
				case 2:
					JsonObject ticket = null;
					foreach (JsonNode item in master("list_data_item", "data_item"))
					{
						if (intOf(item["mEffect"], "mEffId") == EFF_TYPE_PANEL_FLIP_PLAY) ticket = item.AsObject();
					}
					if (ticket == null || cost_num != 1 || !addItem(user, intOf(ticket, "mId"), -1)) return result(FAILED);
					break;
				case 3:
					if (cost_num != user.mPanelFlipGoldEggCount || !pay(user, "mGoldEgg", cost_num)) return result(FAILED);
					break;
				default:
					return result(FAILED);
				}

				JsonArray panels = data["panel_datas"].AsArray();
				user.mPanelFlipSequence = new JsonArray();
				for (int need = intOf(data, "mFlipCount"); user.mPanelFlipSequence.Count < need; )
				{
					JsonObject panel = drawByWeight(panels, "mWeight");
					user.mPanelFlipSequence.Add(intOf(panel, "mPanelId"));
					need += addedFlips(panel);
				}
			}

			JsonObject res = result(SUCCESS);
			res["play_condition"] = is_continue ? 1 : 0;
			res["flip_count"] = intOf(data, "mFlipCount");
			res["panel_count_width"] = intOf(data, "mPanelCountWidth");
			res["sequence_datas"] = user.mPanelFlipSequence.DeepClone();
			res["panel_datas"] = data["panel_datas"].DeepClone();
			res["reward_datas"] = data["reward_datas"].DeepClone();
			res["user_data"] = user.mUserData.DeepClone();
			res["user_item"] = userList(user, "user_item").DeepClone();
			return res;
		}

		// ゲーム終了: 並びとめくった結果から得点を確かめ、その得点の範囲の報酬をプレゼントボックスへ
		private JsonObject panelFlipFinish(Dictionary<string, string> form)
		{
			UserState user = findUser(form);
			if (user == null || user.mPanelFlipSequence == null) return result(FAILED);
			JsonObject data = panelFlip(user);
			JsonArray sequence = user.mPanelFlipSequence;
			JsonArray play_result = JsonNode.Parse(field(form, "play_result")) as JsonArray;
			if (JsonNode.Parse(field(form, "play_sequence"))?.ToJsonString() != sequence.ToJsonString() || play_result == null || play_result.Count != sequence.Count) return result(MINI_GAME_MISMATCH);

			// めくった位置には、そのとき掛かっていた倍率が入っている
			int score = 0;
			for (int i = 0; i < sequence.Count; i++)
			{
				score += intOf(findRow(data["panel_datas"].AsArray(), "mPanelId", (int)sequence[i]), "mScore") * (int)play_result[i];
			}
			if (score != intField(form, "play_score")) return result(MINI_GAME_MISMATCH);

			JsonObject present = null;
			foreach (JsonNode reward in data["reward_datas"].AsArray())
			{
				int max = intOf(reward, "mScoreRangeMax");
				if (intOf(reward, "mScoreRangeMin") <= score && (max == 0 || score <= max)) present = reward.DeepClone().AsObject();
			}
			if (present != null)
			{
				present["mPresentId"] = addPresent(user, "パネルめくりの報酬", intOf(present, "mContentType"), intOf(present, "mContentId"), intOf(present, "mContentNum"));
			}
			user.mPanelFlipSequence = null;
			JsonObject res = panelFlipInfoReply(user);
			res["present"] = present;
			return res;
		}

		//=====================================================================
		// かくれんぼ
		//=====================================================================
		private JsonArray hideSeekEggs()
		{
			return mGameData["master"]["list_data_hide_seek"]["data_hide_seek"]["mEggLists"].AsArray();
		}

		// 卵の出現: 出現させた卵を覚える
		private JsonObject hideSeekAppearance(Dictionary<string, string> form)
		{
			UserState user = findUser(form);
			JsonArray egg_ids = JsonNode.Parse(field(form, "egg_ids")) as JsonArray;
			if (user == null || egg_ids == null) return result(FAILED);
			List<int> placed = new List<int>();
			foreach (JsonNode egg_id in egg_ids)
			{
				if (findRow(hideSeekEggs(), "mEggId", (int)egg_id) == null) return result(FAILED);
				placed.Add((int)egg_id);
			}
			user.mHideSeekPlaced = placed;
			return result(SUCCESS);
		}

		// 卵の発見: 出現させた卵だけ、見つけた数+1とその行のプレゼント
		private JsonObject hideSeekDiscover(Dictionary<string, string> form)
		{
			UserState user = findUser(form);
			int egg_id = intField(form, "egg_id");
			JsonObject row = findRow(hideSeekEggs(), "mId", intField(form, "hide_seek_id"));
			if (user == null || row == null || intOf(row, "mEggId") != egg_id || !user.mHideSeekPlaced.Remove(egg_id)) return result(FAILED);
			applyPlayLog(user, form);

			giveContent(user, 5, egg_id, 0);
			JsonObject egg = findRow(userList(user, "user_egg"), "mEggId", egg_id);
			egg["mHideSeekDiscover"] = intOf(egg, "mHideSeekDiscover") + 1;
			countAchieve(user, ACHIEVE_TYPE_HIDE_SEEK_DISCOVER_TOTAL, egg_id);
			countAchieve(user, ACHIEVE_TYPE_HIDE_SEEK_DISCOVER_EGG_TOTAL, egg_id);
			int present_id = addPresent(user, "かくれんぼで見つけた" + row["mName"], 5, egg_id, 1);

			JsonObject res = userDataReply(user);
			res["user_egg"] = egg.DeepClone();
			res["recieve_present"] = findRow(userList(user, "user_presents"), "mId", present_id).DeepClone();
			res["user_presents"] = userList(user, "user_presents").DeepClone();
			res["user_achieve"] = userList(user, "user_achieve").DeepClone();
			return res;
		}

		/// <summary>
		/// Counts one toward the user's achievements of a type whose condition is none or the given
		/// id; one clears when the count reaches its value (a reform achievement at once), its present in the box.
		/// </summary>
		private void countAchieve(UserState user, int type, int condition)
		{
			foreach (JsonNode achieve in master("list_data_achieve", "data_achieve"))
			{
				if (intOf(achieve, "mType") != type || (intOf(achieve, "mCondition") != 0 && intOf(achieve, "mCondition") != condition)) continue;
				countAchieve(user, achieve, intOf(achieveRow(user, achieve), "mCount") + 1, type == ACHIEVE_TYPE_PARTICULAR_REFORM ? 1 : intOf(achieve, "mConditionValue"));
			}
		}

		//=====================================================================
		// リフォーム
		//=====================================================================
		// 持っているリフォームアイテムを設定
		private JsonObject setUserReform(Dictionary<string, string> form)
		{
			UserState user = findUser(form);
			int item_id = intField(form, "reform_item_id");
			JsonObject item = findRow(master("list_data_item", "data_item"), "mId", item_id);
			JsonObject have = user == null ? null : findRow(userList(user, "user_item"), "mItemId", item_id);
			if (item == null || intOf(item, "mCategory") != ITEM_CATEGORY_REFORM || intOf(have, "mNum") <= 0) return result(FAILED);
			user.mUserData["mReformItemId"] = item_id;
			countAchieve(user, ACHIEVE_TYPE_PARTICULAR_REFORM, item_id);
			JsonObject res = userDataReply(user);
			res["user_achieve"] = userList(user, "user_achieve").DeepClone();
			return res;
		}

		//=====================================================================
		// 広告
		//=====================================================================
		// テレビ動画の報酬: クールタイムの間の再生回数が上限までなら報酬を渡す
		private JsonObject adRewardReceive(Dictionary<string, string> form)
		{
			UserState user = findUser(form);
			if (user == null) return result(FAILED);
			long now = serverTime();
			if (now >= user.mTvWindowStart + intOf(mGameData["game_ctrl"], "mTvCoolTime"))
			{
				user.mTvWindowStart = now;
				user.mTvPlayCount = 0;
			}
			if (user.mTvPlayCount >= intOf(mGameData["game_ctrl"], "mTvCountMax")) return result(FAILED);
			user.mTvPlayCount++;

			JsonNode reward = mGameData["tv_ad_reward"];
			giveContent(user, intOf(reward, "mContentType"), intOf(reward, "mContentId"), intOf(reward, "mContentNum"));
			JsonObject res = userDataReply(user);
			res["user_present"] = new JsonObject { ["mId"] = 0, ["mTitle"] = reward["mTitle"].ToString(), ["mDeleteDate"] = string.Empty };
			res["user_item"] = userList(user, "user_item").DeepClone();
			return res;
		}

		// 動画広告と純広告のログ
		private JsonObject adLog(Dictionary<string, string> form)
		{
			UserState user = findUser(form);
			if (user == null) return result(FAILED);
			user.mAdLogs.Add(form);
			return result(SUCCESS);
		}

		// 純広告インタースティシャル: 掲載期間中の行 (なければ無し)
		private JsonObject getPureAdvertisement(Dictionary<string, string> form)
		{
			if (findUser(form) == null) return result(FAILED);
			JsonObject res = result(SUCCESS);
			foreach (JsonNode ad in master("list_data_pure_ad", "data_pure_ad"))
			{
				if (intOf(ad, "mAdType") == AD_TYPE_INTERSTITIAL && isWithin(ad["mStrFromDate"].ToString(), ad["mStrToDate"].ToString()))
				{
					res["pure_ad_data"] = ad.DeepClone();
					break;
				}
			}
			return res;
		}
	}
}
