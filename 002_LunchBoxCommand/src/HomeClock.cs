/*
 * Runs a 12-hour analog clock by rotating the hour and minute pivots under Back, and keeps the
 * home BGM matched to the current time zone. Start finds the pivots and plays the BGM for the
 * user's reform item and time zone. Update acts only when the hour or minute differs from the last
 * drawn time. In that case it replays the BGM if the time zone changed, then redraws both hands.
 */
using System;
using UnityEngine;

/// <summary>
/// 12時間制
/// 時計処理だけ
/// </summary>
public class HomeClock : GMonoBehaviour
{
    private GameObject mGoPivotHour = null;
    private GameObject mGoPivotMin  = null;

    private DateTime mGoKeepTime = DateTime.MinValue;
    private GDUtillity.eTimeZone mCurrTimeZone;

    /// <summary>
    /// 指定時間をセットする
    /// </summary>
    private void setTime( DateTime time ) {
        // Each hour is 30 degrees and each minute 6. At 3:30 the hour angle is 90 and the minute
        // angle 180, and min/12 moves the hour hand 15 degrees further, to 105, halfway between 3
        // and 4.
        float hour = ( time.Hour % 12 ) * ( 360f / 12f );
        float min  = ( time.Minute % 60 ) * ( 360f / 60f );
        
        // 時間表示角度修正
        hour += (min / 12f);

        // 時計回りに修正
        hour = 360f - hour;
        // Subtracting from 360 makes the hands advance clockwise under a positive Z rotation, so
        // 3:30 ends at 255 for the hour hand and 180 for the minute hand.
        min = 360f - min;

        Common.GoSetLocalEulerAngles( mGoPivotHour, new Vector3( 0f, 0f, hour ) );
        Common.GoSetLocalEulerAngles( mGoPivotMin, new Vector3( 0f, 0f, min ) );
    }

    //========================
    //========================

    /// <summary>
    /// Start
    /// </summary>
    void Start () {
        mGoPivotHour = Common.GoFindChild( gameObject, "Back/PivotHour" );
        mGoPivotMin = Common.GoFindChild( gameObject, "Back/PivotMinute" );

        mCurrTimeZone = GDUtillity.GetTimeZone();
        DataItem.Data reform_data = DataItem.GetItemDataById( g2User.GetUserData().mReformItemId );
        // The reform item's first effect parameter picks the BGM set; without item data the
        // default reform id is used.
        int reformId = HomeStateInitialize.DEFAULT_REFORM_ID;

        if( reform_data != null ) {
            reformId = reform_data.mEffect.mEffParam1;
        }

        string bgm_name = StaticDataLoader.GetBgmNameByTimeZone( reformId , mCurrTimeZone );
        globalObject.soundManager.PlayBGM( bgm_name, 3.0f );
    }

    /// <summary>
    /// Update
    /// </summary>
    void Update() {
        DateTime now = GameCtrl.GetNowDateTime();

        if ( now.Hour != mGoKeepTime.Hour ||
             now.Minute != mGoKeepTime.Minute ) {
            GDUtillity.eTimeZone curTimeZone = GDUtillity.GetTimeZone();

            if ( mCurrTimeZone != curTimeZone ) {
                // BGMを変える
                mCurrTimeZone = curTimeZone;

                DataItem.Data reform_data = DataItem.GetItemDataById( g2User.GetUserData().mReformItemId );
                int reformId = HomeStateInitialize.DEFAULT_REFORM_ID;

                if ( reform_data != null ) {
                    reformId = reform_data.mEffect.mEffParam1;
                }

                string bgm_name = StaticDataLoader.GetBgmNameByTimeZone( reformId, mCurrTimeZone );
                globalObject.soundManager.PlayBGM( bgm_name, 3.0f );
            }

            setTime( now );

            mGoKeepTime = now;
        }
    }
}
