// Stand-in for the game's server, part of GameServer: 引き継ぎ (user/moving_*).
using System;
using System.Collections.Generic;
using System.Text.Json.Nodes;

namespace ServerStandIn
{
	public partial class GameServer
	{
		private const string MOVING_NOT_FOUND_PASSWORD = "MOVING_NOT_FOUND_PASSWORD";
		private const string PASSWORD_CHARS = "ABCDEFGHJKLMNPQRSTUVWXYZ23456789";
		private const int PASSWORD_LENGTH = 8;

		// mIsExport の値 (GlobalObject.eMovingState)
		private const int EXPORT_MOVING = 1;
		private const int EXPORT_RESTORE = 2;

		private void registerMoving()
		{
			mHandlers["user/moving_issue"] = movingIssue;
			mHandlers["user/moving_exec"] = movingExec;
			// 取り消し: 引き継ぎ完了と同じく書き出しの印とパスワードを消す
			mHandlers["user/moving_cancel"] = finishRestore;
		}

		// 引き継ぎパスワード発行: 保持しているユーザーの中で重複しないパスワードで書き出し中にする
		private JsonObject movingIssue(Dictionary<string, string> form)
		{
			UserState user = findUser(form);
			if (user == null) return result(FAILED);
			string password;
			do
			{
				char[] chars = new char[PASSWORD_LENGTH];
				for (int i = 0; i < chars.Length; i++) chars[i] = PASSWORD_CHARS[Random.Shared.Next(PASSWORD_CHARS.Length)];
				password = new string(chars);
			}
			while (findExporting(password) != null);

			user.mUserData["mIsExport"] = EXPORT_MOVING;
			user.mUserData["mPassWord"] = password;
			JsonObject res = result(SUCCESS);
			res["moving_password"] = password;
			return res;
		}

		// 引き継ぎ実行: パスワードの書き出し中ユーザーを呼び出し元の uid へ移し、復元中にする
		private JsonObject movingExec(Dictionary<string, string> form)
		{
			UserState caller = findUser(form);
			if (caller == null) return result(FAILED);
			UserState source = findExporting(field(form, "moving_password"));
			if (source == null || source == caller)
			{
				JsonObject res = result(MOVING_NOT_FOUND_PASSWORD);
				res["error_message"] = "引き継ぎパスワードが見つかりません";
				return res;
			}

			mUsers.Remove(source.mUid);
			source.mUid = caller.mUid;
			source.mUserData["mIsExport"] = EXPORT_RESTORE;
			source.mUserData["mPassWord"] = string.Empty;
			mUsers[caller.mUid] = source;
			return result(SUCCESS);
		}

		/// <summary>The user exporting with this password, or null.</summary>
		private UserState findExporting(string password)
		{
			if (string.IsNullOrEmpty(password)) return null;
			foreach (UserState user in mUsers.Values)
			{
				if (intOf(user.mUserData, "mIsExport") == EXPORT_MOVING && (string)user.mUserData["mPassWord"] == password) return user;
			}
			return null;
		}
	}
}
