/*
 * Plays the kitchen scroll states on this object's animator and reports whether the current layer
 * 0 state is still running.
 */
using UnityEngine;

public class ScreenAnimation : MonoBehaviour
{
    [SerializeField]
    HomeStateManagement homeStateManagement;
    [SerializeField]
    GameObject objectCookingUI;

    Animator mScreenAnimator;

    Animator GetAnimator()
    {
        if (mScreenAnimator == null)
        {
            mScreenAnimator = gameObject.GetComponent<Animator>();
        }
        return mScreenAnimator;
    }

    public bool isAnimation()
    {
        // normalizedTime counts whole loops, so 0.5 is halfway through and any value above 1.0
        // means the state has passed its end.
        return GetAnimator().GetCurrentAnimatorStateInfo(0).normalizedTime <= 1.0f;
    }

    public void ScrollLeft()
    {

        GetAnimator().Play("KitchenScrollLeft");
    }
    public void ScrollRight()
    {
        GetAnimator().Play("KitchenScrollRight");
    }



}
