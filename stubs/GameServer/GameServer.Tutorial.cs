// Stand-in for the game's server, part of GameServer: チュートリアル (user/tutorial_*, cooking/cooking_tutorial_finish).
using System.Collections.Generic;
using System.Text.Json.Nodes;

namespace ServerStandIn
{
	public partial class GameServer
	{
		private void registerTutorial()
		{
			mHandlers["cooking/cooking_tutorial_finish"] = cookingTutorialFinish;
			mHandlers["user/tutorial_finish"] = tutorialFinish;
			mHandlers["user/tutorial_present"] = tutorialPresent;
		}

		// チュートリアルの調理: 調理器具の調理を今終わらせる
		private JsonObject cookingTutorialFinish(Dictionary<string, string> form)
		{
			UserState user = findUser(form);
			if (user == null) return result(FAILED);
			JsonObject cookware = findRow(userList(user, "user_cookware"), "mCookwareId", intField(form, "cookware_id"));
			if (cookware == null) return result(FAILED);
			cookware["mFinishTime"] = (int)serverTime();
			JsonObject res = result(SUCCESS);
			res["user_cookware"] = cookware.DeepClone();
			return res;
		}

		// チュートリアル終了
		private JsonObject tutorialFinish(Dictionary<string, string> form)
		{
			UserState user = findUser(form);
			if (user == null) return result(FAILED);
			user.mUserData["mIsTutorialFinish"] = true;
			return userDataReply(user);
		}

		// チュートリアルのプレゼント: 金のたまご
		private JsonObject tutorialPresent(Dictionary<string, string> form)
		{
			UserState user = findUser(form);
			if (user == null) return result(FAILED);
			giveContent(user, 2, 0, (int)mGameData["tutorial_present_gold_egg"]);
			return userDataReply(user);
		}
	}
}
