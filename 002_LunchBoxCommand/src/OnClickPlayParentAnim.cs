/*
 * Plays a set animation state on the parent's Animator when this object gets an OnClick message.
 */
using UnityEngine;

public class OnClickPlayParentAnim : MonoBehaviour {

	// 再生したいアニメーション
	[SerializeField]
	private string AnimationName = string.Empty;

	private Animator mParentAnimator;
	private Animator parentAnimator
	{
		get
		{
			if(this.mParentAnimator == null)
			{
				// Needs a parent transform. A missing Animator leaves the field null, so the
				// lookup repeats on each click.
				this.mParentAnimator = this.transform.parent.GetComponent<Animator>();
			}
			return this.mParentAnimator;
		}
	}

	void OnClick()
	{
		if(this.parentAnimator == null ){
			return;
		}
		if(string.IsNullOrEmpty(this.AnimationName)){
			return;
		}
		this.parentAnimator.Play(this.AnimationName);	

	}
}
