/*
 * Keeps the current user's record in a static field and hands out one shared shallow clone of it.
 * SetUserData swaps the record and clears that clone, so the next GetUserData clones the new
 * record. It also reads, writes and deletes an encrypted GUID file under the backup data path.
 * IsGetShareBouns decides whether a share bonus is still due today for a given place, with the day
 * boundary moved back by a configured number of hours.
 */
using UnityEngine;
using System.IO;

public class g2User
{
    /// <summary>
    /// ユーザー情報
    /// </summary>
    public class Data
    {
        /// <summary>
        /// GP amounts granted per action type; Clone copies only the reference, so a clone and the
        /// stored user share one GpData.
        /// </summary>
        public class GpData
        {
            public int mTapGP;              //タップ時取得GP
            public int mVoiceGp;            //会話時取得GP
            public int mSpVoiceGp;          //限定会話時取得GP
            public int mSoySauceGP;         //醤油取得時取得GP
            public int mSmokeGP;            //煙演出発生ごとGP
        }


        public int mLevel = 0;                                                 //レベル
        public int mGp = 0;                                                    //現在GP
        public int mGoldEgg = 0;                                               //金卵の数
        public int mSilverEgg = 0;                                             //上質卵の数
        public int mTableEggId = 0;                                            //クッキングスロットの卵ID（0は並び順の先頭）
        public int mReformItemId = 0;                                          //リフォームアイテムのID（0は並び順の先頭）
        public int mTotalGp = 0;                                               //タマキチに渡した総GP（GP表示欄には使われないGP）
        public int mTapCnt = 0;                                                //タップ回数（全化物卵）
        public int mVoiceCnt = 0;                                              //通常台詞再生回数（全化物卵）
        public int mSpVoiceCnt = 0;                                            //限定台詞再生回数（全化物卵）
        public int mSaySauceCnt = 0;                                           //醤油くれ取得回数（全化物卵）
        public int mSmokeCnt = 0;                                              //煙のエフェクト発動回数（全化物卵）
        public int mLunchBoxMakeCnt = 0;                                       //ランチボックス結果（完成）総数
        public int mLunchBoxLimit = 0;                                         //ランチボックスの保存枠数         
        public int mLunchBoxSaveSlot = 0;                                      //ランチボックスの保存スロット数
        public string mUserCode = string.Empty;                                //ユーザーコード
        public int mIsFirstPurchase = 0;                                       //	初回購入判定フラグ　0:初回購入　1:未購入
        public bool mIsTutorialFinish = false;                                 //チュートリアル完了
        public string mLastBonusShareTimeCooking = string.Empty;               //	プレイスごとのシェア報酬　最後にボーナスもらった時刻　調理画面
        public string mLastBonusShareTimeRoom = string.Empty;                  //	プレイスごとのシェア報酬　最後にボーナスもらった時刻　部屋画面
        public string mLastBonusShareTimeLunchBox = string.Empty;              //	プレイスごとのシェア報酬　最後にボーナスもらった時刻　ランチボックス画面
        public string mLastBonusShareTimePanelFlip = string.Empty;              //プレイスごとのシェア報酬　最後にボーナスもらった時刻　海鮮まつり（パネルめくりゲーム）
        public string mLastBonusShareTimeExCollabo = string.Empty;             //プレイスごとのシェア報酬　最後にボーナスもらった時刻　外部コラボ
        public string mLastBonusShareTimeEvent = string.Empty;                 //プレイスごとのシェア報酬　最後にボーナスもらった時刻　イベント告知
        public int mIsExport = 0;                                              //書き出しフラグ　0:非対象　1:バックアップ時違反判定

        public string mTapItemUseTime = string.Empty;                          //特殊卵タップ処理使用開始時間
        public string mRareSerifRateItemTime = string.Empty;                   //特殊卵希少台詞上昇使用開始時間
        public string mHideSeekRateItemTime = string.Empty;                    //特殊卵隠れ卵率上昇使用開始時間
        public string mSoySauceHeavenItemTime = string.Empty;                  //特殊卵醤油降臨イベント使用開始時間
        public string mEventPointUpItemTime = string.Empty;                    //特殊卵醤油降臨ポイントアップ使用開始時間

        public bool mIsBanned = false;
        public string mPassWord = string.Empty;
        /// <summary>
        /// Created with every record, so mGpData is not null unless it is replaced with null.
        /// </summary>
        public GpData mGpData = new GpData();
        public System.DateTime mGetTapItemUseTime
        {
            get
            {
                // Only null gives MinValue; any other value is passed to the parser.
                if (this.mTapItemUseTime == null) { return System.DateTime.MinValue; }
                // Dashes are turned into slashes before parsing, so stored times can use either
                // separator.
                return GDUtillity.ExchangeStr2DateTime(this.mTapItemUseTime.Replace("-", "/"));
            }
        }
        public System.DateTime mGetRareSerifRateItemTime
        {
            get
            {
                if (this.mRareSerifRateItemTime == null) { return System.DateTime.MinValue; }
                return GDUtillity.ExchangeStr2DateTime(this.mRareSerifRateItemTime.Replace("-", "/"));
            }
        }
        public System.DateTime mGetHideSeekRateItemTime
        {
            get
            {
                if (this.mHideSeekRateItemTime == null) { return System.DateTime.MinValue; }
                return GDUtillity.ExchangeStr2DateTime(this.mHideSeekRateItemTime.Replace("-", "/"));
            }
        }
        public System.DateTime mGetSoySauceHeavenItemTime
        {
            get
            {
                if (this.mSoySauceHeavenItemTime == null) { return System.DateTime.MinValue; }
                return GDUtillity.ExchangeStr2DateTime(this.mSoySauceHeavenItemTime.Replace("-", "/"));
            }
        }
        public System.DateTime mGetEventPointUpItemTime
        {
            get
            {
                if (this.mEventPointUpItemTime == null) { return System.DateTime.MinValue; }
                return GDUtillity.ExchangeStr2DateTime(this.mEventPointUpItemTime.Replace("-", "/"));
            }
        }
        public Data Clone()
        {
            // Shallow copy: value fields and strings are separate, but mGpData is shared with the
            // original.
            return (Data)this.MemberwiseClone();
        }
    }
    /// <summary>
    /// The live user record; SetUserData replaces the reference instead of copying fields into it.
    /// </summary>
    private static Data mUser = new Data();
    /// <summary>
    /// The clone given to every GetUserData caller until the next SetUserData; null means it must
    /// be rebuilt.
    /// </summary>
    private static Data mUserCloneCache = null;

    #region GUID

    /// <summary>
    /// Kept in memory separately from the GUID file; none of the file methods below update this
    /// field.
    /// </summary>
    public static string mGuid = string.Empty;                                    //GUID
    private const string GUID_SAVE_FILE_NAME = "account.dat";

    #endregion

    public static Data GetUserData()
    {
        // The clone is made once and reused, so every caller gets the same object, and one
        // caller's edits are seen by the others but never by mUser.
        if (mUserCloneCache == null)
        {
            mUserCloneCache = mUser.Clone();
        }

        return mUserCloneCache;
    }

    public static bool SetUserData(Data new_user, bool update_header = true)
    {
        // Null is rejected and the previous user record is kept, and the warning logs the current
        // user code.
        if (new_user == null)
        {
            Debug.LogWarning("g2User/SetUserData data clashed! user_code=" + mUser.mUserCode);
            return false;
        }

        // The caller's object becomes the live record, so later changes the caller makes to it
        // also change the stored user.
        mUser = new_user;

        // Clearing the cache makes the next GetUserData clone the new record instead of returning
        // the old one.
        mUserCloneCache = null;

        // Pass false to update the data without refreshing the header's GP and gold egg display.
        if (update_header)
        {
            HeaderAccessor.header.ReflectGP();
            HeaderAccessor.header.ReflectGoldEgg();
        }

        return true;
    }

    public static bool IsGuidFile()
    {
        if (File.Exists(GDUtillity.PathCombine(Constants.BackUpDataPath, GUID_SAVE_FILE_NAME)) == true)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Returns null when the file is missing or cannot be read.
    /// </summary>
    public static string ReadGuidFile()
	{
        if (!g2User.IsGuidFile()) { return null; }
        try
        { 
			string e_str = File.ReadAllText(GDUtillity.PathCombine(Constants.BackUpDataPath, GUID_SAVE_FILE_NAME));
            // The file is stored encrypted with CEncrypt, the same as in WriteGuidFile.
            string str = CEncrypt.DecryptString(e_str);
            if(string.IsNullOrEmpty(str)){ str = e_str; } //次回保存時に暗号化される
            return str;
        }
        catch (System.Exception e)
        {
            Debug.Log("g2User/ReadGuidFile/Exception=[" + e.ToString() + "]");
        }
		return null;
    }

    public static bool WriteGuidFile(string new_guid)
    {
        if (!Directory.Exists(Constants.BackUpDataPath))
        {
            Directory.CreateDirectory(Constants.BackUpDataPath);
        }

        try
        { 
            // Overwrites any existing GUID file with the newly encrypted value.
            File.WriteAllText(GDUtillity.PathCombine(Constants.BackUpDataPath, GUID_SAVE_FILE_NAME), CEncrypt.EncryptString(new_guid));
            return true;
        }
        catch (System.Exception e)
        {
            Debug.Log("Guid/WriteGuidSaveFile/Exception=[" + e.ToString() + "]");
        }

        return false;
    }

    public static void RemoveGuidFile()
    {
        string path = GDUtillity.PathCombine(Constants.BackUpDataPath, GUID_SAVE_FILE_NAME);
        if(!File.Exists(path))
        {
            return;
        }
        // Errors from the delete are not caught here and reach the caller.
        File.Delete(path);
    }

    /// <summary>
    /// シェアによるボーナス取得判定
    /// </summary>
    /// <param name="place">シェア場所</param>
    /// <returns></returns>
    public static bool IsGetShareBouns(GDSns.ePlace place)
    {
        // The default is one day before now, so a place with no recorded share always lands on a
        // different day and gets the bonus.
        System.DateTime last_share_time = GameCtrl.GetNowDateTime().AddDays(-1);
        // Each supported place reads its own last-share time; an empty time keeps the default from
        // above.
        switch(place)
        {
            case GDSns.ePlace.COOKING:
            {
                if (!string.IsNullOrEmpty(mUser.mLastBonusShareTimeCooking))
                {
                    last_share_time = GDUtillity.ExchangeStr2DateTime(mUser.mLastBonusShareTimeCooking.Replace("-", "/"));
                }
            }
            break;
            case GDSns.ePlace.LUNCHBOX:
            {
                if (!string.IsNullOrEmpty(mUser.mLastBonusShareTimeLunchBox))
                {
                    last_share_time = GDUtillity.ExchangeStr2DateTime(mUser.mLastBonusShareTimeLunchBox.Replace("-", "/"));
                }
            }
            break;
            case GDSns.ePlace.HOME:
            {
                if (!string.IsNullOrEmpty(mUser.mLastBonusShareTimeRoom))
                {
                    last_share_time = GDUtillity.ExchangeStr2DateTime(mUser.mLastBonusShareTimeRoom.Replace("-", "/"));
                }
            }
            break;
            case GDSns.ePlace.PANEL_FLIP:
            {
                if (!string.IsNullOrEmpty(mUser.mLastBonusShareTimePanelFlip))
                {
                    last_share_time = GDUtillity.ExchangeStr2DateTime(mUser.mLastBonusShareTimePanelFlip.Replace("-", "/"));
                }
            }
            break;
            case GDSns.ePlace.EXTERNAL_COLLABO:
            {
                if (!string.IsNullOrEmpty(mUser.mLastBonusShareTimeExCollabo))
                {
                    last_share_time = GDUtillity.ExchangeStr2DateTime(mUser.mLastBonusShareTimeExCollabo.Replace("-", "/"));
                }
            }
            break;
            case GDSns.ePlace.EVENT_PAGE:
            {
                if (!string.IsNullOrEmpty(mUser.mLastBonusShareTimeEvent))
                {
                    last_share_time = GDUtillity.ExchangeStr2DateTime(mUser.mLastBonusShareTimeEvent.Replace("-", "/"));
                }
            }
            break;
            // Places without a share-time field never give a bonus.
            default:
            {//未定義
                return false;
            }
        }

        //時間取得
        System.DateTime now_time = GameCtrl.GetNowDateTime();

        //サーバーの時間を減算する
        int snsDuplicationTime = StaticDataLoader.GetConstantById((int)Constants.eConstants.CHANGE_DATE_HOUR);
        // Both times are moved back by the same number of hours, so the day changes at that hour
        // instead of at midnight; zero or negative values leave midnight as the boundary.
        if(0 < snsDuplicationTime)
        {
            // For example, with 4 hours, a share at 03:00 and a check at 05:00 on the same
            // calendar day become 23:00 the day before and 01:00, which are different days, so the
            // bonus is granted again.
            last_share_time = last_share_time.AddHours(snsDuplicationTime * -1);
            now_time = now_time.AddHours(snsDuplicationTime * -1);
        }

        //取得判定
        if((last_share_time.Year == now_time.Year) &&
           (last_share_time.Month == now_time.Month) &&
           (last_share_time.Day == now_time.Day))
        {
            // Same shifted calendar day as the last bonus, so no bonus is given.
            return false;
        }
        return true;
    }
}
