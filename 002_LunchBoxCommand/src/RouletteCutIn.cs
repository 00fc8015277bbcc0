/*
 * Plays the "RouletteCutIn" state on the animator of the child "Anim". IsPlaying reports whether
 * layer 0 is currently in that state.
 */
using UnityEngine;

public class RouletteCutIn : MonoBehaviour
{

    Animator mAnimator;

    Animator animator
    {
        get
        {
            if (mAnimator == null)
            {
                mAnimator = transform.FindChild("Anim").GetComponent<Animator>();
            }

            return mAnimator;
        }
    }

    public void PlayCutIn()
    {
        animator.Play("RouletteCutIn");
    }

    public bool IsPlaying()
    {
        return animator.GetCurrentAnimatorStateInfo(0).IsName("RouletteCutIn");
    }
}
