/*
 * Runs a shower of 40 to 80 tappable objects spawned as children, and reports through a static
 * instance whether a shower is in progress. Beginning fixes the GP rate and touch camera, then
 * starts a coroutine. The coroutine spawns the objects with staggered delays and waits until every
 * child is gone. It then saves, plays a closing sound and releases the input blocker.
 * HeavenGetStart, called from outside, switches the blocker on and marks the shower active, while
 * Update separately counts GetIntervalTime down to zero.
 */
using UnityEngine;
using System.Collections;

public class SoySauceHeaven : GMonoBehaviour
{
	// 演出の時間と個数
	public	const	float			CHALLENGE_ALIVE_SEC				= 10f;
	public	const	float			CHALLENGE_TIME_OUT_SEC			= 20f;
	private	const	int				HEAVEN_NUM_MIN					= 40;
	private	const	int				HEAVEN_NUM_MAX					= 80;
	private	const	float			HEAVEN_APPEAR_DELAY_TIME_MIN	= 0.01f;
	private	const	float			HEAVEN_APPEAR_DELAY_TIME_MAX	= 0.04f;

	// 降ってくるものの獲得GPログを記録する
	private	bool		mIsRecordCountPlayLog = false;

	// 前回記録地点からどのくらい何も獲得していないかを記録する
	private	float		mGetIntervalTime = 0f;

	// 降ってくるかどうかを記録する
	public bool		mIsHeaven = false;

	// シングルトン
	private	static SoySauceHeaven mInstance			= null;
	
	public float EventRate 
	{
		get
		{
			return mEventRate;
		}
	}

	public bool IsRecordCountPlayLog
	{
		get
		{
			return mIsRecordCountPlayLog;
		}
		set
		{
			mIsRecordCountPlayLog = value;
		}
	}
	public float GetIntervalTime
	{
		get
		{
			return mGetIntervalTime;
		}
		set
		{
			mGetIntervalTime = value;
		}
	}
	public bool IsHeaven
	{
		get
		{
			return mIsHeaven;
		}
	}

	/// <summary>
	/// Null until Start runs; each later Start replaces it.
	/// </summary>
	public static SoySauceHeaven Instance
	{
		get
		{
			return mInstance;
		}
	}

	private SceneHome mSceneHome;

	/// シーン.
	private SceneHome sceneHome
	{
		get
		{
			if( !mSceneHome )
			{
				// Looked up by tag on first use, so the scene root must carry a SceneHome.
				mSceneHome = GameObject.FindGameObjectWithTag("SceneRoot").GetComponent<SceneHome>();
			}
			return mSceneHome;
		}
	}

	/// <summary>
	/// インスタンスに設定.
	/// </summary>
	void Start()
	{
		// Until this runs, IsHeavenNow returns false.
		mInstance = this;
	}

	void Update()
	{
		// Counts down by frame time and stops at 0; for example, 0.1 left with 0.25 s elapsed
		// becomes 0.
		if( 0f < mGetIntervalTime )
		{
			mGetIntervalTime -= Time.deltaTime;
			if( mGetIntervalTime < 0f )
			{
				mGetIntervalTime = 0f;
			}
		}
	}

	bool mDisapeared = false;

	// チュートリアル中フラグ.
	private bool mIsTutorial = false;

	// イベント中のGP倍率.
	private float mEventRate = 1f;

	/// <summary>
	/// 演出を外から始めるメソッド
	/// </summary>
	public void Beginning( UnityEngine.GameObject go_prefab, int porori_per, bool isTutorial = false )
	{
		mIsTutorial = isTutorial;

		// イベント中のGP倍率.
		mEventRate = 1f;
		DataEvent.Data data = DataEvent.GetEnableData( DataEvent.eEVENT_CATEGORY.SOY_SAUCE_GP );
		if( data != null )
		{
			if( 0 < data.mUnionInt )
			{
				mEventRate = data.mUnionInt;
			}
		}
		
		// For example, an event value of 3 with porori_per 50 gives a rate of 1.5.
		mEventRate *= porori_per / 100.0f;

		CTouch.SetCamera( Common.ComponentFindChild<Camera>( sceneHome.gameObject , "Kitchen/Camera(00)Main" ) );
		mDisapeared = false;
		StartCoroutine( heavenChallenge( go_prefab ) );
		return;
	}

	/// <summary>
	/// 演出メインプロ.
	/// </summary>
	/// <returns>The challenge.</returns>
	/// <param name="go_prefab">天から降らすプレハブ.</param>
	private IEnumerator heavenChallenge( UnityEngine.GameObject go_prefab )
	{
		yield return new WaitForSeconds(0.25f);

		globalObject.soundManager.PlaySE( "egg_shake" , false );
		
		int make_count = Common.RandRange( HEAVEN_NUM_MIN, HEAVEN_NUM_MAX );
		
		yield return new WaitForSeconds(1.00f);
		
		float delay = 0f;

		globalObject.soundManager.PlaySE( SoundManager.eSEName.heaven_shine.ToString() , false );
		
		int ictr = 0;
		while( ictr < make_count )
		{
			GameObject go = GameObject.Instantiate( go_prefab ) as GameObject;
			Common.GoSetParent( go, gameObject );
			Common.GoSetActive( go, true );

			SoySauceHeavenAnim ssh_anim = go.GetComponent<SoySauceHeavenAnim>();
			if( !ssh_anim )
			{
				ssh_anim = go.AddComponent<SoySauceHeavenAnim>();
			}

			if( ssh_anim )
			{
				// The second argument counts down, so the first object gets make_count and the
				// last gets 1.
				ssh_anim.Init( this, ( make_count - ictr ), mIsTutorial );
				ssh_anim.Appearance( delay );
			}
			
			// Delays add up, so 40 objects with 39 steps of 0.01 to 0.04 s appear across 0.39 to
			// 1.56 s.
			delay += Common.RandRange( HEAVEN_APPEAR_DELAY_TIME_MIN, HEAVEN_APPEAR_DELAY_TIME_MAX );
			ictr++;
		}
		
		yield return new WaitForSeconds(1.50f);
		
		// 全部のGPもちがタッチされるのを待つ
		while( true )
		{
			yield return null;
			
			// The loop has no timeout, so it ends only after the spawned objects have removed
			// every child.
			if( transform.childCount == 0 )
			{
				break;
			}
		}
		
		// 全部触った後に保存する。
		globalObject.cacheSave.ReqSaveLocal();
		
		// Skipped when Disapeared was called during this run; Beginning clears the flag again.
		if(! mDisapeared )
		{
			globalObject.soundManager.PlaySE( SoundManager.eSEName.call_from_heaven.ToString() , false );
		}
		
		mIsHeaven = false;
		
		Common.GoKillChild( gameObject );

		// Releases the blocker that HeavenGetStart switched on, which also lets SerifSmoke accept
		// taps again.
		globalObject.blinderPanel.inputStealer.SetActive(false);

		yield break;
	}
	/// <summary>
	/// 記録開始時呼ぶ
	/// </summary>
	public void HeavenGetStart()
	{
		globalObject.blinderPanel.inputStealer.SetActive(true);
		mIsHeaven = true;
		mIsRecordCountPlayLog = true;
	}

	/// <summary>
	/// 消えるときに呼ぶ
	/// </summary>
	public void Disapeared()
	{
		mDisapeared = true;
	}

	/// <summary>
	/// 演出中チェック
	/// </summary>
	/// <returns></returns>
	public static bool IsHeavenNow()
	{
		// With no instance no shower can be running, so this reports false.
		if( mInstance == null ){
			return false;
		}
		return mInstance.IsHeaven;
	}
}
