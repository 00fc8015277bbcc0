/*
 * Plays one rising-egg animation after a per-egg delay once Play is called, and reports when that
 * animation has run to its end.
 */
using UnityEngine;

public class GachaActionRisingItem : GMonoBehaviour {
    private float mCurrentTime = 0.0f;
    private int mAnimId = 0;
    private float mDelayTime = -1.0f;
    private eState mEstate = eState.IDLE;
    private Animator mAnimator = null;
    
    private enum eState
    {
        IDLE,
        WAIT,
        PLAY,
        FINISH
    }

    // Use this for initialization
    public void Init(int animId , float delay) {
        mAnimId = animId; 
        mDelayTime = delay;
        mEstate = eState.IDLE;
        mAnimator = GetComponent<Animator>();
    }

    public void Play()
    {
        mEstate = eState.WAIT;
    }
	
	// Update is called once per frame
	void Update () {
        if (mEstate == eState.PLAY)
        {
            // normalizedTime reaching 1 means layer 0's current state has played through once.
            if (mAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1.0f)
            {
                mEstate = eState.FINISH;
            }
        }

        // This is checked after the PLAY check, so FINISH is reached no earlier than the frame
        // after the animation starts.
        if (mEstate == eState.WAIT)
        {
            // The delay is counted in scaled time; a delay of 0 starts the animation on the first
            // frame after Play.
            if (mDelayTime <= mCurrentTime)
            {
                mAnimator.Play("RisingItemAnim" + mAnimId.ToString("D02"));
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
        return mEstate == eState.FINISH;
    }
}
