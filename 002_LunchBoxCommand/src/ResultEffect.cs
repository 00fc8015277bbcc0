/*
 * Reports whether the Animator's current layer-0 state has played to its end, and caches the
 * Animator on first use.
 */
using UnityEngine;

public class ResultEffect : MonoBehaviour {

	private Animator mAnimator;

	private Animator animator
	{
		get {
			if (mAnimator == null) {
				mAnimator = GetComponent<Animator>();
			}
			return mAnimator;
		}
	}

	public bool isFinish()
	{
		return animator.GetCurrentAnimatorStateInfo (0).normalizedTime >= 1.0f;
	}
}
