/*
 * Plays Animator states from input callbacks: pressing plays ButtonPress, a click plays ButtonTap,
 * dragging out returns to ButtonIdle, and release alone plays nothing.
 */
using UnityEngine;

//タップしか認識しないアニメーションだけのボタン
public class ButtonTapOnlyAnm : GMonoBehaviour 
{
	Animator mAnimator;
	Animator animator
	{
		get
		{
			if( mAnimator == null )
			{
				mAnimator = GetComponent<Animator>();
			}
			return mAnimator;
		}
	}
	
	public void OnClick()
	{
		animator.Play( "ButtonTap" );
	}

	void OnPress( bool isPress )
	{
		if( isPress ) animator.Play( "ButtonPress" );
	}

	void OnDragOut()
	{
		animator.Play( "ButtonIdle" );
	}

}
