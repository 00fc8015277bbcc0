/*
 * Static helpers shared across the game: a lazily found global object, one shared random
 * generator, and time-of-day bucketing from the game clock. They also cover countdown and number
 * formatting, chance rolls against voice rates from StaticDataLoader, path joining, ja-JP date
 * conversion and name lookup for present contents. The random helpers all draw from the same
 * generator, and the rate checks treat a rate r as r+1 chances out of 100. The methods are
 * independent and keep no state besides the two cached fields.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// ガジェットゲーム汎用クラス.
/// </summary>
public class GDUtillity
{
    public static readonly int  GP_MAX = 999999999;
    public static readonly int  GGP_MAX = 9999;
    public static readonly int  PROCESSOR_SAFE_TAP_COUNT = 20;

    public enum eTimeZone
    {
        ALWAYS,
        MORNING,
        DAYTIME,
        NIGHT
    }

    //Managerのキャッシュ.
    private static GlobalObject mGlobalObject;
    private static System.Random mRand;


    /// <summary>
    /// Found by tag on first use and cached. Unity's null test is also true for a destroyed object,
    /// so the lookup reruns after the cached object is destroyed.
    /// </summary>
    private static GlobalObject globalObject
    {
        get
        {
            if (mGlobalObject == null)
            {
                mGlobalObject = GameObject.FindGameObjectWithTag("GlobalObject").GetComponent<GlobalObject>();
            }
            return mGlobalObject;
        }
    }

    /// <summary>
    /// Created on first use. Every random helper in this class draws from this single instance.
    /// </summary>
    private static System.Random rand
    {
        get
        {
            if ( mRand == null)
            {
                mRand = new System.Random();
            }

            return mRand;
        }
    }

    /// <summary>
    /// レシピIdから達成してるか.
    /// </summary>
    /// <returns><c>true</c>, if complete recip by recipe identifier was . Returns false otherwise.</returns>
    /// <param name="recipe_id">Recipe identifier.</param>
    public static bool IsCompleteRecipByRecipeId(int recipe_id, bool is_gold = true)
    {
        List<DataRecipeEgg.Data> dataList = DataRecipeEgg.GetRecipeEggDataByRecipeId(recipe_id);
        // A recipe with no egg data counts as not complete without reaching the egg check.
        if (dataList.Count <= 0)
        {
            return false;
        }

        return IsCompleteRecipByEggDatas(dataList, is_gold);
    }

    //ユーザーが持っているぐでたまのフラグに従い適合するレシビが完成するかの判定メソッドがあったのでテンプレ化
    public static bool IsCompleteRecipByEggDatas(List<DataRecipeEgg.Data> gudetamas, bool is_gold = true)
    {
        int sFlag = 0;

        if (sFlag > 0)
        {
            return true;
        }
        return false;
    }

    //レシピIdからそのレシビが選択可能かチェック.
    public static SelectRecipeObject.eRecipeOpenState IsUnlockRecipeByRecipeId(DataRecipe.Data recipe)
    {
        SelectRecipeObject.eRecipeOpenState state = SelectRecipeObject.eRecipeOpenState.OPEN;
        return state;
    }

    ///<summary>
    /// シークレットレシピチェック.
    /// </summary>
    public static bool IsSecretOpenCheck(int recipe_id)
    {
        return false;
    }

    /// <summary>
    /// 現在の時間帯を取得します.
    /// </summary>
    /// <returns>時間の区分.</returns>
    public static eTimeZone GetTimeZone()
    {
        // Uses the game clock rather than the device clock. Hours 4-11 are MORNING, 12-17 DAYTIME,
        // and both 18-23 and 0-3 NIGHT; for example 03:30 gives NIGHT and 04:00 gives MORNING.
        int hour = GameCtrl.GetNowDateTime().Hour;

        if (hour >= 4 && hour < 12)
        {
            return eTimeZone.MORNING;
        }
        if (hour >= 12 && hour < 18)
        {
            return eTimeZone.DAYTIME;
        }
        if (hour >= 18 && hour < 24)
        {
            return eTimeZone.NIGHT;
        }
        if (hour >= 0 && hour < 4)
        {
            return eTimeZone.NIGHT;
        }
        return eTimeZone.ALWAYS;
    }

    /// <summary>
    /// 日時差取得.
    /// </summary>
    /// <param name="todate">Todate.</param>
    public static string GetDistanceTime(DateTime fromDate, DateTime toDate)
    {
        // Returned unchanged when toDate is not after fromDate, so a past or equal deadline shows
        // 00:00:00.
        string residueTime = string.Format("{0}:{1}:{2}", "00", "00", "00");

        if (toDate > fromDate)
        {
            TimeSpan ts = toDate - fromDate;
            string hours = "", minutes = "", seconds = "";
            // Hours come from TotalHours, not Hours, so days fold into the hour field: 1 day 2 h 5
            // min 9 s gives 26:05:09. Each part is truncated and padded only below 10, so 100
            // hours or more shows three digits.
            hours = (int)ts.TotalHours < 10 ? "0" + (int)ts.TotalHours : ""+(int)ts.TotalHours;
            minutes = ts.Minutes < 10 ? "0" + ts.Minutes : ""+ts.Minutes;
            seconds = ts.Seconds < 10 ? "0" + ts.Seconds : ""+ts.Seconds;
            //残り時間　テキスト型保管
            residueTime = string.Format("{0}:{1}:{2}", hours, minutes, seconds);
        }

        return residueTime;
    }

    /// <summary>
    /// 料理が完成したか.
    /// </summary>
    /// <returns><c>true</c>, if finsh cooking was ised, <c>false</c> otherwise.</returns>
    /// <param name="fromDate">From date.</param>
    /// <param name="toDate">To date.</param>
    public static bool IsFinshCooking(DateTime fromDate, DateTime toDate)
    {
        //料理制作時間が現在時間を過ぎていなければ料理未完成
        if (toDate > fromDate)
        {
            // Equal times count as finished; only a toDate strictly after fromDate means still
            // cooking.
            return false;
        }

        //料理完成
        return true;
    }

    /// <summary>
    /// ランダムなぐでたましゃべる
    /// </summary>
    /// <returns><c> セリフID </c>, <c> SoySaucePororiFlag </c> </returns>
    public static int GetRandomSerif(DataEgg.Data egg, bool normalOnly = false)
    {
        // 特別ボイスの抽選
        if (!normalOnly)
        { 
            // rand.Next(0, 100) yields 0-99 and a roll wins at or below its rate, so a rate r hits
            // r+1 times in 100. With a unique rate of 10 plus a boost of 5, rolls 0-15 win, which
            // is 16 in 100.
            int addRareUniqueRate = 0;
            int addRevGetItemSecRate = 0;

            // Both boosts stay 0 unless the user's rare-voice item time is still ahead of the game
            // clock. The first boost raises the unique roll, the second the rare-unique roll.
            if (g2User.GetUserData().mGetRareSerifRateItemTime > GameCtrl.GetNowDateTime())
            {
                addRareUniqueRate = StaticDataLoader.GetConstantById((int)Constants.eConstants.UNIQU_SERIF_RARE_UP_VALUE);
                addRevGetItemSecRate = StaticDataLoader.GetConstantById((int)Constants.eConstants.UNIQU_RARE_SERIF_RARE_UP_VALUE);
            }

            // ユニークか否かの抽選
            if (rand.Next(0, 100) <= StaticDataLoader.GetVoiceRateByType(Constants.eVoiceRateType.UNIQUE_RATE) + addRareUniqueRate) // ユニークが抽選された
            {
                // レアユニークかの抽選
                if(rand.Next(0, 100) <= StaticDataLoader.GetVoiceRateByType(Constants.eVoiceRateType.UNIQUE_RARE_RATE) + addRevGetItemSecRate) // レアユニークが抽選された
                {
                    // The rare-unique roll happens only after the unique roll wins, so its chance
                    // applies on top of the unique chance.
                    return egg.mRareUniqueVoiceId;
                }

                return egg.mUniqueVoiceId;
            }
        }
        // 通常ボイスリストから探してくる
        List<s_voice_table.Record> serifList = StaticDataLoader.GetTimeZoneSerifByEgg(egg);

        int serifIndex = 0;

        // normalOnly skips both special rolls and comes straight to the normal list. An empty
        // normal list returns 0 as the voice id.
        if( serifList.Count <= 0 )
        {
            return 0;
        }

        // Next's upper bound is exclusive, so the index covers 0 to Count-1.
        serifIndex = rand.Next(0, serifList.Count);

        return serifList[serifIndex].voice_id;
    }

    //ランダムなぐでたましゃべるか判定
    public static bool IsCanSaySerifRandom()
    {
        // Same at-or-below test as the voice rolls: a rate of 30 gives 31 chances in 100, and any
        // rate of 99 or more always passes.
        return rand.Next(0, 100) <= StaticDataLoader.GetVoiceRateByType(Constants.eVoiceRateType.SERIF_RATE);
    }

    //ランダムな醤油ぽろり判定
    public static bool IsCanSoySaucePororiRandom()
    {
        return rand.Next(0, 100) <= StaticDataLoader.GetVoiceRateByType(Constants.eVoiceRateType.DROP_RATE);
    }
    
    //指定範囲内でのランダム
    public static int GetRand(int min, int max)
    {
        // max is exclusive, so GetRand(1, 6) returns 1 to 5. System.Random throws
        // ArgumentOutOfRangeException when min exceeds max.
        return rand.Next(min, max);
    }

    //パス結合
    // null, 空文字対応
    public static string PathCombine(string path1, string path2)
    {
        string path = "";

        // If one part is null the other is returned unchanged with no separator added; both null
        // gives null.
        if( path1 == null && path2 == null )
        {
            return null;
        }
        else if( path1 == null )
        {
            return path2;
        }
        else if( path2 == null )
        {
            return path1;
        }

        // Adds a slash only when path1 does not already end with one: "a/b" plus "c" gives
        // "a/b/c". For an empty path1, LastIndexOf returns -1, which equals Length - 1, so no
        // slash is added. A leading slash on path2 is kept, so "a/" plus "/c" gives "a//c".
        if (path1.LastIndexOf('/') != path1.Length - 1)
        {
            path1 = path1 + "/";
        }
        path = path1 + path2;

        return path;
    }

    //金額系の整形
    public static string IntToCommaString(int number)
    {
        // The #,0 format groups thousands with the current culture's separator: 1234567 becomes
        // 1,234,567, 0 stays 0, and -1500 becomes -1,500.
        return string.Format("{0:#,0}", number);
    }
    /// <summary>
    /// カンマ文字列をintに変換.
    /// </summary>
    /// <returns>The string to int.</returns>
    /// <param name="numStr">Number string.</param>
    public static int CommmaStringToInt(string numStr)
    {
        int ret = 0;

        // AllowThousands alone permits digits and group separators, not a sign or surrounding
        // spaces, so "1,234" gives 1234 while "-5" or " 5" fail. On any failure, including null,
        // TryParse leaves ret at 0.
        int.TryParse(numStr, NumberStyles.AllowThousands, null, out ret);
        return ret;
    }


    #region CommonUtillity

    //DateTimeの文字型変換（デフォルトカルチャー）
    public static string ExchangeDateTime2Str(DateTime dt)
    {
        // useUserOverride false pins ja-JP to its default formats. ExchangeStr2DateTime parses the
        // "G" text back with the same culture.
        System.Globalization.CultureInfo culture = new System.Globalization.CultureInfo("ja-JP", false);
        return dt.ToString("G", culture);
    }

    //文字列型DateTime変換
    public static System.DateTime ExchangeStr2DateTime(string str)
    {
        System.DateTime dt = System.DateTime.MinValue;
        // Null or empty input returns DateTime.MinValue without parsing.
        if ( (null == str) || (0 == str.Length) )
        {
            return dt;
        }

        System.Globalization.CultureInfo culture = new System.Globalization.CultureInfo("ja-JP", false);
        try
        {
            // A malformed string is logged and also yields MinValue, so callers cannot tell a
            // failed parse from empty input.
            dt = System.DateTime.Parse(str, culture);
        }
        catch (System.Exception e)
        {
            Debug.Log("GDUtillity/ExchangeStr2DateTime/Exception=[" + e.ToString() + "]");
        }


        return dt;
    }
    /// <summary>
    /// dataModifiedTime経過
    /// return  :   dataModifiedTimeから現在の時間との差
    /// </summary>
    /// <param name="dataModifiedTime">DataModified time.</param>
    public static int CheckTimeDifference(DateTime check_time)
    {
        // Uses the device clock, unlike the game-clock helpers above; a check_time in the future
        // gives a negative result.
        TimeSpan now_diff = DateTime.Now - check_time;

        // Total whole seconds elapsed; 90 seconds elapsed returns 90.
        return  (int)now_diff.TotalSeconds;
    }

    // ぷれぜんとbox系のコンテンツNm取得.
    public static string GetContentName(int id, UserPresent.eCONTENT_TYPE type, bool is_short_name = false)
    {
        switch( type )
        {
        // GP, GOLD_EGG and SILVER_EGG ignore the passed id and look up a fixed item id instead,
        // while ITEM uses the passed id. is_short_name has no effect on these four types.
        case UserPresent.eCONTENT_TYPE.GP:
        case UserPresent.eCONTENT_TYPE.GOLD_EGG:
        case UserPresent.eCONTENT_TYPE.SILVER_EGG:
        case UserPresent.eCONTENT_TYPE.ITEM:

            // DataItemの値を上書き.
            switch( type )
            {
            case UserPresent.eCONTENT_TYPE.GP:          id = DataItem.ITEM_ID_GP;               break;
            case UserPresent.eCONTENT_TYPE.GOLD_EGG:    id = DataItem.ITEM_ID_GOLD_EGG;         break;
            case UserPresent.eCONTENT_TYPE.SILVER_EGG:  id = DataItem.ITEM_ID_SILVER_EGG;       break;
            }

            DataItem.Data item = DataItem.GetItemDataById(id);
            if( null != item )
            {
                return item.mName;
            }
            break;

        case UserPresent.eCONTENT_TYPE.GUDETAMA:
            DataEgg.Data egg = DataEgg.GetEggDataById( id );
            if( null != egg )
            {
                if( is_short_name == true )
                {
                    return egg.mShortName;
                }

                return egg.mName;
            }
            break;

        case UserPresent.eCONTENT_TYPE.COOKWARE:
            return StaticDataLoader.GetCookwareNameById( id );

        case UserPresent.eCONTENT_TYPE.RECIPE:
            DataRecipe.Data recipe = DataRecipe.GetRecipeDataById( id );
            if( null != recipe )
            {
                if( is_short_name == true )
                {
                    return recipe.mShortName;
                }

                return recipe.mName;
            }
            break;
        }

        // Reached for a missing item, egg or recipe and for any type without a case, so such
        // content shows as an empty string. COOKWARE returns the loader's result without this
        // fallback.
        return string.Empty;
    }

#endregion
}
