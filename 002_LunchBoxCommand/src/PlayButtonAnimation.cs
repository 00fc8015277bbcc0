/*
 * Plays ButtonPlay on click and ButtonPlayIdle when SetPlayFinish is called, using an Animator
 * looked up once and cached.
 */
using UnityEngine;

public class PlayButtonAnimation : MonoBehaviour {
	private Animator mButtonAnimator = null;
	private Animator buttonAnimator
	{
		get{
			if(mButtonAnimator == null){
				mButtonAnimator = gameObject.GetComponent<Animator>();
			}
			return mButtonAnimator;
		}
	}
	
	void OnClick()
	{
		buttonAnimator.Play ("ButtonPlay");
	}

	public void SetPlayFinish()
	{
		buttonAnimator.Play ("ButtonPlayIdle");
	}
}
