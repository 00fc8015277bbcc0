/*
 * Turns a swipe on the cooking screen into a press of one of the four child arrows. Update tracks
 * the first finger to touch down and, when that finger lifts, compares start and end in panel
 * units. Short moves are ignored, and the larger axis picks the arrow.
 */
using UnityEngine;

public class CookingScrollPanel : GMonoBehaviour {
  private const int INVALID_ID = -1;

  private int  mDragFingerId = INVALID_ID;

  private float xLastTap = 0;
  private float yLastTap = 0;

  [SerializeField]
  private float pageMoveLimit = 50;

  void Update () {
    if( globalObject.blinderPanel.inputStealer.activeSelf) {
      // A tracked swipe is dropped while input is stolen.
      mDragFingerId = INVALID_ID;
      return;
    }

    for (int i = 0; i < InputWrapper.touchCount; ++i) {
      if (InputWrapper.GetTouchPhase (i) == TouchPhase.Began) {
        if( mDragFingerId != INVALID_ID ) {
          //スワイプ中は読み飛ばし
          continue;
        }
        mDragFingerId = InputWrapper.GetFingerId(i);
        xLastTap = ScreenToScrollPanel( InputWrapper.GetTouchPosition( i ) ).x;
        yLastTap = ScreenToScrollPanel( InputWrapper.GetTouchPosition( i ) ).y;
      }
    }

    if( mDragFingerId != INVALID_ID
      && InputWrapper.IsFinger(mDragFingerId)
       && InputWrapper.GetFingerPhase(mDragFingerId) == TouchPhase.Ended ) {
      var xTap = ScreenToScrollPanel( InputWrapper.GetFingerPosition( mDragFingerId ) ).x;
      var yTap = ScreenToScrollPanel( InputWrapper.GetFingerPosition( mDragFingerId ) ).y;
      var diff_x = xTap - xLastTap;
      var diff_y = yTap - yLastTap;
      mDragFingerId = INVALID_ID;

      // When both axes stay under pageMoveLimit, the touch counts as a tap and does nothing.
      if( pageMoveLimit > Mathf.Abs( diff_x ) && pageMoveLimit > Mathf.Abs( diff_y ) ) {
        return;
      }
      // Example: start x 10 and end x 80 give diff 70, which exceeds the limit of 50, so Arrow_L
      // is pressed.
      if( Mathf.Abs( diff_x ) > Mathf.Abs( diff_y ) ) {  //横判定
        if( diff_x > 0 ) {
          transform.FindChild( "Arrow_L" ).GetComponent<CookingArrow>().OnClick_Arrow();
        } else {
          transform.FindChild( "Arrow_R" ).GetComponent<CookingArrow>().OnClick_Arrow();
        }
      } else {  //縦判定
        if( diff_y > 0 ) {
          transform.FindChild( "Arrow_B" ).GetComponent<CookingArrow>().OnClick_Arrow();
        } else {
          transform.FindChild( "Arrow_T" ).GetComponent<CookingArrow>().OnClick_Arrow();
        }
      }
    }
  }
  private Vector3 ScreenToScrollPanel(Vector3 pos) {
    var ret = Camera.main.ScreenToWorldPoint( pos );

    //スケーリングによる調整
    ret.x /= transform.lossyScale.x;
    ret.y /= transform.lossyScale.y;
    ret.z /= transform.lossyScale.z;

    return ret;
  }
}
