/*
 * Drives a tappable bubble that releases flying smoke objects worth GP. Until the bubble is
 * tapped, Update keeps its number label in step with a cached count. The tap spawns that many
 * SmokeSoySauce children. Each child lowers the count as it sets off and removes itself through
 * DestroySoySauce when done. Once the count reaches zero and the list is empty, the destroy clip
 * is waited out and the owning GameEggTable is told to remove the bubble. Init must run before
 * Update, since it stores the table and creates the list, and Finish credits GP for any smoke
 * still alive.
 */
using UnityEngine;
using System.Collections.Generic;

public class SerifSmoke : GMonoBehaviour
{
	// 現在のステート
	public enum eState
	{
		IDLE                                = 0,
		WAITING                             = 1,
	}

	// イベント中のGP倍率.
	private int mEventGpRate = 1;

	UIButton mTapButton;

	/// <summary>
	/// Each lazy accessor below looks its object up on first use and caches it; a null result is
	/// not cached, so the lookup repeats on the next access.
	/// </summary>
	private UIButton tapButton
	{
		get
		{
			if( mTapButton == null )
			{
				mTapButton = gameObject.GetComponentInChildren<UIButton>();
			}
			return mTapButton;
		}
	}

	Transform mSoySauceEmitter = null;
	private Transform soySauceEmitter
	{
		get
		{
			if( mSoySauceEmitter == null )
			{
				mSoySauceEmitter = transform.FindChild( "Anim/TransformObject/Main/SoySauceEmitter" );
			}
			return mSoySauceEmitter;
		}
	}

	UILabel mLabelNum = null;
	private UILabel labelNum
	{
		get
		{
			if( mLabelNum == null )
			{
				mLabelNum = transform.FindChild("Anim/TransformObject/Main/LabelNum").GetComponent<UILabel>();
			}
			return mLabelNum;
		}
	}

	Transform mScaleObject = null;

	private Transform scaleObject
	{
		get
		{
			if( mScaleObject == null )
			{
				mScaleObject = transform.FindChild( "Anim/TransformObject/Main/Smoke/SoySauce" );
			}
			return mScaleObject;
		}
	}

	GameObject mSoySaucePrefab = null;
	private GameObject soySaucePrefab
	{
		get
		{
			if( mSoySaucePrefab == null )
			{
				// The loaded asset itself is deactivated, so instances come out inactive until
				// SmokeSoySauce.Init switches them on; Finish clears this cache, so the next use
				// loads it again.
				mSoySaucePrefab = Resources.Load("Scenes/Home/SmokeSoySauce") as GameObject;
				mSoySaucePrefab.SetActive( false );
			}
			return mSoySaucePrefab;
		}
	}
	
	Transform mSelfTransform = null;
	private Transform selfTransform
	{
		get
		{
			if( mSelfTransform == null )
			{
				mSelfTransform = transform;
			}
			return mSelfTransform;
		}
	}

	Transform mSoySauceTarget = null;
	private Transform soySauceTarget
	{
		get
		{
			if( mSoySauceTarget == null )
			{
				// If the header child is missing this stays null, the search repeats on each
				// access, and that null is handed to the smoke as its target.
				GameObject go = Common.GoFindChild( HeaderAccessor.header.gameObject , "Header/HeaderUI/GP/SoySauceTargetPos" );
				if( go )
				{
					mSoySauceTarget = go.transform;
				}
			}
			return mSoySauceTarget;
		}
	}

	Animator mAnim;
	private Animator anim
	{
		get
		{
			if( mAnim == null )
			{
				mAnim = gameObject.GetComponent<Animator>();
			}
			return mAnim;
		}
	}

	// 現在のステート.
	public eState m_eState = eState.IDLE;
	public eState GetState()
	{
		return m_eState;
	}


	// ゲームエッグテーブル
	private GameEggTable mGameEggTable;

	// 獲得GP.
	private int mGetGP;

	// 出したもくもくのリスト
	private List<GameObject> mSoySauceList;

	// 触ったかどうか.
	private bool mIsTrigger = false;

	/**
	 * 吹き出しをふきだす
	 */
	public void Init( GameEggTable gameEggTable )
	{
		// -1 matches no count, so the SetScale(0) below always sets the number and label, and so
		// does the first real count Update passes in later.
		mCurreStage = -1;
		mGameEggTable = gameEggTable;

		// クリック
		tapButton.onClick.Add( new EventDelegate( OnClickSerifSmoke ) );
		// 発生数を初期化
		SetScale( 0 );

		mSoySauceList = new List<GameObject>();
	}

	/**
	 * クリック
	 */
	public void OnClickSerifSmoke()
	{
		// 触ったのでポリポリ防止。
		if( mIsTrigger || globalObject.blinderPanel.inputStealer.activeSelf )
		{
			// Ignores repeat taps, and taps while the input-blocking panel is active, such as
			// after SoySauceHeaven.HeavenGetStart switches it on.
			return;
		}
		mIsTrigger = true;

		// イベント中のGP倍率.
		mEventGpRate = 1;
		DataEvent.Data data = DataEvent.GetEnableData( DataEvent.eEVENT_CATEGORY.SMOKE_SOY_SAUCE_GP );
		if( data != null )
		{
			// Only a positive event value replaces the default of 1, so 0 or a negative value
			// leaves the rate at 1.
			if( 0 < data.mUnionInt )
			{
				mEventGpRate = data.mUnionInt;
			}
		}

		// 吹き出しからもくもくを出す。
		int smokecnt = globalObject.cacheSave.GetCountSmokeTimeAdvent();
		MakeSoySauce( smokecnt );
		// From here Update stops refreshing the count and instead waits for the smokes to drain
		// it.
		bIsDestroy = true;

		// 最後に出した吹き出しの時間を保存
		globalObject.cacheSave.SetUserSmokeLastTime( GameCtrl.GetNowDateTime() );
		globalObject.cacheSave.ReqSaveLocal();
	}

	/**
	 * もくもくの作成
	 */
	public void MakeSoySauce( int num )
	{
		for( int i = 0; i < num; ++i )
		{
			CreateSoySauce( i );
		}
	}

	/**
	 * 指定したもくもくを作成
	 */ 
	private void CreateSoySauce( int index )
	{
		GameObject go = GameObject.Instantiate( soySaucePrefab ) as GameObject;
		Transform tansform = go.transform;
		tansform.parent = selfTransform;
		tansform.position = soySauceEmitter.position;
		tansform.localScale = Vector3.one;
		tansform.localRotation = Quaternion.identity;
		SmokeSoySauce soy = tansform.GetComponent<SmokeSoySauce>();
		// Each smoke waits 0.3 s per index and then flies for 0.3 s, so three smokes leave at 0,
		// 0.3 and 0.6 s and the last arrives at 0.9 s.
		soy.Init( this , 0.3f * index, 0.3f, soySauceEmitter, soySauceTarget , g2User.GetUserData().mGpData.mSoySauceGP );
		mSoySauceList.Add( soy.gameObject );
	}

	int mCurreStage = -1;

	int mNum;

	void Update()
	{
		// 吹き出し破棄
		if( bIsDestroy )
		{
			// Each smoke lowers mNum as it sets off, so this is reached once all have left, or at
			// once when the tap spawned none.
			if( mNum <= 0 )
			{
				anim.Play( "SerifSmokeDestroy" );
				if( mSoySauceList.Count <= 0 )
				{
					AnimatorStateInfo state = anim.GetCurrentAnimatorStateInfo( 0 );
					// A normalizedTime of 1 or more means the destroy clip has played through
					// once.
					if( 1 <= state.normalizedTime )
					{
						mGameEggTable.DestroySerifSmoke();
					}
				}
			}
		}
		// 吹き出し発生確認
		else
		{
			// SetScale ignores an unchanged count, so the label is rewritten only when the cached
			// count changes.
			SetScale( globalObject.cacheSave.GetCountSmokeTimeAdvent() );
		}
	}

	/// <summary>
	/// 終了. 残っているもくもくのGP加算を行う
	/// </summary>
	public void Finish()
	{
		// プレハブ削除.
		mSoySaucePrefab = null;

		// 残っているもくもくのGPを加算
		if( bIsDestroy && mSoySauceList.Count > 0 )
		{
			// A smoke that has arrived has already zeroed its addGP, so only smokes still waiting
			// or flying add GP here; for example addGP 10 at rate 2 adds 20.
			foreach( GameObject go in mSoySauceList )
			{
				globalObject.cacheSave.AddGpPlayLogSmoke( go.GetComponent<SmokeSoySauce>().addGP * mEventGpRate );
			}
			globalObject.cacheSave.ReqSaveLocal();
		}
	}

	/// <summary>
	/// Scaleの設定.
	/// </summary>
	/// <param name="stage">Stage.</param>
	public void SetScale( int stage )
	{
		if( mCurreStage != stage )
		{
			mCurreStage = stage;
			SetNum( stage );
		}
	}

	/// <summary>
	/// 数字ラベルの設定.
	/// </summary>
	public void SetLabelNum(  )
	{
		labelNum.text = mNum.ToString();
	}

	/// <summary>
	/// 引数に発生数を指定して発生数ラベルをセットする.
	/// </summary>
	/// <param name="num">Number.</param>
	public void SetNum( int num )
	{
		// Each smoke also calls this with the current value minus one when it sets off, which is
		// what drives the countdown in Update.
		mNum = num;
		SetLabelNum();
	}
	
	/// <summary>
	/// 発生数を取得する.
	/// </summary>
	/// <returns>The number.</returns>
	public int GetNum()
	{
		return mNum;
	}

	
	/// <summary>
	/// もくもくを破棄
	/// </summary>
	public void DestroySoySauce(GameObject soySauce)
	{
		// Removing the object from the list is what lets Update detect that every smoke is gone.
		mSoySauceList.Remove( soySauce );
		Object.Destroy( soySauce );
	}

	// 破棄フラグ
	bool bIsDestroy = false;
}
