/*
 * Plays the DoorOpen animation on this object's Animator when it is clicked.
 */
using UnityEngine;

public class ButtonDoor : MonoBehaviour {
	
	Animator mAnimator;
	
	Animator animator{
		get {
			if(mAnimator== null){
				mAnimator	=	GetComponent<Animator>();
			}
			return mAnimator;
		}
	}

	public void OnClick(){
		animator.Play("DoorOpen");
	}
}
