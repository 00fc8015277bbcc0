/*
 * Turns the state of mouse button 0 into gesture flags (touch start, touch end, tap, hold, swipe,
 * flick) and tracks the distance between two fingers for pinch, exposing all of it through static
 * properties. SetUp attaches one component to a given GameObject, and its Update runs
 * inputDecision every frame. inputDecision first clears the one-frame flags and then sets them
 * again from the current input, so a flag stays visible until the next run. The swipe flag and the
 * press counter carry over between press and release. The class also holds the camera used for
 * world and screen conversions, and offers helpers that shift screen positions into a centered
 * system for NGUI.
 */
using UnityEngine;

public class CTouch : MonoBehaviour
{
	//======================================================================================================
	// 変数宣言.
	//======================================================================================================
	private static GameObject mScriptGo = null;												// スクリプトが追加された参照(外部から受け取る)
	/// <summary>
	/// Only one instance is kept; Awake destroys any further copy of the component.
	/// </summary>
	private static CTouch mInstance = null;													// インスタンス

	//------------------------------------------------------------------------------------------------------
	// 別クラスから参照される変数
	//------------------------------------------------------------------------------------------------------

	private static Camera mCamera = null;													// カメラ
	private static bool	mIsTouchStart = false;												// タッチ開始時
	private static bool	mIsTouchEnd = false;												// タッチ終了時
	private static bool mIsTapped = false;													// タップされた
	/// <summary>
	/// 0 means no press is being tracked; it becomes 1 on the press frame and grows by one on each
	/// held frame.
	/// </summary>
	private static uint mTapPressCtr = 0;													// タッチされている場合のカウンタ（フレーム数）
	private static Vector2 mTapPressPos = new Vector2( 0.0f, 0.0f );						// タッチした始点
	private static bool mIsFlicked = false;													// スワイプ・フリック
	private static bool mIsHold = false;													// 長押し
	/// <summary>
	/// Unlike the one-frame flags, this stays true from the moment movement passes the threshold
	/// until release.
	/// </summary>
	private static bool mIsSwipe = false;													// スワイプ
	
	private static bool mIsPinch = false;													// ピンチ中
	private static float mPinchDistFirst = 0.0f;											// ピンチ開始時の指間の距離
	private static float mPinchDist = 0.0f;													// 前回時の指間の距離
	private static float mPinchDistNow = 0.0f;												// 現在の指間の距離
	/// <summary>
	/// Compared against the straight-line distance in screen pixels from the press position.
	/// </summary>
	private const float	TAP_DISTANCE_F	= 30.0f;	// タップと扱う距離(これ以上の移動でスワイプ扱い)
	/// <summary>
	/// Counted in frames, so the hold time changes with frame rate; at 60 frames per second, 8
	/// frames is about 0.13 s.
	/// </summary>
	private const uint HOLD_PRESS_CTR = 8;		// 長押しと扱う時間(フレーム数)
	
	//------------------------------------------------------------------------------------------------------
	// 変数のゲッター
	//------------------------------------------------------------------------------------------------------
	public static Camera romCamera { get{ return mCamera; } }								// カメラ
	/// <summary>
	/// Reads Input directly instead of the cached flags, so within one frame it can disagree with
	/// them.
	/// </summary>
	public static bool IsTouch { get{ return Input.GetMouseButton( 0 ); } }					// 実際のタップ状況  
	public static bool IsTouchStart { get{ return mIsTouchStart; } }						// タッチ開始時	
	public static bool IsTouchEnd { get{ return mIsTouchEnd; } }							// タッチ終了時.
	public static bool IsTap { get{ return mIsTapped; } }									// タップ
	public static bool IsFlick { get{ return mIsFlicked; } }								// フリック
	public static bool IsHold { get{ return mIsHold; } }									// 長押し
	public static bool IsSwipe { get{ return mIsSwipe; } }									// スワイプ
	public static bool IsPinch { get{ return mIsPinch; } }									// ピンチ

	//======================================================================================================
	// 関数宣言.
	//======================================================================================================

	//------------------------------------------------------------------------------------------------------
	// タッチ判別処理する
	//------------------------------------------------------------------------------------------------------
	private static void inputDecision()
	{
		//--------------------------------------------------------------------------------------------------
		// 変数初期化.
		//--------------------------------------------------------------------------------------------------
		mIsTouchStart = false;
		// Only the one-frame flags are cleared; the swipe flag, the counter and the pinch state
		// carry over to later frames.
		mIsTouchEnd = false;
		mIsTapped = false;
		mIsFlicked = false;
		mIsHold = false;
		
		//--------------------------------------------------------------------------------------------------
		// マウス情報で判定するので各プラットフォームで同じ処理を利用できる
		//--------------------------------------------------------------------------------------------------

		if ( Input.GetMouseButtonDown( 0 ) )
		{
			// 押されたオン
			mTapPressPos = new Vector2(Input.mousePosition.x, Input.mousePosition.y);	// 位置更新
			// Counting starts at 1 on the press frame, so on release the counter equals the number
			// of frames the button was seen down.
			mTapPressCtr = 1;
			mIsSwipe = false;
			mIsTouchStart = true;
		} else if( Input.GetMouseButtonUp( 0 ) )
		{
			// 離されたオン
			if ( mTapPressCtr != 0 && mTapPressCtr < HOLD_PRESS_CTR )
			{
				// A release after fewer than 8 frames is judged by movement: under 30 px it is a
				// tap unless a swipe was already seen, and 30 px or more is a flick. Pressing at
				// (100,100) and releasing at (118,124) gives exactly 30, so it is a flick. Longer
				// presses give neither.
				float absXx = Input.mousePosition.x - mTapPressPos.x;
				float absYy = Input.mousePosition.y - mTapPressPos.y;
				float  len = Mathf.Sqrt( absXx * absXx + absYy * absYy );
				if ( len < TAP_DISTANCE_F )
				{
					if ( !mIsSwipe )
					{
						mIsTapped = true;
					}
				} else
				{
					mIsFlicked = true; // スワイプ・フリックをしている
				}
			}
			// Resetting to 0 keeps a later release without a press from being judged as a tap or
			// flick.
			mTapPressCtr = 0;
			mIsSwipe = false;
			mIsTouchEnd = true;
		} else if( Input.GetMouseButton( 0 ) )
		{
			// Runs only on frames between press and release; the press frame itself took the first
			// branch.
			mTapPressCtr++;
			
			// 指が所定の距離以上に移動したかを調べる
			float absXx = Input.mousePosition.x - mTapPressPos.x;
			float absYy = Input.mousePosition.y - mTapPressPos.y;
			float len = Mathf.Sqrt( absXx * absXx + absYy * absYy );
			if ( len >= TAP_DISTANCE_F )
			{
				// Once set, it stays set until release, even if the finger moves back near the
				// start.
				mIsSwipe = true; // スワイプしている
			}
			
			// 長押しを調べる
			if ( !mIsSwipe && mTapPressCtr == HOLD_PRESS_CTR )
			{
				// The equality test fires the hold flag on one frame only, the 8th counted; a
				// swipe seen before then prevents it.
				mIsHold = true;
			}
		}

		//--------------------------------------------------------------------------------------------------
		// マルチタップのピンチ処理.
		//--------------------------------------------------------------------------------------------------
		// ピンチ中確定
		if ( mIsPinch )
		{
			// The pinch ends as soon as fewer than two touches remain.
			if ( Input.touchCount < 2 ) mIsPinch = false;
		} else
		{
			// 指が２本以上しかも初見反応
			if ( 1 < Input.touchCount )
			{
				Touch touch0 = Input.GetTouch( 0 );
				Touch touch1 = Input.GetTouch( 1 );
				// Both stored distances start equal, so a GetPinchScale call in the same frame
				// returns 1.
				mPinchDist = mPinchDistFirst = Vector2.Distance( touch0.position, touch1.position );
				mIsPinch = true;
			}
		}
		if ( mIsPinch )
		{
			Touch touch0 = Input.GetTouch( 0 );
			Touch touch1 = Input.GetTouch( 1 );
			// Refreshed every frame while pinching; the previous distance only advances when
			// GetPinchScale is called.
			mPinchDistNow = Vector2.Distance( touch0.position, touch1.position );
		}
	}

	//------------------------------------------------------------------------------------------------------
	// 初期化.
	//------------------------------------------------------------------------------------------------------
	private void Awake()
	{
		// Destroy(this) removes only this component, not its GameObject.
		if( mInstance == null ) mInstance = this;
		else Destroy( this );
	}
	
	//------------------------------------------------------------------------------------------------------
	// 毎フレーム処理.
	//------------------------------------------------------------------------------------------------------
	private void Update()
	{
		inputDecision();
	}
	
	//------------------------------------------------------------------------------------------------------
	// 存在が消えた.
	//------------------------------------------------------------------------------------------------------
	private void OnDestroy()
	{
		// Only the kept instance clears the shared state, so destroying a duplicate leaves it
		// intact.
		if( mInstance == this ) dispose();
	}


	/// <summary>
	/// 破棄.
	/// </summary>
	private static void dispose()
	{
		mIsTouchStart = false;
		mIsTouchEnd = false;
		mIsTapped = false;
		mIsFlicked = false;
		mIsHold = false;
		mIsSwipe = false;
		mIsPinch = false;

		//------------------------------------------------------------------------------------------------------
		// 本クラスのスクリプト削除
		//------------------------------------------------------------------------------------------------------
		if ( mInstance != null )
		{
			Destroy( mInstance );
			mInstance = null;
		}

		// Nothing more to remove if SetUp was never called.
		if( mScriptGo == null ) return;
		
		CTouch ctoch = mScriptGo.GetComponent<CTouch>();

		if( ctoch != null )	Destroy( ctoch );

		mScriptGo = null;
	}

	//------------------------------------------------------------------------------------------------------
	// タッチ判定スクリプトをGameObjectにアタッチする.
	//------------------------------------------------------------------------------------------------------
	public static void SetUp( GameObject script_go, Camera cmr = null )
	{
		// Removes the earlier component and clears the flags before a new component is attached.
		dispose();

		mScriptGo = script_go;				
		// On an active object Unity runs Awake inside AddComponent, which registers the new
		// component as the single instance.
		mScriptGo.AddComponent<CTouch>();	// スクリプト追加		
		
		// カメラ設定(指定がない場合はsceneの先頭カメラを使います)
		if ( cmr != null )
		{
			mCamera = cmr;
		} else if ( Camera.allCameras.Length > 0 )
		{
			// Camera.allCameras lists only enabled cameras; when there are none, mCamera keeps its
			// earlier value.
			mCamera = Camera.allCameras[ 0  ];
		}
	}
	
	public static void SetCamera( Camera cmr )
	{
		if ( cmr == null ) return;
		mCamera = cmr;
	}
	
	//------------------------------------------------------------------------------------------------------
	/// <summary>
	/// ワールド座標からスクリーン座標への変換(ゲームに依存したカメラに依存した位置取得)
	/// </summary>
	/// <param name="pos">シーンにあるゲームオブジェクトのワールド座標:x,y,z</param>
	/// <returns></returns>
	//------------------------------------------------------------------------------------------------------
	public static Vector3 WorldToScreenPoint( Vector3 pos )
	{
		// Without a camera, both conversions return (0,0,0) instead of failing.
		if ( mCamera == null ) return new Vector3( 0, 0, 0 );
		return mCamera.WorldToScreenPoint( pos );		
	}
	
	//------------------------------------------------------------------------------------------------------
	/// <summary>
	/// スクリーン座標からワールド座標への変換(ゲームに依存したカメラに依存した位置取得)
	/// </summary>
	/// <param name="pos">スクリーン座標</param>
	/// <returns></returns>
	//------------------------------------------------------------------------------------------------------
	public static Vector3 ScreenToWorldPoint( Vector3 pos )
	{
		if ( mCamera == null ) return new Vector3( 0, 0, 0 );
		return mCamera.ScreenToWorldPoint( pos );
	}
	
	//------------------------------------------------------------------------------------------------------
	/// <summary>
	/// スクリーン座標をNGUI座標に変換
	/// </summary>
	/// <param name="pos">左下を(0,0)としたx,y座標</param>
	/// <returns></returns>
	//------------------------------------------------------------------------------------------------------
	public static Vector3 ScreenToNGUIPoint( Vector3 pos )
	{
		// Screen.width / 2 is integer division, so on a width of 1081 the center is 540, not
		// 540.5.
		pos.x = pos.x - ( Screen.width / 2 );
		pos.y = pos.y - ( Screen.height / 2 );

		return pos;
	}
	
	//------------------------------------------------------------------------------------------------------
	/// <summary>
	/// NGUI座標をスクリーン座標に変換
	/// </summary>
	/// <param name="pos">画面中央を(0,0)としたx,y座標(z=0.0f)</param>
	/// <returns></returns>
	//------------------------------------------------------------------------------------------------------
	public static Vector3 NGUIToScreenPoint( Vector3 pos )
	{
		// Inverse of ScreenToNGUIPoint with the same integer halves, so a round trip gives back
		// the same x and y; z passes through unchanged.
		pos.x = pos.x + ( Screen.width / 2 );
		pos.y = pos.y + ( Screen.height / 2 );
			
		return pos;
	}
	
	//------------------------------------------------------------------------------------------------------
	/// <summary>
	/// スクリーン座標を取得する
	/// </summary>
	/// <remarks>
	/// スクリーン座標は、画面左下を0,0としている
	/// </remarks>
	/// <returns></returns>
	//------------------------------------------------------------------------------------------------------
	public static Vector3 GetTouchPos()
	{
		// Uses the same mouse position that inputDecision reads, whatever the flags say.
		return new Vector3( Input.mousePosition.x, Input.mousePosition.y, 0.0f );
	}
	
	//------------------------------------------------------------------------------------------------------
	/// <summary>
	/// NGUI座標を取得する
	/// </summary>
	/// <remarks>
	/// NGUI座標は、画面中央を0,0としている
	/// </remarks>
	/// <returns></returns>
	//------------------------------------------------------------------------------------------------------
	public static Vector3 GetTouchPosNGUI()
	{
		return ScreenToNGUIPoint( GetTouchPos() );
	}
	
	//------------------------------------------------------------------------------------------------------
	/// <summary>
	/// タッチ開始位置のスクリーン座標を取得する
	/// </summary>
	/// <remarks>
	/// スクリーン座標は、画面左下を0,0としている
	/// </remarks>
	/// <returns></returns>
	//------------------------------------------------------------------------------------------------------
	public static Vector3 GetFirstTouchPos()
	{
		// The position stored on the last press; it is kept after release until the next press.
		return new Vector3( mTapPressPos.x, mTapPressPos.y, 0.0f );
	}
	
	//------------------------------------------------------------------------------------------------------
	/// <summary>
	/// タッチ開始位置のNGUI座標を取得する
	/// </summary>
	/// <remarks>
	/// NGUI座標は、画面中央を0,0としている
	/// </remarks>
	/// <returns></returns>
	//------------------------------------------------------------------------------------------------------
	public static Vector3 GetFirstTouchPosNGUI()
	{
		return ScreenToNGUIPoint( GetFirstTouchPos() );
	}
	
	//------------------------------------------------------------------------------------------------------
	/// <summary>
	/// 直前のタップ位置取得(スクリーン座標軸)
	/// </summary>
	/// <remarks>
	/// スクリーン座標は、画面左下を0,0としている
	/// </remarks>
	/// <returns>成功したら真</returns>
	//------------------------------------------------------------------------------------------------------
	public static bool GetTapPos( ref Vector3 spos )
	{
		if ( mIsTapped )
		{
			// The position is read in the frame the tap was flagged, which is the release
			// position.
			Vector3 pos = GetTouchPos();
			spos.x = pos.x;
			spos.y = pos.y;
			return true;
		}
		return false;
	}
	
	//------------------------------------------------------------------------------------------------------
	/// <summary>
	/// 直前のタップ位置取得(NGUIの座標軸)
	/// </summary>
	/// <returns>成功したら真</returns>
	//------------------------------------------------------------------------------------------------------
	public static bool GetTapPosNGUI( ref Vector3 spos )
	{		
		bool isResult = GetTapPos( ref spos );
		// The shift also runs when false is returned, so spos is changed in both cases.
		spos = ScreenToNGUIPoint( spos );	
		
		return isResult;
	}
	
	//------------------------------------------------------------------------------------------------------
	/// <summary>
	/// ピンチの取得
	/// </summary>
	/// <returns>前回からの拡大率(拡大は1より大きく、縮小は1未満)。ピンチ中以外はゼロ</returns>
	//------------------------------------------------------------------------------------------------------
	public static float GetPinchScale()
	{
		// ピンチ中以外はゼロを返す
		if ( !mIsPinch )
		{
			return 0.0f;
		}
		
		// Ratio to the distance at the previous call: 100 px then 120 px gives 1.2. Each call
		// advances the stored distance, so a second call in the same frame returns 1.
		float Scale = mPinchDistNow/mPinchDist;			// 今回の指の距離によって拡大率を返す
		mPinchDist = mPinchDistNow;						// 指の距離をセット
		
		return Scale;
	}
	
	//------------------------------------------------------------------------------------------------------
	/// <summary>
	/// ピンチの取得(最初の開始値を元に得る挙動）
	/// </summary>
	/// <returns>開始時からの拡大率(拡大は1より大きく、縮小は1未満)。ピンチ中以外はゼロ</returns>
	//------------------------------------------------------------------------------------------------------
	public static float GetPinchScaleFirst()
	{
		// ピンチ中以外はゼロを返す
		if ( !mIsPinch )
		{
			// Zero, not 1, means no pinch. Otherwise the result below is the ratio to the distance
			// at pinch start and does not depend on how often it is called; starting at 200 px and
			// now at 150 px gives 0.75.
			return 0.0f;
		}
		
		// 今回の指の距離によって拡大率を返す:最初を元にする
		return mPinchDistNow / mPinchDistFirst;
	}
	
}
