/*
 * Static fields hold the values for the next debug request, which debug screens set before they
 * call Request. InitParams returns all eleven of them to zero or false.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 
/// デバッグ拡張システム用のサーバー
/// 
/// </summary>
public class DebugServer : BaseServer
{
	public static int mAddGoldEggCount;
	public static int mAddEggId;
	public static bool mIsEggAllGet;
	public static bool mIsCookFinish;
	public static bool mIsCookLimitOver;
	public static bool mIsItemAllGet;
	public static bool mIsGetSerif;
	public static bool mIsGetSerifAll;
	public static bool mIsAcheiveAllClear;
	public static bool mIsDeailyAcheiveReset;
	public static int mCookingRecipeId;
	
	private static uint mWwwGid = 0;
	
	/// <summary>
	/// レスポンス格納構造体
	/// </summary>
	class receiveData
	{
		/// <summary>
		/// Starts as FAILED, so an instance whose result is never assigned keeps that value.
		/// </summary>
		public string result = "FAILED";
		public g2User.Data 			user_data;
		public List<UserCookware.Data> user_cookware;
		public UserEgg.Data 		user_egg;
		public List<UserEgg.Data> 	user_eggs;
		public List<UserItem.Data>	user_item;
		public List<UserAchieve.Data>	user_achieve;
		public List<UserRecipe.Data>	user_recipe;
	}
	/// <summary>
	/// リクエスト前に初期化する関数
	/// </summary>
	private static void InitParams()
	{
		mAddGoldEggCount = 0;
		mAddEggId = 0;
		mIsEggAllGet =false;
		mIsCookFinish =false;
		mIsCookLimitOver =false;
		mIsItemAllGet =false;
		mIsGetSerif =false;
		mIsGetSerifAll =false;
		mIsAcheiveAllClear =false;
		mIsDeailyAcheiveReset =false;
		mCookingRecipeId =0;
	}

	public static void Request()
	{
	}
}
