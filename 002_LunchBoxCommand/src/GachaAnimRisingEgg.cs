/*
 * Drives one extra egg of the draw animation: after Play it waits out its delay, plays its
 * numbered clip, and reports finished once that clip's normalized time reaches 1.
 */
using UnityEngine;

public class GachaAnimRisingEgg : MonoBehaviour {

	enum eState
	{
		IDLE,
		WAIT,
		PLAY,
		FINISH,
	};

	float mCurrentTime;
	float mDelayTime = -1;
	int mAnimId;

	eState mEstate;

	Animator mAnimator;

	public void Init(int animId, float delay)
	{
		mAnimId		= animId;
		mDelayTime	= delay;

		mEstate = eState.IDLE;

		mAnimator = GetComponent<Animator>();
	}

	public void Play()
	{
		mEstate = eState.WAIT;
	}

	void Update()
	{
	
		// The PLAY check comes before WAIT, so a clip started this frame is not measured until the
		// next one.
		if(mEstate == eState.PLAY)
		{
			if(mAnimator.GetCurrentAnimatorStateInfo(0x0).normalizedTime >= 1.0)
			{
				mEstate = eState.FINISH;
			}
		}

		if(mEstate == eState.WAIT)
		{
			if(mDelayTime <= mCurrentTime)
			{
				mAnimator.Play("RiseStarItem" + mAnimId.ToString("D2"));
				mEstate = eState.PLAY;
			}
			else
			{
				mCurrentTime += Time.deltaTime;
			}
		}
	}

	public bool IsPlayFinish()
	{
		return (mEstate == eState.FINISH);
	}
}
