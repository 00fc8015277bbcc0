// Stand-in for the game's server, part of GameServer: 調理 (cooking/*). A cooking is kept in the
// cookware's row of user_cookware: status, recipe, egg, finish time, double-up and the result (mCookData).
using System;
using System.Collections.Generic;
using System.Text.Json.Nodes;

namespace ServerStandIn
{
	public partial class GameServer
	{
		// 調理器具の状態 (UserCookware.eCOOKWARE_STATE)
		private const int COOK_WAIT					= 1;
		private const int COOKING					= 2;
		private const int COOKING_FINISH			= 3;
		private const int COOKING_RESULT			= 4;
		private const int ROULETTE_DOUBLE_UP		= 5;
		private const int COOKED_RETRY				= 6;
		private const int ROULETTE_DOUBLE_UP_FREE	= 7;
		private const int COOKED_RETRY_MOVIE		= 8;

		// ルーレットの結果 (DataRecipeEgg.eROULLETE_TYPE)
		private const int ROULETTE_SUCCESS			= 1;
		private const int ROULETTE_FAILURE			= 3;

		private void registerCooking()
		{
			mHandlers["cooking/cooking_start"] = cookingStart;
			mHandlers["cooking/cooking_time_shortening"] = cookingTimeShortening;
			mHandlers["cooking/cooking_cancel"] = cookingCancel;
			mHandlers["cooking/rot_avoidance"] = rotAvoidance;
			mHandlers["cooking/cooking_use_item"] = cookingUseItem;
			mHandlers["cooking/cooking_finish"] = cookingFinish;
			mHandlers["cooking/roulette_retry_pay_goldegg"] = rouletteRetryPayGoldEgg;
			mHandlers["cooking/lotter_doubleup"] = lotterDoubleup;
			mHandlers["cooking/doubleup_result"] = doubleupResult;
			mHandlers["cooking/cooking_state_update"] = cookingStateUpdate;
			mHandlers["cooking/buy_recipe"] = buyRecipe;
		}

		// 調理開始: recipe_egg_id はたまごID、調理器具はレシピのもの
		private JsonObject cookingStart(Dictionary<string, string> form)
		{
			UserState user = findUser(form);
			if (user == null) return result(FAILED);
			JsonObject kept = keep(user);
			applyPlayLog(user, form);

			JsonObject recipe = findRow(master("list_data_recipe", "data_recipe"), "mId", intField(form, "recipe_id"));
			JsonObject recipe_egg = recipeEgg(intOf(recipe, "mId"), intField(form, "recipe_egg_id"));
			JsonObject cookware = findRow(userList(user, "user_cookware"), "mCookwareId", intOf(recipe, "mCookWareId"));
			if (recipe_egg == null || cookware == null || intOf(cookware, "mStatus") > COOK_WAIT || !isRecipeBought(user, recipe)
				|| !pay(user, "mGp", intOf(recipe_egg, "mNeedGp")))
			{
				return refused(user, kept);
			}
			setCookware(cookware, COOKING, intOf(recipe, "mId"), intOf(recipe_egg, "mEggId"), (int)serverTime() + intOf(recipe, "mNeedSeconds"));
			return cookwareReply(user, cookware);
		}

		// 調理時短: 金の卵1個で mCutTimeSec 早める
		private JsonObject cookingTimeShortening(Dictionary<string, string> form)
		{
			UserState user = findUser(form);
			JsonObject cookware = userCookware(user, form);
			int gold_egg_num = intField(form, "gold_egg_num");
			if (cookware == null || intOf(cookware, "mStatus") != COOKING || gold_egg_num <= 0 || !pay(user, "mGoldEgg", gold_egg_num))
			{
				return result(FAILED);
			}
			cookware["mFinishTime"] = intOf(cookware, "mFinishTime") - gold_egg_num * intOf(mGameData["game_ctrl"], "mCutTimeSec");
			return cookwareReply(user, cookware);
		}

		// 調理キャンセル
		private JsonObject cookingCancel(Dictionary<string, string> form)
		{
			UserState user = findUser(form);
			if (user == null) return result(FAILED);
			JsonObject kept = keep(user);
			applyPlayLog(user, form);

			JsonObject cookware = userCookware(user, form);
			if (cookware == null || intOf(cookware, "mStatus") != COOKING) return refused(user, kept);
			setCookware(cookware, COOK_WAIT, 0, 0, 0);
			return cookwareReply(user, cookware);
		}

		// 生卵とり消し: 値段はショップの害虫回避の行(画像IDがアイテムID)、放置時間は今から数え直す
		private JsonObject rotAvoidance(Dictionary<string, string> form)
		{
			UserState user = findUser(form);
			JsonObject cookware = userCookware(user, form);
			JsonObject line = null;
			foreach (JsonNode shop in master("list_data_shop", "data_shop"))
			{
				if (intOf(shop, "mCategory") == 10 && intOf(shop, "mImageId") == intField(form, "item_id")) line = shop.AsObject();
			}
			if (cookware == null || line == null || intOf(cookware, "mStatus") != COOKING || !pay(user, "mGoldEgg", intOf(line, "mPrice")))
			{
				return result(FAILED);
			}
			cookware["mFinishTime"] = (int)serverTime();
			return cookwareReply(user, cookware);
		}

		// 調理中のアイテム使用: ルーレットが失敗してリトライを待つ
		private JsonObject cookingUseItem(Dictionary<string, string> form)
		{
			UserState user = findUser(form);
			JsonObject cookware = userCookware(user, form);
			if (cookware == null || intOf(cookware, "mStatus") != COOKING || !takeItems(user, field(form, "use_item_json")))
			{
				return result(FAILED);
			}
			cookware["mStatus"] = field(form, "is_movie_retry") == "1" ? COOKED_RETRY_MOVIE : COOKED_RETRY;
			JsonObject res = userDataReply(user);
			res["user_item"] = userList(user, "user_item").DeepClone();
			return res;
		}

		/// <summary>
		/// Cooking finish: the egg made is the cooked one for a success, else one of the recipe's eggs of
		/// that roulette type; its make count and GP are given, and the level raised by one when it is the
		/// first of that egg. Past the leave limit only a failure is taken.
		/// </summary>
		private JsonObject cookingFinish(Dictionary<string, string> form)
		{
			UserState user = findUser(form);
			if (user == null) return result(FAILED);
			JsonObject kept = keep(user);
			applyPlayLog(user, form);

			JsonObject cookware = userCookware(user, form);
			int status = intOf(cookware, "mStatus");
			int roulette_type = intField(form, "roulette_type");
			long finish_time = intOf(cookware, "mFinishTime");
			bool is_retry = status == COOKED_RETRY || status == COOKED_RETRY_MOVIE;
			bool is_over = status == COOKING && serverTime() > finish_time + intOf(mGameData["game_ctrl"], "mLeaveLimitSec");
			JsonObject made = madeRecipeEgg(cookware, roulette_type);
			if ((status != COOKING && !is_retry) || finish_time > serverTime() || (is_over && roulette_type != ROULETTE_FAILURE)
				|| made == null || !takeItems(user, field(form, "use_item_json")))
			{
				return refused(user, kept);
			}

			int egg_id = intOf(made, "mEggId");
			// 初めて作ったたまごでレベルアップ
			if (intOf(findRow(userList(user, "user_egg"), "mEggId", egg_id), "mMakeCount") == 0) user.mUserData["mLevel"] = intOf(user.mUserData, "mLevel") + 1;
			giveContent(user, 5, egg_id, 1);
			addEventPoints(user, egg_id);
			addGp(user, intOf(made, "mGetGp"));
			cookware["mCookData"] = new JsonObject { ["mResult"] = roulette_type, ["mCreateEggId"] = egg_id, ["mContentType"] = 0, ["mContentId"] = 0, ["mContentNum"] = 0 };
			cookware["mStatus"] = COOKING_FINISH;

			// 無料ダブルアップ: ダブルアップの値段が0のレシピの成功(チュートリアル後)
			JsonObject recipe = findRow(master("list_data_recipe", "data_recipe"), "mId", intOf(cookware, "mRecipeId"));
			if (roulette_type == ROULETTE_SUCCESS && isDoubleupOn() && user.mUserData["mIsTutorialFinish"]?.GetValue<bool>() == true && intOf(recipe, "mDoubleupPrice") == 0)
			{
				cookware["mStatus"] = ROULETTE_DOUBLE_UP_FREE;
				cookware["mDoubleupId"] = drawDoubleupId();
			}

			JsonObject res = userDataReply(user);
			res["user_egg"] = findRow(userList(user, "user_egg"), "mEggId", egg_id).DeepClone();
			res["user_eggs"] = userList(user, "user_egg").DeepClone();
			foreach (string list in new[] { "user_cookware", "user_achieve", "user_presents", "user_item" })
			{
				res[list] = userList(user, list).DeepClone();
			}
			return res;
		}

		// ルーレットのリトライ: レシピの再挑戦料金
		private JsonObject rouletteRetryPayGoldEgg(Dictionary<string, string> form)
		{
			UserState user = findUser(form);
			JsonObject cookware = userCookware(user, form);
			int status = intOf(cookware, "mStatus");
			JsonObject recipe = findRow(master("list_data_recipe", "data_recipe"), "mId", intOf(cookware, "mRecipeId"));
			if ((status != COOKED_RETRY && status != COOKED_RETRY_MOVIE) || recipe == null || !pay(user, "mGoldEgg", intOf(recipe, "mFailureRetryPrice")))
			{
				return result(FAILED);
			}
			cookware["mStatus"] = COOKING;
			return cookwareReply(user, cookware);
		}

		// ダブルアップ抽選: 成功の後、レシピのダブルアップ料金で枠を引く
		private JsonObject lotterDoubleup(Dictionary<string, string> form)
		{
			UserState user = findUser(form);
			JsonObject cookware = userCookware(user, form);
			JsonObject recipe = findRow(master("list_data_recipe", "data_recipe"), "mId", intOf(cookware, "mRecipeId"));
			int doubleup_id = drawDoubleupId();
			if (intOf(cookware, "mStatus") != COOKING_FINISH || intOf(cookware["mCookData"], "mResult") != ROULETTE_SUCCESS || !isDoubleupOn()
				|| recipe == null || doubleup_id == 0 || !pay(user, "mGoldEgg", intOf(recipe, "mDoubleupPrice")))
			{
				return result(FAILED);
			}
			cookware["mStatus"] = ROULETTE_DOUBLE_UP;
			cookware["mDoubleupId"] = doubleup_id;
			cookware["mDoubleupPanelId"] = 0;
			return cookwareReply(user, cookware);
		}

		// ダブルアップ結果: 止まったパネルの倍率で増えるGP
		private JsonObject doubleupResult(Dictionary<string, string> form)
		{
			UserState user = findUser(form);
			if (user == null) return result(FAILED);
			JsonObject kept = keep(user);
			applyPlayLog(user, form);

			JsonObject cookware = userCookware(user, form);
			int status = intOf(cookware, "mStatus");
			JsonObject panel = findRow(master("list_data_doubleup", "data_doubleup"), "mId", intField(form, "doubleup_panel_id"));
			if ((status != ROULETTE_DOUBLE_UP && status != ROULETTE_DOUBLE_UP_FREE) || panel == null || intOf(panel, "mDoubleupId") != intOf(cookware, "mDoubleupId"))
			{
				return refused(user, kept);
			}
			int gp = intOf(recipeEgg(intOf(cookware, "mRecipeId"), intOf(cookware["mCookData"], "mCreateEggId")), "mGetGp");
			addGp(user, (int)Math.Ceiling(gp * intOf(panel, "mGPRate") / 100.0) - gp);
			cookware["mDoubleupPanelId"] = intOf(panel, "mId");
			cookware["mStatus"] = COOKING_RESULT;
			return cookwareReply(user, cookware);
		}

		// 調理状態更新: 調理器具を空ける。is_table_set ならできたたまごを料理台へ
		private JsonObject cookingStateUpdate(Dictionary<string, string> form)
		{
			UserState user = findUser(form);
			if (user == null) return result(FAILED);
			JsonObject kept = keep(user);
			applyPlayLog(user, form);

			JsonObject cookware = userCookware(user, form);
			int status = intOf(cookware, "mStatus");
			if (cookware == null || status == COOKING || status == COOKED_RETRY || status == COOKED_RETRY_MOVIE) return refused(user, kept);
			int egg_id = intOf(cookware["mCookData"], "mCreateEggId");
			if (intField(form, "is_table_set") == 1 && egg_id > 0) user.mUserData["mTableEggId"] = egg_id;
			setCookware(cookware, COOK_WAIT, 0, 0, 0);

			JsonObject res = cookwareReply(user, cookware);
			if (field(form, "is_need_version") == "1") res["versions"] = mGameData["versions"].DeepClone();
			return res;
		}

		// レシピ購入: 値段は調理条件による (2:GP、3:金の卵)
		private JsonObject buyRecipe(Dictionary<string, string> form)
		{
			UserState user = findUser(form);
			if (user == null) return result(FAILED);
			JsonObject kept = keep(user);
			applyPlayLog(user, form);

			JsonObject recipe = findRow(master("list_data_recipe", "data_recipe"), "mId", intField(form, "resipe_id"));
			int condition = intOf(recipe?["mCondition"], "mCookingCondition");
			string count_field = condition == 2 ? "mGp" : condition == 3 ? "mGoldEgg" : null;
			if (count_field == null || isRecipeBought(user, recipe) || !pay(user, count_field, intOf(recipe["mCondition"], "mCookingConditionValue")))
			{
				return refused(user, kept);
			}
			giveContent(user, 7, intOf(recipe, "mId"), 1);
			JsonObject res = userDataReply(user);
			res["user_recipe"] = findRow(userList(user, "user_recipe"), "mId", intOf(recipe, "mId")).DeepClone();
			return res;
		}

		//=====================================================================
		// 調理の共通
		//=====================================================================
		/// <summary>The user's cookware of the form's cookware_id, or null.</summary>
		private static JsonObject userCookware(UserState user, Dictionary<string, string> form)
		{
			return user == null ? null : findRow(userList(user, "user_cookware"), "mCookwareId", intField(form, "cookware_id"));
		}

		/// <summary>Sets the cooking kept in a cookware's row; the double-up and the result start empty.</summary>
		private static void setCookware(JsonObject cookware, int status, int recipe_id, int egg_id, int finish_time)
		{
			cookware["mStatus"] = status;
			cookware["mRecipeId"] = recipe_id;
			cookware["mEggId"] = egg_id;
			cookware["mFinishTime"] = finish_time;
			cookware["mDoubleupId"] = 0;
			cookware["mDoubleupPanelId"] = 0;
			cookware["mCookData"] = new JsonObject();
		}

		/// <summary>SUCCESS with the whole user_data, the server time and the one cookware row.</summary>
		private static JsonObject cookwareReply(UserState user, JsonObject cookware)
		{
			JsonObject res = userDataReply(user);
			res["user_cookware"] = cookware.DeepClone();
			return res;
		}

		private JsonObject recipeEgg(int recipe_id, int egg_id)
		{
			foreach (JsonNode row in master("list_data_recipe_egg", "data_recipe_egg"))
			{
				if (intOf(row, "mRecipeId") == recipe_id && intOf(row, "mEggId") == egg_id) return row.AsObject();
			}
			return null;
		}

		/// <summary>The recipe-egg row made: the cooked egg's for a success, else one of the recipe's of that roulette type.</summary>
		private JsonObject madeRecipeEgg(JsonObject cookware, int roulette_type)
		{
			if (roulette_type == ROULETTE_SUCCESS) return recipeEgg(intOf(cookware, "mRecipeId"), intOf(cookware, "mEggId"));
			List<JsonObject> rows = new List<JsonObject>();
			foreach (JsonNode row in master("list_data_recipe_egg", "data_recipe_egg"))
			{
				if (intOf(row, "mRecipeId") == intOf(cookware, "mRecipeId") && intOf(row, "mRouletteType") == roulette_type) rows.Add(row.AsObject());
			}
			return rows.Count == 0 ? null : rows[Random.Shared.Next(rows.Count)];
		}

		private static bool isRecipeBought(UserState user, JsonObject recipe)
		{
			JsonObject row = findRow(userList(user, "user_recipe"), "mId", intOf(recipe, "mId"));
			return intOf(recipe?["mCondition"], "mCookingCondition") == 1 || (row != null && (bool)row["mIsBuy"]);
		}

		private bool isDoubleupOn()
		{
			return (bool)mGameData["game_ctrl"]["mIsRouletteDoubleup"];
		}

		/// <summary>One of the double-up groups (mDoubleupId) of data_doubleup, or 0 when there is none.</summary>
		private int drawDoubleupId()
		{
			List<int> ids = new List<int>();
			foreach (JsonNode row in master("list_data_doubleup", "data_doubleup"))
			{
				if (!ids.Contains(intOf(row, "mDoubleupId"))) ids.Add(intOf(row, "mDoubleupId"));
			}
			return ids.Count == 0 ? 0 : ids[Random.Shared.Next(ids.Count)];
		}

		private static void addGp(UserState user, int gp)
		{
			user.mUserData["mGp"] = intOf(user.mUserData, "mGp") + gp;
			user.mUserData["mTotalGp"] = intOf(user.mUserData, "mTotalGp") + gp;
		}

		/// <summary>Takes one of each item id listed (a JSON list); false and nothing taken when one is short.</summary>
		private static bool takeItems(UserState user, string use_item_json)
		{
			if (use_item_json.Length == 0) return true;
			Dictionary<int, int> counts = new Dictionary<int, int>();
			foreach (JsonNode id in JsonNode.Parse(use_item_json).AsArray())
			{
				counts[(int)id] = counts.GetValueOrDefault((int)id) + 1;
			}
			foreach (KeyValuePair<int, int> count in counts)
			{
				if (intOf(findRow(userList(user, "user_item"), "mItemId", count.Key), "mNum") < count.Value) return false;
			}
			foreach (KeyValuePair<int, int> count in counts)
			{
				addItem(user, count.Key, -count.Value);
			}
			return true;
		}
	}
}
