/*
 * Keeps gacha draw logs and gacha result records in two lists and stores both as one encrypted
 * JSON file in the cache data folder. The list properties call Init on first access, which loads
 * the file if present; Save rewrites the file from the current lists. Each list is stored as a
 * JSON string of a list of JSON strings, so both load and save go through two layers of encoding.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using MiniJSON;
using System.IO;
using UnityEngine;

public class UserGacha : GMonoBehaviour
{
	private string mFilePath = null;

	private List<GachaLog> mGachaLogs = null;
	private List<GachaTypes.GachaResultData> mGachaResults = null;

	private string USER_GACHA_FILE_NAME = "gacha_log.dat";
	private string SAVE_NAME_GACHA_LOG = "gacha_log";
	private string SAVE_NAME_GACHA_RESULT = "gacha_result";

	public class GachaLog
	{
		/// <summary>
		///  ガチャの引いた時の課金タイプ
		/// 0 = ドラゴンポッド
		/// </summary>
		public int price_type = -1;

		/// <summary>
		/// ガチャの引いた時の課金の値
		/// </summary>
		public int price_value;

		/// <summary>
		/// ガチャの品番
		/// </summary>
		public int course_id;

		/// <summary>
		/// ガチャの履歴番号
		/// </summary>
		public string track_number = string.Empty;

	}

	/// <summary>
	/// データセーブ先のパス
	/// </summary>
	private string filePath
	{
		get
		{
			// Built once from Constants.CacheDataPath and the file name, then reused.
			if (string.IsNullOrEmpty (mFilePath))
			{
				mFilePath = string.Format ("{0}/{1}", Constants.CacheDataPath, USER_GACHA_FILE_NAME);
			}

			return mFilePath;
		}
	}

	/// <summary>
	/// ガチャの履歴の取得
	/// </summary>
	public List<GachaLog> gachaLogs
	{
		get
		{
			// Init replaces both lists, so the first access to either property loads both.
			if (mGachaLogs == null) Init ();
			return mGachaLogs;
		}
	}

	/// <summary>
	/// ガチャの結果データの履歴の取得
	/// </summary>
	public List<GachaTypes.GachaResultData> gachaResults
	{
		get
		{
			if (mGachaResults == null) Init ();
			return mGachaResults;
		}
	}

	public void Init()
	{
		// Lists are reset first, so with no file present the properties return empty lists rather
		// than null.
		CreateNewData ();

		if( !File.Exists( filePath ) )
		{
			return;
		}

		try
		{
			string read_str = File.ReadAllText (filePath);
			string dec_str = CEncrypt.DecryptString (read_str, "ENCRYPTION_KEY_PLACEHOLDER");

			IDictionary tDataDic = (IDictionary)Json.Deserialize (dec_str);

			//ガチャ履歴のロード
			if (tDataDic.Contains (SAVE_NAME_GACHA_LOG))
			{
				IList tGachaList = (IList)Json.Deserialize (tDataDic [SAVE_NAME_GACHA_LOG].ToString ());
				for (int i = 0; i < tGachaList.Count; i++)
				{
					// Each element is itself a JSON string, converted to GachaLog by
					// MiniJsonWrapper.
					mGachaLogs.Add (MiniJsonWrapper.ToObject<GachaLog> (tGachaList [i].ToString ()));
				}
			} // ガチャ履歴のロード

			// ガチャ結果データの履歴ロード
			if( tDataDic.Contains( SAVE_NAME_GACHA_RESULT ) )
			{
				IList tGachaList = (IList)Json.Deserialize( tDataDic[SAVE_NAME_GACHA_RESULT].ToString());

				if( tGachaList != null )
				{
					// The results list is replaced only when the stored value parses to a list;
					// otherwise the empty list from CreateNewData stays.
					mGachaResults = new List<GachaTypes.GachaResultData>();
					for( int i = 0; i < tGachaList.Count; i++ )
					{
						mGachaResults.Add( MiniJsonWrapper.ToObject<GachaTypes.GachaResultData>( tGachaList[i].ToString() ) );
					}
				}

			}

		}
		catch ( Exception e)
		{
			Debug.Log("UserGacha Error [ " + e + " ] ");
			// Any exception, such as a decrypt or parse failure, deletes the save file. Entries
			// added before the failure stay in the lists.
			DeleteSaveFile ();
		}
	}

	/// <summary>
	/// 新規データ作成
	/// </summary>
	private void CreateNewData()
	{
		mGachaLogs = new List<GachaLog>();
		mGachaResults = new List<GachaTypes.GachaResultData>();
	}

	/// <summary>
	/// セーブ
	/// </summary>
	/// <param name="is_bk_save">If set to <c>true</c> is bk save.</param>
	public void Save(bool is_bk_save = false)
	{
		Dictionary<string, string> tDataDic = new Dictionary<string, string> ();

		//ガチャログのセーブ
		List<string> tGachaList = new List<string>();

		// A null list is saved as an empty list and replaced with a new empty one, so later reads
		// see no null.
		if( mGachaLogs != null)
		{
			foreach (GachaLog log in mGachaLogs) 
			{
				tGachaList.Add (MiniJsonWrapper.ToJson(log));
			}
		}
		else
		{
			mGachaLogs = new List<GachaLog>();
		}

		tDataDic [SAVE_NAME_GACHA_LOG] = Json.Serialize (tGachaList);
		//ガチャの履歴データのセーブ
		tGachaList = new List<string>();
		if( mGachaResults != null )
		{
			foreach( GachaTypes.GachaResultData log in mGachaResults )
			{
				tGachaList.Add( MiniJsonWrapper.ToJson( log ) );
			}
		}
		else
		{
			mGachaResults = new List<GachaTypes.GachaResultData>();
		}
		tDataDic[SAVE_NAME_GACHA_RESULT] = Json.Serialize( tGachaList );

		// The outer dictionary holds the two encoded lists under their save keys. The whole text
		// is then encrypted and written, replacing the file.
		string save_str = Json.Serialize (tDataDic);
		string save_enc_str = CEncrypt.EncryptString (save_str, "ENCRYPTION_KEY_PLACEHOLDER");

		File.WriteAllText (filePath, save_enc_str);
	}

	/// <summary>
	/// データの初期化
	/// </summary>
	public void DeleteSaveFile()
	{
		if (File.Exists (filePath))
		{
			File.Delete (filePath);
		}
	}
}
