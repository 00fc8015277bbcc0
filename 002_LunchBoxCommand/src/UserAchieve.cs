/*
 * Caches the player's achievement records in a static list and answers questions about it: whether
 * an achievement is clear, how far along it is, and whether unsent client-side counters already
 * reach an achievement's goal. Goals and content types come from DataAchieve master data. Progress
 * combines each record's stored count with CacheSave play-log counters, user data, eggs or items,
 * chosen by content type. SetUserAchieveData must run first; until then the list is null and
 * queries return false, 0 or null. CheckLastGetDataTime compares when the list was set with
 * StaticDataLoader's change time.
 */
using UnityEngine;
using System.Collections.Generic;

public class UserAchieve {
    /// <summary>
    /// クリアしているかどうか.
    /// </summary>
    public static bool IsAchieveClear( int achieve_id ) {
        // The list is null until SetUserAchieveData runs, so every achievement reads as not clear.
        if( mUserAchieve == null ) {
            return false;
        }

        // Find returns the first record with a matching id, so any later duplicate is ignored; no
        // record at all also means not clear.
        Data find_data =
            mUserAchieve.Find( ( Data data ) => {
                return data.mAchieveId == achieve_id;
            } );
        if( find_data == null ) {
            return false;
        }

        return find_data.mIsClear;
    }

    /// <summary>
    /// 現在の数値を取得.
    /// </summary>
    public static int GetAchieveCount( int achieve_id, int clear_count, GlobalObject globalObject ) {
        // Zero is returned when the list is unset or the id has no master entry.
        int count = 0;

        if( mUserAchieve == null ) {
            return count;
        }

        DataAchieve.Data achieve_data =
            DataAchieve.GetAchieveDataById( achieve_id );
        if( achieve_data == null ) {
            return count;
        }

        Data find_data =
            mUserAchieve.Find( ( Data data ) => {
                return data.mAchieveId == achieve_id;
            } );
        // The stored count is the base value; for types the switch leaves alone (number repdigits,
        // the two empty delivery and lunchbox cases, anything unlisted) it is returned as is,
        // apart from the cap below.
        if( find_data != null ) {
            count = find_data.mCount;
        }

        switch( achieve_data.mType ) {
            case ( int )DataAchieve.eCONTENTS_TYPE.NUMBER_TEM: {//数字のゾロ目.
                break;
            }
            case ( int )DataAchieve.eCONTENTS_TYPE.ITEM_COMP: {//ランチボックス（既存分を含めて）総数.
                // Lunchbox progress ignores the stored count and is recounted from the items now
                // held in both lunchbox categories.
                count = 0;
                List<UserItem.Data> data = UserItem.GetItemDatas( DataItem.eITEM_CATEGORY.ITEM_LUNCHBOX );
                count += data.Count;
                data = UserItem.GetItemDatas( DataItem.eITEM_CATEGORY.ITEM_LUNCHBOX_GUDETAMA );
                count += data.Count;
                break;
            }
            case ( int )DataAchieve.eCONTENTS_TYPE.EGG_GET: {//たまご獲得数.
                count = 0;

                // Sums how many times each egg has been discovered across all eggs.
                UserEgg.GetEggData().ForEach( ( UserEgg.Data data ) => {
                    count += data.mHideSeekDiscover;
                } );
                break;
            }
            case ( int )DataAchieve.eCONTENTS_TYPE.EGG_GET_FIX: {//指定した「たまご」獲得数.
                count = 0;

                UserEgg.GetEggData().ForEach( ( UserEgg.Data data ) => {
                    // Only discoveries of the egg whose id equals mCondition are counted.
                    if( data.mEggId != achieve_data.mCondition ) {
                        return;
                    }

                    count += data.mHideSeekDiscover;
                } );

                break;
            }
            case ( int )DataAchieve.eCONTENTS_TYPE.EGG_COMP: {//全てのたまごを獲得数.
                count = 0;
                UserEgg.GetEggData().ForEach( ( UserEgg.Data data ) => {
                    // Counts distinct eggs found at least once, e.g. discovery counts 3, 0 and 1
                    // give 2.
                    if( 0 < data.mHideSeekDiscover ) {
                        count++;
                    }
                } );
                break;
            }
            case ( int )DataAchieve.eCONTENTS_TYPE.GET_GUDETAMA_LUNCHBOX: {//ぐでたまランチボックスの入手.
                break;
            }
            case ( int )DataAchieve.eCONTENTS_TYPE.DELIVERY_NIPPON_HAM: {//日本ハムの商品のお届け.
                break;
            }
            case ( int )DataAchieve.eCONTENTS_TYPE.OWN_TOTAL_GP_BALANCE:
            case ( int )DataAchieve.eCONTENTS_TYPE.OWN_TOTAL_GP:
            case ( int )DataAchieve.eCONTENTS_TYPE.OWN_TOTAL_GP_NUMBER: {//総所持GP.
                // The GP types add this play's client-side GP on top of the stored count.
                count += globalObject.cacheSave.GetClientTotalGP();
                break;
            }
            case ( int )DataAchieve.eCONTENTS_TYPE.OWN_TAP_COUNT_TOTAL:
            case ( int )DataAchieve.eCONTENTS_TYPE.OWN_TAP_COUNT_TABLEEGG_NUMBER: {//タップ数（総計）.
                count += globalObject.cacheSave.GetTapCountPlayLog();
                break;
            }
            case ( int )DataAchieve.eCONTENTS_TYPE.OWN_TAP_COUNT_TABLEEGG_BALANCE:
            case ( int )DataAchieve.eCONTENTS_TYPE.OWN_TAP_COUNT_TABLEEGG_FIXOK_NUMBER: {//テーブルのたまごを指定してのタップ数.
                // When the table egg differs from the achievement's egg, the stored count is
                // returned without the current play's taps.
                if( g2User.GetUserData().mTableEggId != achieve_data.mCondition ) {
                    break;
                }

                count += globalObject.cacheSave.GetTapCountPlayLog();
                break;
            }
            case ( int )DataAchieve.eCONTENTS_TYPE.OWN_SOY_SAUCE_TOTAL:
            case ( int )DataAchieve.eCONTENTS_TYPE.OWN_SOY_SAUCE_TOTAL_NUMBER: {//お醤油(ゲーム中消費金額)総計.
                count += globalObject.cacheSave.GetSoySauceCountPlayLog();
                break;
            }
        }

        // Caps progress at the goal, e.g. stored 80 plus 50 client taps with clear_count 100
        // returns 100; there is no lower bound.
        if( clear_count < count ) {
            count = clear_count;
        }

        return count;
    }

    /// <summary>
    /// 情報変更時間チェック.
    /// </summary>
    public static bool CheckLastGetDataTime() {
        // Returns false only when master data changed after the list was set and that change time
        // has already passed. Example: set at 10:00, change at 11:00, now 12:00 gives false; at
        // 10:30 it gives true. With SetDataTime still MinValue, any past change time gives false.
        System.DateTime change_time = StaticDataLoader.GetChangeDateTime();
        System.DateTime now_time = GameCtrl.GetNowDateTime();

        if( ( UserAchieve.SetDataTime < change_time )
            && ( change_time <= now_time ) ) {
            return false;
        }

        return true;
    }

    /// <summary>
    /// ユーザ情報を設定.
    /// </summary>
    public static void SetUserAchieveData( List<Data> user_achieve ) {
        // A null input becomes an empty list, so queries then run against no records instead of
        // hitting the null guards.
        if( user_achieve == null ) {
            user_achieve = new List<Data>();
        }

        // The list is copied so later edits to the caller's list don't touch the cache, but the
        // Data objects inside are shared.
        mUserAchieve = new List<Data>( user_achieve );

        // This stamp is what CheckLastGetDataTime compares against.
        UserAchieve.SetDataTime = GameCtrl.GetNowDateTime();
    }

    /// <summary>
    /// 新規にクリアした実績を調べる.
    /// </summary>
    public static List<DataAchieve.Data> CheckNewClearAchieve() {
        // Returns null, not an empty list, while the list is unset.
        if( mUserAchieve == null ) {
            return null;
        }

        // Fetches every master achievement for UNKNOWN and keeps those whose stored record
        // IsAchieveClear reports as clear.
        List<DataAchieve.Data> data = DataAchieve.GetAchieveDatas( DataAchieve.eACHIEVE_TYPE.UNKNOWN );

        return data.FindAll( ( DataAchieve.Data data2 ) => {
            return IsAchieveClear( data2.mId );
        } );
    }

    /// <summary>
    /// クライアント集計で達成した実績が存在するかチェック.
    /// </summary>
    public static bool CheckClientClearAchieve( CacheSave cache_save ) {
        // Returns true at the first achievement, not yet clear, whose client-side total meets its
        // goal; false when none does.
        foreach( DataAchieve.Data achieve_data in DataAchieve.GetClientCheckAchieveDatas( false ) ) {
            // クリアしている.
            if( UserAchieve.IsAchieveClear( achieve_data.mId ) ) {
                continue;
            }

            // Daily achievements are skipped while the player's level is below the daily open
            // level.
            if( (achieve_data.mCategory == ( int )DataAchieve.eACHIEVE_CATEGORY.DAILY) && (GameCtrl.GetData().mDailyAchieveOpenLevel > g2User.GetUserData().mLevel) ) {
                continue;
            }

            // A missing record is replaced by a new Data, so count-based checks below start from a
            // stored count of 0.
            Data user_achieve_data = ( mUserAchieve == null ) ? null :
                mUserAchieve.Find( ( Data data ) => {
                    return data.mAchieveId == achieve_data.mId;
                } );
            if( user_achieve_data == null ) {
                user_achieve_data = new Data();
            }

            List<UserItem.Data> user_item_data;

            switch( achieve_data.mType ) {
                case ( int )DataAchieve.eCONTENTS_TYPE.NUMBER_TEM:
                // For these two types mConditionValue is the digit every place of the current
                // total GP must show.
                case ( int )DataAchieve.eCONTENTS_TYPE.OWN_TOTAL_GP: {//総所持金.
                    int now_money = cache_save.GetNowTotalGP();
                    if( CheckGpRepdigit( now_money.ToString(), achieve_data.mConditionValue ) ) {
                        return true;
                    }
                    break;
                }
                case ( int )DataAchieve.eCONTENTS_TYPE.OWN_SOY_SAUCE_TOTAL:
                case ( int )DataAchieve.eCONTENTS_TYPE.OWN_SOY_SAUCE_TOTAL_NUMBER: {//お醤油(ゲーム中消費金額)総計.
                    // Met when stored count plus play-log total reaches the goal, e.g. 70 stored
                    // plus 30 this play against 100 gives true.
                    if( achieve_data.mConditionValue <= ( user_achieve_data.mCount + cache_save.GetSoySauceCountPlayLog() ) ) {
                        return true;
                    }
                    break;
                }
                case ( int )DataAchieve.eCONTENTS_TYPE.OWN_TOTAL_GP_NUMBER: {
                    if( achieve_data.mConditionValue <= ( user_achieve_data.mCount + cache_save.GetClientTotalGP() ) ) {
                        return true;
                    }
                    break;
                }
                case ( int )DataAchieve.eCONTENTS_TYPE.OWN_TOTAL_GP_BALANCE: {
                    // The balance type adds the user's total GP rather than the achievement's
                    // stored count.
                    if( achieve_data.mConditionValue <= ( g2User.GetUserData().mTotalGp + cache_save.GetClientTotalGP() ) ) {
                        return true;
                    }
                    break;
                }
                case ( int )DataAchieve.eCONTENTS_TYPE.OWN_TAP_COUNT_TOTAL: {//タップ数（総計）.
                    if( achieve_data.mConditionValue <= ( g2User.GetUserData().mTapCnt + cache_save.GetTapCountPlayLog() ) ) {
                        return true;
                    }
                    break;
                }
                case ( int )DataAchieve.eCONTENTS_TYPE.OWN_TAP_COUNT_TABLEEGG_NUMBER: {//タップ数.
                    if( achieve_data.mConditionValue <= ( user_achieve_data.mCount + cache_save.GetTapCountPlayLog() ) ) {
                        return true;
                    }
                    break;
                }
                case ( int )DataAchieve.eCONTENTS_TYPE.OWN_TAP_COUNT_TABLEEGG_BALANCE: {//テーブルのたまごを指定してのタップ数.
                    // Only checked while the table egg is the one the achievement names; otherwise
                    // the loop moves to the next achievement.
                    if( achieve_data.mCondition != g2User.GetUserData().mTableEggId ) {
                        break;
                    }

                    UserEgg.Data egg_data = UserEgg.GetEggDataById( g2User.GetUserData().mTableEggId );
                    if( egg_data == null ) {
                        // A missing egg record ends the whole check with false, so achievements
                        // later in the list are not examined.
                        return false;
                    }

                    if( achieve_data.mConditionValue <= ( egg_data.mTapCount + cache_save.GetTapCountPlayLog() ) ) {
                        return true;
                    }
                    break;
                }
                case ( int )DataAchieve.eCONTENTS_TYPE.OWN_TAP_COUNT_TABLEEGG_FIXOK_NUMBER: {//テーブルのたまごを指定してのタップ数.
                    if( achieve_data.mCondition != g2User.GetUserData().mTableEggId ) {
                        break;
                    }

                    // The egg lookup here only gates the check; the sum uses the achievement's
                    // stored count, not the egg's tap count.
                    UserEgg.Data egg_data = UserEgg.GetEggDataById( g2User.GetUserData().mTableEggId );
                    if( egg_data == null ) {
                        return false;
                    }

                    if( achieve_data.mConditionValue <= ( user_achieve_data.mCount + cache_save.GetTapCountPlayLog() ) ) {
                        return true;
                    }
                    break;
                }
                case ( int )DataAchieve.eCONTENTS_TYPE.ITEM_COMP: {//アイテム数.
                    int item_count = 0;
                    // Counts items held in both lunchbox categories, matching the recount in
                    // GetAchieveCount.
                    user_item_data = UserItem.GetItemDatas( DataItem.eITEM_CATEGORY.ITEM_LUNCHBOX );
                    item_count += user_item_data.Count;
                    user_item_data = UserItem.GetItemDatas( DataItem.eITEM_CATEGORY.ITEM_LUNCHBOX_GUDETAMA );
                    item_count += user_item_data.Count;

                    if( achieve_data.mConditionValue <= item_count ) {
                        return true;
                    }
                    break;
                }
                case ( int )DataAchieve.eCONTENTS_TYPE.ITEM_DERICIOUS_COUNT: {//試食アイテム数.
                    int item_count = 0;
                    // Only the REFORM item category counts toward this goal.
                    user_item_data = UserItem.GetItemDatas( DataItem.eITEM_CATEGORY.REFORM );
                    item_count += user_item_data.Count;

                    if( achieve_data.mConditionValue <= item_count ) {
                        return true;
                    }
                    break;
                }
                case ( int )DataAchieve.eCONTENTS_TYPE.USE_BONUS_CODE: {//ボーナスコードの使用.
                    // These types are never reported as met from the client side.
                    break;
                }
                case ( int )DataAchieve.eCONTENTS_TYPE.DELIVERY_NIPPON_HAM: {//日本ハムの商品のお届け.
                    break;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// ゾロ目のチェック.
    /// </summary>
    /// <param name="repdigit">0～9</param>
    private static bool CheckGpRepdigit( string new_user_money, int repdigit ) {
        // Totals under six digits never qualify.
        if( new_user_money.Length < 6 ) {
            return false;
        }

        // Each character must equal this string, e.g. "777777" with 7 is true, "777770" false. A
        // repdigit of 10 or more, or a negative total with its '-', can never match.
        string str = repdigit.ToString();

        for( int i = 0; i < new_user_money.Length; i++ ) {
            if( str != new_user_money[i].ToString() ) {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// ランチボックスに係わる実績を調べる.
    /// </summary>
    public static void LunchBoxMakeAchievement( GlobalObject globalObject ) {
        // Each call reserves an announcement for every cleared achievement of the lunchbox-related
        // types below, using the records already in the cache.
        List<DataAchieve.Data> achievement_data = 
            DataAchieve.GetAchieveDatas( DataAchieve.eACHIEVE_TYPE.UNKNOWN );

        foreach( DataAchieve.Data achieve_data in achievement_data ) {
            // Achievements of any other content type are ignored.
            if( ( achieve_data.mType != ( int )DataAchieve.eCONTENTS_TYPE.NO_USE_GP_MONEY_SAME_LUNCHBOX )
                && ( achieve_data.mType != ( int )DataAchieve.eCONTENTS_TYPE.USE_GP_MONEY_SAME_LUNCHBOX )
                && ( achieve_data.mType != ( int )DataAchieve.eCONTENTS_TYPE.GET_GUDETAMA_LUNCHBOX )
                && (achieve_data.mType != ( int )DataAchieve.eCONTENTS_TYPE.GET_GUDETAMA24_LUNCHBOX)
                && (achieve_data.mType != (int)DataAchieve.eCONTENTS_TYPE.GET_GUDETAMA48_LUNCHBOX)
                && (achieve_data.mType != (int)DataAchieve.eCONTENTS_TYPE.GET_GUDETAMA_LUNCHBOX_NUMBER)
                && (achieve_data.mType != (int)DataAchieve.eCONTENTS_TYPE.GET_GUDETAMA24_LUNCHBOX_NUMBER)
                && (achieve_data.mType != (int)DataAchieve.eCONTENTS_TYPE.GET_GUDETAMA48_LUNCHBOX_NUMBER)
                && (achieve_data.mType != (int)DataAchieve.eCONTENTS_TYPE.DELIVERY_NIPPON_HAM) ) {
                continue;
            }

            // Relies on the cached list, so it must already hold the updated clear flags.
            if( !UserAchieve.IsAchieveClear( achieve_data.mId ) ) {
                continue;
            }

            // 実績達成アナウンス.
            if( achieve_data.mCategory == ( int )DataAchieve.eACHIEVE_CATEGORY.DAILY ) {
                // Daily achievements use their own announcement type; all others share
                // ACHIEVEMENT_CLEAR.
                globalObject.userAnnounce.ReserveAnnounce( CacheSave.eAnnounceType.DAILY_ACHIEVEMENT_CLEAR, achieve_data.mId, 1 );
            } else {
                globalObject.userAnnounce.ReserveAnnounce( CacheSave.eAnnounceType.ACHIEVEMENT_CLEAR, achieve_data.mId, 1 );
            }
        }
    }

    /// <summary>
    /// データ.
    /// </summary>
    public class Data {
        public int mAchieveId;  // 実績ID.
        /// <summary>
        /// Stored progress that GetAchieveCount and CheckClientClearAchieve add client counters to.
        /// </summary>
        public int mCount;      // 数値.
        /// <summary>
        /// Read by IsAchieveClear; a record that is absent counts the same as false.
        /// </summary>
        public bool mIsClear;   // 実績達成しているかどうか.

        /// <summary>
        /// クローン.
        /// </summary>
        public Data Clone() {
            // All fields are value types, so this member-wise copy is fully independent of the
            // original.
            return (Data)this.MemberwiseClone();
        }
    }

    // 設定した時間.
    private static System.DateTime SetDataTime = System.DateTime.MinValue;

    // ユーザの実績リスト.
    private static List<Data> mUserAchieve = null;
}
