/*
 * Popup whose isFinish reports whether layer 0's current animation has played through once; Init
 * swaps the inspector Animator for the one at TransformObject/Anim.
 */
using UnityEngine;

public class PopupResultEffect : PopupController
{
	// アニメーションを再生するアニメーター
	[SerializeField]private Animator mAnimator;
	// アニメーション名
	[SerializeField]private string animationName;

	public void Init()
	{
		mAnimator = transform.FindChild("TransformObject/Anim").gameObject.GetComponent<Animator>();
	}


    public override void FinishOpen()
    {
        base.FinishOpen();



    }
	public bool isFinish()
	{
		return mAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1f;
	}
}
