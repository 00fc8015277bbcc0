// Stand-in for the game's server, part of GameServer: ランチボックス・シェア (lunchbox/*, present/sns_share_present).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace ServerStandIn
{
	public partial class GameServer
	{
		private void registerLunchBox()
		{
			mHandlers["lunchbox/lunchbox_make"] = lunchBoxMake;
			mHandlers["present/sns_share_present"] = snsSharePresent;
		}

		// 弁当完成: 食品を確かめ、完成数と実績を数え、診断を引く
		private JsonObject lunchBoxMake(Dictionary<string, string> form)
		{
			UserState user = findUser(form);
			if (user == null) return result(FAILED);
			JsonNode lunchbox;
			try { lunchbox = JsonNode.Parse(field(form, "json_lunchbox_data")); }
			catch (JsonException) { return result(FAILED); }
			JsonArray diagnostics = master("list_data_diagnostic", "data_diagnostic");
			if (lunchbox == null || !(lunchbox["mFoodLists"] is JsonArray foods) || diagnostics.Count == 0) return result(FAILED);

			// 弁当箱と食品はマスターにあり、開放済みで、保存枠数以内
			JsonArray objects = master("list_data_lunchbox", "data_lunchbox");
			if (findRow(objects, "mId", intOf(lunchbox, "mBoxId")) == null) return result(FAILED);
			if (foods.Count > intOf(user.mUserData, "mLunchBoxLimit")) return result(FAILED);
			int calorie = 0;
			foreach (JsonNode food in foods)
			{
				JsonObject row = findRow(objects, "mId", intOf(food, "mId"));
				if (row == null || !isLunchBoxObjectOpen(user, row)) return result(FAILED);
				calorie += intOf(row, "mCalorie");
			}

			applyPlayLog(user, form);
			user.mUserData["mLunchBoxMakeCnt"] = intOf(user.mUserData, "mLunchBoxMakeCnt") + 1;
			JsonNode diagnostic = diagnostics[Random.Shared.Next(diagnostics.Count)];
			countLunchBoxAchieves(user, intOf(diagnostic, "mDiagnosticationId"), calorie);

			JsonObject res = userDataReply(user);
			res["diagnostication"] = new JsonObject
			{
				["mDiagnosticationId"] = intOf(diagnostic, "mDiagnosticationId"),
				["mEggId"] = intOf(diagnostic, "mEggId"),
				["mVoiceId"] = intOf(diagnostic, "mVoiceId"),
			};
			res["user_achieve"] = userList(user, "user_achieve").DeepClone();
			res["user_presents"] = userList(user, "user_presents").DeepClone();
			return res;
		}

		/// <summary>Whether the user may place the object (DataLunchBox.eOPEN_TYPE: default, a made egg, an owned item).</summary>
		private static bool isLunchBoxObjectOpen(UserState user, JsonObject row)
		{
			JsonNode open = row["mOpen"];
			switch (intOf(open, "mOpenType"))
			{
			case 1: return true;
			case 2: return intOf(findRow(userList(user, "user_egg"), "mEggId", intOf(row, "mUnionId")), "mMakeCount") > 0;
			case 3: return intOf(findRow(userList(user, "user_item"), "mItemId", intOf(open, "mOpenId")), "mNum") > 0;
			}
			return false;
		}

		/// <summary>
		/// The lunch-box achievements (DataAchieve.eACHIEVE_TYPE) counted for one made box; each one
		/// reached is cleared and its present put in the box.
		/// </summary>
		private void countLunchBoxAchieves(UserState user, int diagnostication_id, int calorie)
		{
			foreach (JsonNode achieve in master("list_data_achieve", "data_achieve"))
			{
				int need = intOf(achieve, "mConditionValue");
				int add;
				switch (intOf(achieve, "mType"))
				{
				case 9: add = intOf(achieve, "mCondition") == diagnostication_id ? 1 : 0; break;		// 特定診断取得
				case 10: add = 1; break;																// 完成数
				case 18: add = calorie == need ? 1 : 0; need = 1; break;								// 特定カロリー
				case 19: add = calorie >= need ? 1 : 0; need = 1; break;								// 指定以上のカロリー
				default: continue;
				}
				JsonObject row = achieveRow(user, achieve);
				if ((bool?)row["mIsClear"] == true || add == 0) continue;
				countAchieve(user, achieve, Math.Min(intOf(row, "mCount") + add, need), need);
			}
		}

		// シェアボーナス: 場所ごとに一日一回 (g2User.IsGetShareBouns と同じ日の区切り)
		private JsonObject snsSharePresent(Dictionary<string, string> form)
		{
			UserState user = findUser(form);
			if (user == null) return result(FAILED);
			string[] last_fields = { null, "mLastBonusShareTimeCooking", "mLastBonusShareTimeRoom", "mLastBonusShareTimeLunchBox", "mLastBonusShareTimePanelFlip", "mLastBonusShareTimeExCollabo", "mLastBonusShareTimeEvent" };
			int place = intField(form, "share_place");
			if (place <= 0 || place >= last_fields.Length) return result(FAILED);

			long now = serverTime();
			JsonObject res = result(SUCCESS);
			string last = user.mUserData[last_fields[place]]?.ToString();
			if (!string.IsNullOrEmpty(last) && shareDay(DateTime.Parse(last, CultureInfo.InvariantCulture)) == shareDay(DateTimeOffset.FromUnixTimeSeconds(now).UtcDateTime))
			{
				res["user_data"] = user.mUserData.DeepClone();
				return res;
			}
			JsonNode bonus = mGameData["share_present"];
			giveContent(user, intOf(bonus, "mContentType"), intOf(bonus, "mContentId"), intOf(bonus, "mContentNum"));
			user.mUserData[last_fields[place]] = dateString(now);
			mPresentCount++;
			res["user_data"] = user.mUserData.DeepClone();
			res["user_presents"] = new JsonObject { ["mId"] = mPresentCount, ["mTitle"] = bonus["mTitle"].ToString(), ["mDeleteDate"] = dateString(now) };
			res["user_item"] = userList(user, "user_item").DeepClone();
			return res;
		}

		/// <summary>The day a share time falls in, the day changing at the static data's CHANGE_DATE_HOUR (s_constants 16).</summary>
		private DateTime shareDay(DateTime time)
		{
			string tables = Path.Combine(Path.GetDirectoryName(typeof(GameServer).Assembly.Location), AB_FOLDER, "StaticData", "ja", "s_gamedatas");
			int hour = intOf(findRow(JsonNode.Parse(File.ReadAllText(tables))["s_constants"]["records"].AsArray(), "id", 16), "value");
			return time.AddHours(-hour).Date;
		}
	}
}
