/*
 * Plays "KitchenScrollLeft" or "KitchenScrollRight" on this object's Animator, fetching the
 * component on every call.
 */
using UnityEngine;

public class ScrollKitchen : MonoBehaviour
{

    public void ScrollLeft()
    {
        Animator animator = GetComponent<Animator>();
        animator.Play("KitchenScrollLeft");
    }

    public void ScrollRight()
    {
        Animator animator = GetComponent<Animator>();
        animator.Play("KitchenScrollRight");
    }

}
