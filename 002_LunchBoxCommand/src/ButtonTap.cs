/*
 * Drives a button's Animator: a press plays ButtonPress and dragging off plays ButtonIdle. A click
 * disables the collider, which nothing here re-enables, and plays ButtonTap.
 */
using UnityEngine;

public class ButtonTap : GMonoBehaviour {

	private Animator mAnimator = null;
	private Animator animator {
		get {
			if(mAnimator == null) {
				mAnimator = GetComponent<Animator>();
			}
			return mAnimator;
		}
	}

	public void OnClick() {
		GetComponent<Collider>().enabled = false;

		animator.Play("ButtonTap");
	}

	void OnPress(bool isPress) {
		if(isPress) {
			animator.Play("ButtonPress");
		}
	}

	void OnDragOut() {
		animator.Play("ButtonIdle");
	}
}
