/*
 * Keeps a play history as an encrypted file in the backup folder, shared through one static list.
 * Writing reads the whole file into the list, appends the new entry and rewrites the file; reading
 * parses each stored entry back into UserLogData. Entries are stored as JSON strings inside a JSON
 * list, which sits under the user_logs key.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using MiniJSON; //Json文字列をdictionary等の業界標準の形に整形する

/// <summary>
/// ユーザーのログを担当するクラス
/// </summary>
public class UserLogs
{
	private const string FILE_NAME = "userlog.dat";     //セーブデータ名 userlog.dat
	private const string SAVE_DATA_NAME = "user_logs";  
	
	/// <summary>
	/// ログクラス
	/// </summary>
	public class UserLogData
	{
		public int mEggId;				//卵のID
		public int mEggSpall;			//卵のかけら
		public int mDateTime;			//日時（1970年からの経過秒数）
		public int mMakeCount;			//作った数
		public int mUserLevel;			//ユーザーのレベル
		public int mGp;					//ユーザーのGP

		//ログ作成
		public UserLogData(int egg_id, int egg_spall_count, int user_gp, int make_count, int level , int date = 0)
		{
			mEggId = egg_id;
			mEggSpall = egg_spall_count;
			mMakeCount = make_count;		//つくった数
			mUserLevel = level;
			mGp = user_gp;
			//現在の日時を取得する
			if(date==0){
				//1970年からの経過秒数を取得する
				DateTime baseTime = new DateTime(1970, 1, 1, 9, 0, 0);
				// Seconds elapsed since baseTime; a current time one day after baseTime gives
				// 86400. A date of 0 means now, so only nonzero values are kept as given.
				TimeSpan ts = GameCtrl.GetNowDateTime() - baseTime;
				mDateTime =  (int)ts.TotalSeconds;
			}else{
				mDateTime =  date;//時間
			}
		}

		/// <summary>
		/// このログを複製する
		/// </summary>
		public UserLogData Clone ()
		{
			return (UserLogData)this.MemberwiseClone ();
		}
	}

	//ユーザーのログを保存しているリスト
	private static List<UserLogData> mUserLogDatas = new List<UserLogData>();

	/// <summary>
	/// ログを保存したファイルがあるかどうかチェック
	/// </summary>
	public static bool IsUserLogFile()
	{
		if (File.Exists (GDUtillity.PathCombine(Constants.BackUpDataPath, FILE_NAME))) 
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// ユーザーログリストを返す
	/// </summary>
	public static List<UserLogData> GetDataFile () {
		//存在チェック
		if (!IsUserLogFile ()) {
			return null;
		} 
		//初期化
		mUserLogDatas = new List<UserLogData>();
		//リストにデータ展開
		ReadUserLogtFile ();
		return mUserLogDatas;
	}

	public static string GetDataFileString()
	{
		if( !IsUserLogFile() )
		{
			return string.Empty;
		}
		// Returns the decrypted text as stored, without parsing, or an empty string when there is
		// no file.
		string read_str = File.ReadAllText( GDUtillity.PathCombine(Constants.BackUpDataPath, FILE_NAME) );
		string dec_str = CEncrypt.DecryptString( read_str, "" );
		return dec_str;
	}

	/// <summary>
	/// ログをファイルに書き込む
	/// </summary>
	public static bool WriteUserLogtFile (UserLogData new_user_log_data) {
		//バックアップフォルダがなければ作る
		if (!Directory.Exists(Constants.BackUpDataPath)) {
			Directory.CreateDirectory(Constants.BackUpDataPath);
		}
		//初期化
		mUserLogDatas = new List<UserLogData>();
		//リストにデータ展開
		ReadUserLogtFile ();
		// The list is reset and refilled from the file first, because the file is rewritten whole.
		// It ends up holding whatever the read loaded plus the new entry.
		try {
			//今までのリストに要素追加
			mUserLogDatas.Add(new_user_log_data);
			//送信用リストの作成
			List<string> userLogList = new List<string>();
			foreach (UserLogData ulData in mUserLogDatas) {
				userLogList.Add(MiniJsonWrapper.ToJson (ulData));
			}
			//データセット用の辞書に値を設定
			Dictionary<string, string> tDataDic = new Dictionary<string, string>();
			// Each entry is JSON-encoded on its own, then the list of those strings is encoded
			// again and stored under the user_logs key.
			tDataDic[SAVE_DATA_NAME] = Json.Serialize(userLogList);

			//セーブデータ文字列の作成
			string save_str = Json.Serialize (tDataDic);
			//セーブデータを暗号化す
			string save_enc_str = CEncrypt.EncryptString (save_str, "ENCRYPTION_KEY_PLACEHOLDER");

			//ファイル書き込み
			File.WriteAllText (GDUtillity.PathCombine(Constants.BackUpDataPath, FILE_NAME), save_enc_str);

			return true;
			
		} catch (Exception e) 
		{
			Debug.Log ("UserLogs/WriteLogtSaveFile/Exception=[" + e + "]");
		}
		return false;
	}

	/// <summary>
	/// ログファイルを読み込む
	/// </summary>
	public static bool ReadUserLogtFile () {
		//存在チェック
		if (!IsUserLogFile ()) {
			return false;
		}
		try {
			//ファイルの読み込み
			string read_str = File.ReadAllText (GDUtillity.PathCombine(Constants.BackUpDataPath, FILE_NAME));

			//セーブデータの復号化
			string dec_str = CEncrypt.DecryptString (read_str, "");

			//データの解析
			IDictionary jsonDic = (IDictionary)Json.Deserialize (dec_str);

			//ユーザーログをテーブルに変換
			//データの解析
			IList userLogList = (IList)Json.Deserialize (jsonDic[SAVE_DATA_NAME].ToString());

			// Appends to mUserLogDatas without clearing it, so callers reset the list before
			// calling. An entry missing a field or holding a non-integer throws and stops the
			// loop, keeping earlier entries.
			for (int i = 0; i < userLogList.Count; ++i) {
				IDictionary userLogDic = (IDictionary)Json.Deserialize (userLogList [i].ToString ());

				UserLogData ulData = new UserLogData(
					int.Parse(userLogDic["mEggId"].ToString())
					,int.Parse(userLogDic["mEggSpall"].ToString())
					,int.Parse(userLogDic["mGp"].ToString())
					,int.Parse(userLogDic["mMakeCount"].ToString())
					,int.Parse(userLogDic["mUserLevel"].ToString())
					,int.Parse(userLogDic["mDateTime"].ToString())
				);
				// The stored mDateTime goes in as date, so any nonzero timestamp is kept rather
				// than replaced by the current time.
				mUserLogDatas.Add(ulData.Clone());
			}
			return true;
		}
		catch (Exception e) {
			Debug.Log ("UserLogs/ReadLogtFile/Exception=[" + e + "]");
		}
		return false;
	}

	/// <summary>
	/// ファイルがあれば削除する
	/// </summary>
	public static bool DeleteUserLogtFile () 
	{
		//ファイルがあるかをチェック
		if (!IsUserLogFile ()) {return false;} 

		// Also empties the in-memory list so it matches the deleted file.
		File.Delete(GDUtillity.PathCombine(Constants.BackUpDataPath, FILE_NAME));
		mUserLogDatas.Clear ();
		return true;
	}
}
