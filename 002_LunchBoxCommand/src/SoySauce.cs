/*
 * Runs one tappable GP item through appear, idle and collect animations, and credits GP once the
 * collect animation ends. Update advances the state, passing one frame after each Play before it
 * reads the clip's progress. PororiPer must be set before Appear, because Appear folds it into the
 * rate.
 */
using UnityEngine;

public class SoySauce : GMonoBehaviour {

	// 獲得率（パーセント）.
	private int mPororiPer = 100;

	public int PororiPer
	{
		set
		{
			mPororiPer = value;
		}
	}

	// イベント中のGP倍率.
	private float mEventRate = 1f;

	// ステート.
	public enum eState
	{
		INVALID = 0,		// 取得済み. or 非表示状態。
		APPEAR,				// 次のフレームでアニメ再生開始
		APPEARING,			// 出現アニメ再生中
		IDLE,				// 表示アニメ終了してじっとしてる。タップしたら取得アニメが再生される。
		GET,				// 次のフレームでアニメ始める。
		GETTING,			// 取得アニメ再生中
	};

	private eState state = eState.INVALID;

	Animator mAnim;
	private Animator anim
	{
		get
		{
			if( mAnim == null )
			{
				mAnim = transform.FindChild("Anim").gameObject.GetComponent<Animator>();
			}
			return mAnim;
		}
	}

	// ポリッとごはんのスプライト
	GameObject mGoSprite = null;
	private GameObject goSprite
	{
		get
		{
			if( mGoSprite == null )
			{
				mGoSprite = Common.GoFindChild( gameObject , "Anim/TransformObject/Sprite" );
			}
			return mGoSprite;
		}
	}

	/**
	 * 出現させる.
	 */
	public void Appear()
	{
		anim.Play( "Porori_In" );
		state = eState.APPEAR;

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

		// For example, an event value of 2 with PororiPer 50 gives 2 × 0.5 = 1.
		mEventRate *= mPororiPer / 100.0f;
	}

	/**
	 * タップ時処理。
	 * スプライトに持たせるのでpublic
	 */
	public void OnClickSoySauce()
	{
		anim.Play( "Porori_Get" );
		state = eState.GET;
	}

	/**
	 * アタッチした最初に呼ばれる
	 */
	public void Awake()
	{
		// Taps arrive at the sprite child, so a forwarding component is put there when this item
		// is created.
		SoySauceCollider collider = goSprite.AddComponent<SoySauceCollider>();
		collider.parentSoySauce = this;
	}

	/**
	 * アップデート
	 */
	void Update()
	{
		switch( state )
		{
		case eState.APPEAR:
			// One frame passes so that normalizedTime is read from the clip just started rather
			// than the one playing before.
			state = eState.APPEARING;
			break;
		case eState.APPEARING:
			{
				AnimatorStateInfo animatorState = anim.GetCurrentAnimatorStateInfo(0);
				if( 1.0f <= animatorState.normalizedTime )
				{
					state = eState.IDLE;
				}
			}
			break;
		case eState.GET:
			state = eState.GETTING;
			break;
		case eState.GETTING:
			{
				AnimatorStateInfo animatorState = anim.GetCurrentAnimatorStateInfo(0);
				if( 1.0f <= animatorState.normalizedTime )
				{
					state = eState.INVALID;
					gameObject.SetActive( false );
					
					// 採取時にＳＥ再生.
					globalObject.soundManager.PlaySE( "popup_open_item" , false );
					
					// 獲得GP加算.
					globalObject.cacheSave.AddGpPlayLogSoySauce( (int)( g2User.GetUserData().mGpData.mSoySauceGP * mEventRate ) ,true );
					globalObject.cacheSave.ReqSaveLocal();
				}
			}
			break;
		}
	}
}

/**
 * コライダー
 */
public class SoySauceCollider : MonoBehaviour
{
	/// <summary>
	/// Set by SoySauce.Awake to the item that added this component.
	/// </summary>
	[SerializeField]
	public SoySauce parentSoySauce;

	/**
	 * タップ時に呼ばれる
	 */
	private void OnClick()
	{
		parentSoySauce.OnClickSoySauce();
	}
}
