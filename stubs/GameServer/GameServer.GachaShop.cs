// Stand-in for the game's server, part of GameServer: ガチャ・ショップ・金卵 (gacha/*, shop/*, payment/exchange_silver_egg).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json.Nodes;

namespace ServerStandIn
{
	public partial class GameServer
	{
		// ガチャの価格タイプ (GachaTypes.eGachaPriceType)
		private const int PRICE_GP			= 2;
		private const int PRICE_GOLD		= 3;
		private const int PRICE_REPETITION	= 5;
		private const int PRICE_TICKET		= 6;

		// ショップで買ったときに効くアイテム効果 (DataItem.eEFF_TYPE)
		private const int EFF_COOKWARE_GRADEUP		= 110;
		private const int EFF_LUNCHBOX_SAVE_SLOT	= 111;
		private const int EFF_LUNCHBOX_LIMIT		= 112;

		// 上質卵の交換レート (Constants.eConstants.EXCHANGE_SILVER_EGG_COUNT_MAX)
		private const int CONSTANT_EXCHANGE_SILVER_EGG = 15;

		private void registerGachaShop()
		{
			mHandlers["gacha/get_course"] = gachaGetCourse;
			mHandlers["gacha/lottery"] = gachaLottery;
			mHandlers["gacha/get_result"] = gachaGetResult;
			mHandlers["gacha/get_course_item_lists"] = gachaGetCourseItemLists;
			mHandlers["shop/buy"] = shopBuy;
			mHandlers["payment/exchange_silver_egg"] = exchangeSilverEgg;
		}

		//=====================================================================
		// ガチャ
		//=====================================================================
		// 開催中のコース (開始・終了は yyyy-MM-dd HH:mm:ss なので文字列で比べられる)、なければ null
		private JsonObject openCourse(int course_id)
		{
			string now = dateString(serverTime());
			JsonObject course = findRow(mGameData["gacha_course"].AsArray(), "mId", course_id);
			if (course == null || string.CompareOrdinal(course["mStartDate"].ToString(), now) > 0 || string.CompareOrdinal(course["mEndDate"].ToString(), now) < 0) return null;
			return course;
		}

		// 価格の残り: チケットは所持数、回数に限りのある価格 (mRest) は残りの回数、ほかは 0
		private static int priceRest(UserState user, int course_id, JsonNode price)
		{
			if (intOf(price, "mType") == PRICE_TICKET) return intOf(findRow(userList(user, "user_item"), "mItemId", intOf(price, "mOption")), "mNum");
			if (intOf(price, "mRest") == 0) return 0;
			int used;
			user.mGachaUsed.TryGetValue(course_id + "/" + intOf(price, "mType"), out used);
			return intOf(price, "mRest") - used;
		}

		// コース一覧
		private JsonObject gachaGetCourse(Dictionary<string, string> form)
		{
			UserState user = findUser(form);
			if (user == null) return result(FAILED);
			JsonArray courses = new JsonArray();
			foreach (JsonNode row in mGameData["gacha_course"].AsArray())
			{
				JsonObject course = openCourse(intOf(row, "mId"));
				if (course == null) continue;
				JsonArray prices = new JsonArray();
				foreach (JsonNode price in course["mPrices"].AsArray())
				{
					prices.Add(new JsonObject { ["type"] = intOf(price, "mType"), ["value"] = intOf(price, "mValue"), ["rest"] = priceRest(user, intOf(course, "mId"), price), ["option"] = intOf(price, "mOption") });
				}
				courses.Add(new JsonObject
				{
					["course_id"] = intOf(course, "mId"),
					["course_entry"] = intOf(course, "mEntry"),
					["course_performance"] = intOf(course, "mPerformance"),
					["course_name"] = course["mName"].ToString(),
					["course_info"] = course["mInfo"].ToString(),
					["start_date"] = course["mStartDate"].ToString(),
					["end_date"] = course["mEndDate"].ToString(),
					["price"] = prices,
				});
			}
			JsonObject res = result(SUCCESS);
			res["advertising"] = 0;
			res["data"] = courses;
			return res;
		}

		// 価格を払う: 回数に限りがあればその残り、GP・金卵・チケットはその数。足りなければ false
		private static bool payGacha(UserState user, int course_id, JsonNode price)
		{
			int type = intOf(price, "mType");
			int value = intOf(price, "mValue");
			bool is_limited = intOf(price, "mRest") > 0;
			if (is_limited && priceRest(user, course_id, price) <= 0) return false;
			if (type == PRICE_TICKET && priceRest(user, course_id, price) < value) return false;
			bool is_paid;
			switch (type)
			{
			case PRICE_GP:			is_paid = pay(user, "mGp", value); break;
			case PRICE_GOLD:
			case PRICE_REPETITION:	is_paid = pay(user, "mGoldEgg", value); break;
			case PRICE_TICKET:		is_paid = addItem(user, intOf(price, "mOption"), -value); break;
			default:				is_paid = true; break;	// 無料など: 残りの回数だけ
			}
			if (is_paid && is_limited)
			{
				string key = course_id + "/" + type;
				int used;
				user.mGachaUsed.TryGetValue(key, out used);
				user.mGachaUsed[key] = used + 1;
			}
			return is_paid;
		}

		// 重みで景品を一つ引き、持ち物に足す
		private static JsonObject drawPrize(UserState user, JsonObject course)
		{
			JsonObject drawn = drawByWeight(course["mPrizes"].AsArray(), "mWeight");
			addItem(user, intOf(drawn, "mItemId"), intOf(drawn, "mNum"));
			return new JsonObject
			{
				["performance"] = intOf(drawn, "mPerformance"),
				["egg_color"] = intOf(drawn, "mEggColor"),
				["win_flag"] = 0,
				["item_id"] = intOf(drawn, "mItemId"),
				["item_value"] = intOf(drawn, "mNum"),
				["sub_item_value"] = 0,
				["unique_flag"] = 0,
				["category"] = intOf(drawn, "mCategory"),
			};
		}

		private static JsonObject gachaReply(UserState user, JsonObject data)
		{
			JsonObject res = userDataReply(user);
			res["user_items"] = userList(user, "user_item").DeepClone();
			res["data"] = data.DeepClone();
			return res;
		}

		// 抽選: 同じ抽選番号ならその結果のまま (二度は払わない)
		private JsonObject gachaLottery(Dictionary<string, string> form)
		{
			UserState user = findUser(form);
			if (user == null) return result(FAILED);
			string track_number = field(form, "track_number");
			int course_id = intField(form, "course_id");
			JsonObject course = openCourse(course_id);
			JsonNode price = course == null ? null : findRow(course["mPrices"].AsArray(), "mType", intField(form, "price_type"));
			JsonObject kept;
			if (user.mGachaResults.TryGetValue(track_number, out kept))
			{
				applyPlayLog(user, form);
				return gachaReply(user, kept);
			}
			if (price == null || track_number.Length == 0) return result(FAILED);

			JsonObject before = keep(user);
			applyPlayLog(user, form);
			if (!payGacha(user, course_id, price)) return refused(user, before);
			int count = intOf(price, "mType") == PRICE_REPETITION ? intOf(price, "mOption") : 1;
			JsonArray items = new JsonArray();
			for (int i = 0; i < count; i++)
			{
				items.Add(drawPrize(user, course));
			}
			JsonObject data = new JsonObject { ["advertising"] = 0, ["track_number"] = track_number, ["item"] = items };
			user.mGachaResults[track_number] = data;
			return gachaReply(user, data);
		}

		// 抽選番号の結果
		private JsonObject gachaGetResult(Dictionary<string, string> form)
		{
			UserState user = findUser(form);
			JsonObject kept;
			if (user == null || !user.mGachaResults.TryGetValue(field(form, "track_number"), out kept)) return result(FAILED);
			applyPlayLog(user, form);
			return gachaReply(user, kept);
		}

		// コースの詳細: 見出し、注記、分類ごとの景品と確率
		private JsonObject gachaGetCourseItemLists(Dictionary<string, string> form)
		{
			JsonObject course = openCourse(intField(form, "course_id"));
			if (findUser(form) == null || course == null) return result(FAILED);
			JsonArray prizes = course["mPrizes"].AsArray();
			int total = 0;
			foreach (JsonNode prize in prizes) total += intOf(prize, "mWeight");
			JsonArray categories = new JsonArray();
			JsonArray names = course["mCategories"].AsArray();
			for (int i = 0; i < names.Count; i++)
			{
				JsonArray items = new JsonArray();
				foreach (JsonNode prize in prizes)
				{
					if (intOf(prize, "mCategory") != i + 1) continue;
					items.Add(new JsonObject
					{
						["id"] = intOf(prize, "mItemId"),
						["name"] = findRow(master("list_data_item", "data_item"), "mId", intOf(prize, "mItemId"))["mName"].ToString(),
						["probability"] = (100.0 * intOf(prize, "mWeight") / total).ToString("0.00", CultureInfo.InvariantCulture) + "%",
						["pick_up"] = intOf(prize, "mPickUp"),
						["limited"] = intOf(prize, "mLimited"),
					});
				}
				categories.Add(new JsonObject { ["category_name"] = names[i].ToString(), ["category_item"] = items });
			}
			JsonObject res = result(SUCCESS);
			res["data"] = new JsonObject { ["header"] = course["mHeader"].ToString(), ["footer"] = course["mFooter"].ToString(), ["category_data"] = categories };
			return res;
		}

		//=====================================================================
		// ショップ
		//=====================================================================
		// 販売中か: 期間 (0 は無期限) と開放条件 (DataShop.eOPEN_TYPE)
		private static bool isShopOpen(UserState user, JsonNode line)
		{
			long now = serverTime();
			if (intOf(line, "mFromDate") != 0 && intOf(line, "mFromDate") >= now) return false;
			if (intOf(line, "mToDate") != 0 && intOf(line, "mToDate") <= now) return false;
			int open_id = intOf(line["mOpen"], "mOpenId");
			switch (intOf(line["mOpen"], "mOpenType"))
			{
			case 1: return true;
			case 2: return intOf(findRow(userList(user, "user_item"), "mItemId", open_id), "mNum") > 0;
			case 3:
				JsonObject achieve = findRow(userList(user, "user_achieve"), "mAchieveId", open_id);
				return achieve != null && achieve["mIsClear"] != null && (bool)achieve["mIsClear"];
			case 4: return intOf(user.mUserData, "mLevel") >= open_id;
			case 5: return findRow(userList(user, "user_cookware"), "mCookwareId", open_id) != null;
			}
			return false;
		}

		// 買ったアイテムの効果: 調理器具の強化 (器具 mEffParam1 を段 mEffParam2 へ)、お弁当のスロットと陳列数 (mEffParam1 ずつ)
		private void useBoughtItem(UserState user, int item_id, int num)
		{
			JsonNode effect = findRow(master("list_data_item", "data_item"), "mId", item_id)["mEffect"];
			JsonObject data = user.mUserData;
			switch (intOf(effect, "mEffId"))
			{
			case EFF_COOKWARE_GRADEUP:
				JsonObject cookware = findRow(userList(user, "user_cookware"), "mCookwareId", intOf(effect, "mEffParam1"));
				if (cookware != null && intOf(cookware, "mGrade") < intOf(effect, "mEffParam2")) cookware["mGrade"] = intOf(effect, "mEffParam2");
				break;
			case EFF_LUNCHBOX_SAVE_SLOT:
				data["mLunchBoxSaveSlot"] = intOf(data, "mLunchBoxSaveSlot") + intOf(effect, "mEffParam1") * num;
				break;
			case EFF_LUNCHBOX_LIMIT:
				data["mLunchBoxLimit"] = intOf(data, "mLunchBoxLimit") + intOf(effect, "mEffParam1") * num;
				break;
			}
		}

		// 購入: 価格を支払いタイプ (DataShop.ePAY_TYPE 1:GP 2:金卵) で払い、中身を渡す
		private JsonObject shopBuy(Dictionary<string, string> form)
		{
			UserState user = findUser(form);
			if (user == null) return result(FAILED);
			JsonObject line = findRow(master("list_data_shop", "data_shop"), "mId", intField(form, "shop_id"));
			int pay_type = intOf(line, "mPayType");
			if (line == null || !isShopOpen(user, line) || (pay_type != 1 && pay_type != 2)) return result(FAILED);

			JsonObject before = keep(user);
			applyPlayLog(user, form);
			if (!pay(user, pay_type == 1 ? "mGp" : "mGoldEgg", intOf(line, "mPrice"))) return refused(user, before);
			foreach (JsonNode content in line["mContentData"].AsArray())
			{
				giveContent(user, intOf(content, "mContentType"), intOf(content, "mContentId"), intOf(content, "mContentNum"));
				if (intOf(content, "mContentType") == 4) useBoughtItem(user, intOf(content, "mContentId"), intOf(content, "mContentNum"));
			}
			JsonObject res = userDataReply(user);
			res["user_items"] = userList(user, "user_item").DeepClone();
			res["user_cookware"] = userList(user, "user_cookware").DeepClone();
			return res;
		}

		//=====================================================================
		// 上質卵の交換
		//=====================================================================
		// 静的データ s_constants の値 (アセットバンドル StaticData/ja/s_gamedatas の表)
		private static int staticConstant(int id)
		{
			string file = Path.Combine(Path.GetDirectoryName(typeof(GameServer).Assembly.Location), AB_FOLDER, "StaticData", "ja", "s_gamedatas");
			JsonNode tables = JsonNode.Parse(File.ReadAllText(file));
			return intOf(findRow(tables["s_constants"]["records"].AsArray(), "id", id), "value");
		}

		// レートの数ごとに金卵一つ。割り切れない分の上質卵は残る
		private JsonObject exchangeSilverEgg(Dictionary<string, string> form)
		{
			UserState user = findUser(form);
			int rate = staticConstant(CONSTANT_EXCHANGE_SILVER_EGG);
			if (user == null || rate <= 0) return result(FAILED);
			int gold_egg = intOf(user.mUserData, "mSilverEgg") / rate;
			pay(user, "mSilverEgg", gold_egg * rate);
			user.mUserData["mGoldEgg"] = intOf(user.mUserData, "mGoldEgg") + gold_egg;
			JsonObject res = userDataReply(user);
			res["recieve_gold_egg"] = gold_egg;
			return res;
		}
	}
}
