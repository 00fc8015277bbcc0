/*
 * Tints a UISprite with a sky color based on the time of day. mSkyColors keyframes (hours 0–24)
 * are sorted by hour. The current seconds since midnight select the next keyframe and the one
 * before it, wrapping around the day, and the sprite color is interpolated between them. Update
 * advances the clock by frame time, wraps it at one day, and selects a new pair once the rate
 * passes 1.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class SkyColorChanger : MonoBehaviour {

	[Serializable]
	public class SkyColor{
	 	 [Header("時間(float)")]
		 [SerializeField][Range(0f,24f)]
		 public float hour;

		 [SerializeField]
		 [Header("カラー")]
		 public Color color;

		public static int CompareByTime(SkyColor a, SkyColor b){
			if( a.hour < b.hour ){
				return -1;
			}else if( a.hour > b.hour ){
				return 1;
			}else {
				return 0;
			}
		}
	}

	float mCurrTime;
    float mTargetTime;
    float mNowTime;

	SkyColor mCurrColor;
	SkyColor mTargetColor;

	//スカイカラーのリスト
	[SerializeField]
	List<SkyColor> mSkyColors;
	//画面用のスプライト
	UISprite mSprite;
	
	static float TimeToDay = 24 * 60 * 60;


	public SkyColor GetNextSchedule(List<SkyColor> skyColors,float currTime ){

		// If no keyframe is later than now, the first keyframe is used, i.e. the next day's first
		// color.
		SkyColor result  = skyColors[0];
		foreach( SkyColor color in skyColors){
			if( GetSecond(color.hour)> currTime){
				result = color;
				break;
			}
		}
		
		return result;
	}

	public SkyColor GetPrevSchedule(List<SkyColor> skyColors, SkyColor currColor){
		int index = skyColors.IndexOf(currColor);
		index -= 1;
		// The keyframe before the first one wraps to the last, so the night span from the last to
		// the first keyframe is covered.
		if( index < 0 ){
			index = skyColors.Count - 1;
		}
		
		return skyColors[index];
	}


	UISprite sprite{
		get {
			if( mSprite == null )
			{				
				mSprite = GetComponent<UISprite>();
			}
            return mSprite;
		}
	}
	void GetNowTime(){
		// Seconds since local midnight from the device clock; after Awake the time only advances
		// by frame time.
		mNowTime = System.DateTime.Now.Hour * 3600 + System.DateTime.Now.Minute * 60 + System.DateTime.Now.Second;// 暫定
	}
	

	void Awake () {
		
		GetNowTime();
		mSkyColors.Sort(SkyColor.CompareByTime);
		SetColorObject();
		
		float rate = GetRateByTargetTime(mNowTime,mCurrTime,mTargetTime);
		sprite.color = Color.Lerp(mCurrColor.color,mTargetColor.color,rate);
	}

	float GetSecond (float hour){
		return hour * 3600;
	}

	float GetDayRateBySecond(float daySecond){
		return daySecond/TimeToDay;
	}
	
	// Update is called once per frame
	void Update () {
		// 1日ぐるっと回ったら始めから。
		float rate =  GetRateByTargetTime(mNowTime,mCurrTime,mTargetTime);
		// A rate above 1 means the target keyframe has passed, so the pair is selected again from
		// the current time.
		if( rate > 1 ){
			SetColorObject();
			rate = GetRateByTargetTime(mNowTime,GetSecond(mCurrColor.hour),GetSecond(mTargetColor.hour));
		}
		sprite.color = Color.Lerp(mCurrColor.color,mTargetColor.color,rate);


		mNowTime += Time.deltaTime;
		if( mNowTime > TimeToDay ){
			mNowTime -= TimeToDay;
		}
	}

	void SetColorObject(){
				mTargetColor = GetNextSchedule(mSkyColors,mNowTime);
			mCurrColor = GetPrevSchedule(mSkyColors,mTargetColor);
			mTargetTime = GetSecond(mTargetColor.hour);
			mCurrTime = GetSecond(mCurrColor.hour);
	}

	/// <summary>
	/// Spans across midnight are unwrapped, e.g. start 20h (72000 s), target 6h becomes 108000, now
	/// 2h becomes 93600, giving (93600-72000)/36000 = 0.6.
	/// </summary>
	float GetRateByTargetTime(float now,float start,float target){
	
		if( start > target ){
			target += TimeToDay;
		}

		if( now < start ){
			now += TimeToDay;
		}
	

		float result = (now-start)/(target-start);

		return result;
	}
}
