/*
 * Repeats a callback while a button is held. OnPress fires it at once with counter 0. Update then
 * counts frames and fires again after counter_first frames, then every counter_second frames,
 * raising the counter by one each time. Entry attaches the component or reuses an existing one,
 * then sets the callback and the frame counts.
 */
using UnityEngine;

//ボタンがいつまでも押されていたときに引数のDelegateを
//Updateの回数でカウントして呼ぶ
//初めは無条件で呼ぶ、あとは間隔を短くしていく
public class RepeatManager : MonoBehaviour 
{
	/// <summary>
	/// These defaults are counted in Update calls, not seconds. With 12 and 3, a hold fires at the
	/// press, then after 12 updates, then at 15 and 18 updates, and so on.
	/// </summary>
	const int PRESS_COUNTER_MAX_FIRST  = 12;
	const int PRESS_COUNTER_MAX_SECOND = 3;

	//押されている間はtrue
	bool mIsPress;
	//何のクラスを実行するか
	public delegate void OnRepeated( int counter );
	OnRepeated mOnRepeated;
	
	bool mIsPressSecond;
	
	//押されてい続けた時間
	int mPressCounter;
	//実行回数
	int mRepeatCounter;
	
	int mPressCounterMaxFirst  = PRESS_COUNTER_MAX_FIRST;
	int mPressCounterMaxSecond = PRESS_COUNTER_MAX_SECOND;

	void init( int counter_first
	         , int counter_second
	         , OnRepeated on_repeated
	         )
	{
		// Clearing mIsPress here means that calling Entry during a hold stops the repeat until the
		// next press.
		mIsPress = false;
		mPressCounterMaxFirst  = counter_first;
		mPressCounterMaxSecond = counter_second;
		mOnRepeated = on_repeated;
	}

	void OnPress( bool isDown )
	{
		mIsPress = isDown;
		
		if( mIsPress )
		{
			//一番最初の実行
			mIsPressSecond = false;
			// Reset on every press, so each hold starts with the long first delay and a counter of
			// 0.
			mPressCounter = 0;
			mRepeatCounter = 0;
			if( null != mOnRepeated )
			{
				mOnRepeated(mRepeatCounter);
			}
		}
	}
	
	void Update()
	{
		if( !mIsPress )
		{
			return;	
		}

		//2回目以降の場合
		++mPressCounter;
		
		bool isCall = false;
		
		//一定回数押し続けたら、一気に連打する
		if( !mIsPressSecond )
		{
                   // The check uses >=, so a first delay of 0 or 1 fires on the very first Update.
                   if( mPressCounter >= mPressCounterMaxFirst )
                   {
                       mIsPressSecond = true;
                       mPressCounter = 0;
                       isCall = true;
                   }
		}
		else
		{
			//一気に連打
			if( mPressCounter >= mPressCounterMaxSecond )
			{
				mPressCounter = 0;
				isCall = true;
			}	
		}
		
		if( isCall )
		{
			// The value passed is the number of repeats fired during this hold, starting at 1
			// here.
			++mRepeatCounter;
			if( null != mOnRepeated )
			{
				mOnRepeated(mRepeatCounter);
			}
		}
	}
	
	//長押しする場合に登録
	public static void Entry( GameObject go_parent
	                        , OnRepeated on_repeated
	                        , int counter_first  = PRESS_COUNTER_MAX_FIRST
	                        , int counter_second = PRESS_COUNTER_MAX_SECOND
	                        )
	{
		if( !go_parent )
		{
			return;	
		}
		
		// Reuses an existing component, so repeated Entry calls replace the callback instead of
		// adding more components.
		RepeatManager rm = go_parent.GetComponent<RepeatManager>();
		if( !rm )
		{
			rm = go_parent.AddComponent<RepeatManager>();
			if( !rm )
			{
				return;
			}
		}
		
		rm.init( counter_first, counter_second, on_repeated );
	}
}
