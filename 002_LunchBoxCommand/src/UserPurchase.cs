/*
 * Holds the latest purchase receipt in one static PurchaseInfo and backs it up as an encrypted
 * JSON file in the backup folder. MakeReceipt replaces the held receipt and SetValidReceipt
 * changes its valid flag. WriteReceiptFile writes what is held, and ReadReceiptFile replaces it
 * with the file's contents.
 */
using System;
using MiniJSON;
using System.IO;
using UnityEngine;

/// <summary>
/// 購入レシートを格納するのと、書き出しを行うクラスです。
/// </summary>
public class UserPurchase
{
	private const string USER_PURCHASE_RECEIPT_NAME = "receipt.dat";
	private const string USER_PURCHASE_RECEIPT_KEY = "ENCRYPTION_KEY_PLACEHOLDER";

	public class PurchaseInfo
	{
		public bool mIsValid;
		public bool mIsRegister;

		public string mProductId;
		public string mReceipt;

		public string mIsoCurrencySymbol;
		public double mPriceInLocalCurrency;

		/// <summary>
		/// The default receipt has empty strings and mIsValid false, so it is not valid until
		/// MakeReceipt runs or a valid file is read.
		/// </summary>
		public PurchaseInfo() {
			mProductId = string.Empty;
			mReceipt = string.Empty;
			mIsoCurrencySymbol = string.Empty;
		}

		public PurchaseInfo(string product_id, string receipt, bool is_register, string iso_currency_symbol, double price_inLocal_currency){
			this.mProductId = product_id;
			this.mReceipt = receipt;
			this.mIsRegister = is_register;
			this.mIsoCurrencySymbol = iso_currency_symbol;
			this.mPriceInLocalCurrency = price_inLocal_currency;
			// A newly made receipt always starts valid.
			mIsValid = true;
		}
	}

	private static PurchaseInfo mPurchaseInfo = new PurchaseInfo ();


	/// <summary>
	/// 課金したときに作成する
	/// </summary>
	/// <param name="product_id">Product identifier.</param>
	/// <param name="receipt">Receipt.</param>
	/// <param name="is_register">If set to <c>true</c> is register.</param>
	public static PurchaseInfo MakeReceipt( string product_id , string receipt , bool is_register , string iso_currency_symbol, double price_inLocal_currency ) {
		//レシート情報を作成
		mPurchaseInfo = new PurchaseInfo (product_id,receipt,is_register, iso_currency_symbol, price_inLocal_currency);
		return mPurchaseInfo;
	}
	/// <summary>
	/// レシートを返す
	/// </summary>
	public static PurchaseInfo GetReceipt() {
		return mPurchaseInfo;
	}

	/// <summary>
	/// レシートの有効状態を設定する
	/// </summary>
	public static PurchaseInfo SetValidReceipt( bool is_valid ) {
		// Changes the held object in place, so a PurchaseInfo returned earlier by MakeReceipt or
		// GetReceipt sees the change too.
		mPurchaseInfo.mIsValid = is_valid;
		return mPurchaseInfo;
	}

	/// <summary>
	/// 購入情報ファイルがあが取得する
	/// </summary>
	public static bool IsReceiptFile() {
		if (File.Exists (GDUtillity.PathCombine(Constants.BackUpDataPath, USER_PURCHASE_RECEIPT_NAME))) {
			return true;
		} else {
			return false;
		}
	}

	/// <summary>
	/// バックアップファイルを書き込む
	/// </summary>
	public static bool WriteReceiptFile () {

		//バックアップフォルダがなければ作る
		if (!Directory.Exists(Constants.BackUpDataPath)) {
			Directory.CreateDirectory(Constants.BackUpDataPath);
		}

		// Serialization, encryption and writing all sit inside the try, so any failure is logged
		// and returns false.
		try{
			//セーブデータ文字列の作成
			string save_str = MiniJsonWrapper.ToJson(mPurchaseInfo);
			//セーブデータを暗号化す
			string save_enc_str = CEncrypt.EncryptString(save_str, USER_PURCHASE_RECEIPT_KEY);
			//ファイル書き込み
			File.WriteAllText ( GDUtillity.PathCombine(Constants.BackUpDataPath, USER_PURCHASE_RECEIPT_NAME), save_enc_str);

			return true;
			
		} catch (Exception e) {
			Debug.Log ("SaveLoad/WriteReceiptSaveFile/Exception=[" + e + "]");
		}
		return false;
	}
	/// <summary>
	/// レシートファイルを読み込む
	/// </summary>
	public static bool ReadReceiptFile () {

		//存在チェック
		if (!IsReceiptFile()) { return false; }

		try{
			//ファイルの読み込み
			string read_str = File.ReadAllText (GDUtillity.PathCombine(Constants.BackUpDataPath, USER_PURCHASE_RECEIPT_NAME));

			//セーブデータの復号化
			string dec_str = CEncrypt.DecryptString (read_str,USER_PURCHASE_RECEIPT_KEY);

			// The held receipt is cleared before deserializing. If decryption passes but
			// conversion throws, it stays null, and later GetReceipt calls return null.
			mPurchaseInfo = null;
			mPurchaseInfo = MiniJsonWrapper.ToObject<PurchaseInfo>(dec_str);

			if( mPurchaseInfo == null )
			{
				return false;
			}
			// A receipt stored as invalid is still loaded and held, but the read reports false.
			if( ! mPurchaseInfo.mIsValid )
			{
				return false;
			}

			return true;

		}
		catch (Exception e) {
			Debug.Log ("SaveLoad/ReadReceiptFile/Exception=[" + e + "]");
		}
		return false;
	}

	/// <summary>
	/// バックアップファイルを削除します。
	/// </summary>
	public static bool DeleteReceiptFile () {
		// Returns false when there is no file to delete; the held receipt is left unchanged.
		if (!IsReceiptFile()) {return false;}

		File.Delete (GDUtillity.PathCombine(Constants.BackUpDataPath, USER_PURCHASE_RECEIPT_NAME));
		return true;
	}
}
