/*
 * Plays the slide animation used when the cooking screen changes cookware, and holds two callbacks
 * for it. A move starts only from the Cooking_MoveIdle state. Change and End run the callbacks of
 * the latest accepted move. IsIdle reports whether the Animator is in Cooking_MoveIdle.
 */
using UnityEngine;

public class Cooking_MoveBlinder : MonoBehaviour {
  private Animator mAnimator = null;
  public Animator animator {
    get {
      if( mAnimator == null ) { 
        mAnimator = GetComponent<Animator>();
      }
      return mAnimator;
    }
  }
  private EventDelegate mChangeDelegate = null;
  private EventDelegate mEndDelegate = null;

  //----------------------------------------
  //左に移動
  public void MoveLeft( EventDelegate changeDeletgate, EventDelegate endDelegate ) {
    // A move requested mid-slide is dropped and keeps the callbacks of the slide already running.
    if( animator.GetCurrentAnimatorStateInfo(0).IsName("Cooking_MoveIdle") == false ) { return; }
    mChangeDelegate = changeDeletgate;
    mEndDelegate = endDelegate;
    animator.Play("Cooking_MoveLeft");
  }
  //----------------------------------------
  //右に移動
  public void MoveRight( EventDelegate changeDeletgate, EventDelegate endDelegate ) {
    if( animator.GetCurrentAnimatorStateInfo(0).IsName("Cooking_MoveIdle") == false ) { return; }
    mChangeDelegate = changeDeletgate;
    mEndDelegate = endDelegate;
    animator.Play("Cooking_MoveRight");
  }
  //----------------------------------------
  //変更
  public void Change() {
    mChangeDelegate.Execute ();
  }
  //----------------------------------------
  //終了
  public void End() {
    mEndDelegate.Execute ();
  }
  //----------------------------------------
  //IDLEかの判定
  public bool IsIdle() {
   return animator.GetCurrentAnimatorStateInfo(0).IsName("Cooking_MoveIdle");
  }
}
