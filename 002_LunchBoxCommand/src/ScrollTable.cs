/*
 * Plays "TableScrollLeft" or "TableScrollRight" on this object's Animator, fetching the component
 * on every call.
 */
using UnityEngine;

public class ScrollTable : MonoBehaviour
{

    public void ScrollLeft()
    {
        Animator animator = GetComponent<Animator>();
        animator.Play("TableScrollLeft");
    }

    public void ScrollRight()
    {
        Animator animator = GetComponent<Animator>();
        animator.Play("TableScrollRight");
    }

}
