/*
 * Deactivates its object once the animator's current state on layer 0 has played through
 * (normalized time of 1 or more).
 */
using UnityEngine;

public class TapEffect : MonoBehaviour {
	private Animator mAnimator = null;
	private Animator anim {
		get {
			if (mAnimator == null) {
				mAnimator = gameObject.GetComponent<Animator> ();
			}
			return mAnimator;
		}
	}
	
	// Update is called once per frame
	void Update () {
		if (anim.GetCurrentAnimatorStateInfo (0).normalizedTime >= 1.0f) {
			gameObject.SetActive (false);
		}
	}
}
