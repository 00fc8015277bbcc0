/*
 * Moves one smoke from an emitter to a target after a delay, credits its GP on arrival and hands
 * itself back to its SerifSmoke for removal. Update steps through waiting, moving and a final wait
 * for the destroy clip. It uses its own clock, which is advanced after each step.
 */
using UnityEngine;

public class SmokeSoySauce : GMonoBehaviour {

	Transform mStart = null;

	Transform mTarget = null;

	float mDelayTime = 0f;

	float mCurrentTime = 0f;

	float mTargetTime = 0.5f;

	Transform mSelfTransform = null;

	int mAddGP = 0;

	// イベント中のGP倍率.
	private int mEventGpRate = 1;

	public int addGP		{ get{ return mAddGP; } }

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

	SerifSmoke mParentSmoke;

	public void Init( SerifSmoke parentSmoke , float delay ,float second , Transform start , Transform target , int addGP )
	{
		mParentSmoke = parentSmoke;

		gameObject.SetActive( false );
		
		mStart = start;

		mTarget = target;

		mSelfTransform = transform;

		mCurrentTime = 0f;

		mTargetTime = second;

		mDelayTime = delay;

		mAddGP = addGP;

		gameObject.SetActive( true );

		// イベント中のGP倍率.
		mEventGpRate = 1;
		DataEvent.Data data = DataEvent.GetEnableData( DataEvent.eEVENT_CATEGORY.SMOKE_SOY_SAUCE_GP );
		if( data != null )
		{
			if( 0 < data.mUnionInt )
			{
				mEventGpRate = data.mUnionInt;
			}
		}

	}

	private enum eState
	{
		WAIT = 0,
		START,
		DESTROY,
	}

	private eState currState = eState.WAIT;

	void Update()
	{
		switch( currState )
		{
		case eState.WAIT:
			{
				// The clock starts at 0 and only grows after the switch, so a delay of 0 starts on
				// the first frame.
				if( mCurrentTime >= mDelayTime )
				{
					currState = eState.START;
					anim.Play( "SmokeSoySauceStart" );

					// 出したら吹き出しの残りの数を減らす.
					mParentSmoke.SetNum( mParentSmoke.GetNum() - 1 );
				}
				
			}
			break;
		case eState.START:
			{
				// 移動の経過割合
				float time = mCurrentTime - mDelayTime;

				// With delay 0.6 and duration 0.3, a clock of 0.75 gives per 0.5, halfway along.
				float per = time / mTargetTime;

				if( per >= 1f )
				{
					per = 1f;
					anim.Play( "SmokeSoySauceDestroy" );
					globalObject.cacheSave.AddGpPlayLogSmoke( mAddGP * mEventGpRate );
					globalObject.cacheSave.ReqSaveLocal();
					// Zeroed so that SerifSmoke.Finish adds nothing more for this smoke.
					mAddGP = 0;
					currState = eState.DESTROY;
					globalObject.soundManager.PlaySE( SoundManager.eSEName.popup_open_item.ToString(), false );
				}
				
				// Vector2.Lerp drops z, so the smoke's world z becomes 0 while it moves.
				mSelfTransform.position = Vector2.Lerp( mStart.position , mTarget.position , per );
			}
			break;
		case eState.DESTROY:
			{
				AnimatorStateInfo state = anim.GetCurrentAnimatorStateInfo(0);
				
				// Once the destroy clip has run through, the parent takes it off its list and
				// destroys it.
				if( 1 <= state.normalizedTime )
				{
					mParentSmoke.DestroySoySauce( gameObject );
				}
			}
			break;
		}

		mCurrentTime += Time.deltaTime;
	}

	void OnDestroy()
	{
		
	}
}
