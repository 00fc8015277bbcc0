/*
 * Animates one soy sauce item. It is tossed from a random height, bounces to rest, then waits to
 * be tapped while its SoySauceHeaven reports heaven mode. States run IDLE, APPEARANCE, then
 * ATTAINABLE. From there a tap leads to GET and EXIT, flying the item to the header's GP target
 * and logging GP, while a timeout leads to DISAPPEARANCE. In both end states Update waits for the
 * animator to activate FlagObjectDestroy before destroying the object. Init must run before
 * ATTAINABLE, which reads the SoySauceHeaven.
 */
using UnityEngine;
using System;
using System.Collections;
//===============================================================
//===============================================================
public class SoySauceHeavenAnim : GMonoBehaviour {
    private enum eState {
        IDLE        = 0,
        APPEARANCE,
        ATTAINABLE,
        GET,
        DISAPPEARANCE,
        EXIT,
    }

    /// <summary>
    /// Once the horizontal offset exceeds 230 either side, x velocity is multiplied by
    /// FRICTION_RATE every frame.
    /// </summary>
    private const int APPEARANCE_AREA_X_MAX = 230;
    /// <summary>
    /// The ground line is an offset from the start position, and diff.y is clamped to it on each
    /// bounce.
    /// </summary>
    private const float GROUND_POS_Y = -100f;
    /// <summary>
    /// A bounce reverses and shrinks vertical velocity, so -20 becomes 6.
    /// </summary>
    private const float BOUND_RATE = -0.3f;
    /// <summary>
    /// In appearanceAnimStart gravity is subtracted from acceleration.y every frame, so the
    /// downward pull keeps growing.
    /// </summary>
    private const float GRAVITY = 0.7f;
    private const float FRICTION_RATE = 0.3f;
    private const float POWER_MIN = 30f;
    private const float POWER_MAX = 100f;
    private const float ACCELERATION = 1.5f;

    /// <summary>
    /// The launch direction is 180 degrees plus a random -5 to 5; 180 sends the initial velocity
    /// straight up in local space.
    /// </summary>
    private const float ANGLE_DEFAULT = 180f;
    private const float ANGLE_MIN     = -5f;
    private const float ANGLE_MAX     = 5f;

    private const float SHAKE_RANGE_MIN = -5f;
    private const float SHAKE_RANGE_MAX = 5f;

    private const float DIFFERENTIAL = 0.4f;
    private const float POSITION_RANGE_Y_MIN = -50.0f;
    private const float POSITION_RANGE_Y_MAX = +50.0f;

    // progress
    private eState              mState;

    private SoySauceHeaven      mSoySauceHeaven;

    /// <summary>
    /// Seconds left in ATTAINABLE before the item disappears. The value is loaded after landing and
    /// doesn't decrease in the tutorial.
    /// </summary>
    private float               mRestAliveSec;

    private GameObject  mGoBody;
    private GameObject  mGoSprite;
    private Animator    mSoySauceAnimator;
    private GameObject  mDestroyFlagObject;

    private bool        mIsTutorial;

    private GameObject goBody {
        get{
            if( mGoBody == null ) {
                mGoBody = Common.GoFindChild( gameObject, "ScriptCtrlObject" );
            }
            return mGoBody;
        }
    }

    private GameObject goSprite {
        get{
            if( mGoSprite == null ) {
                mGoSprite = Common.GoFindChild( gameObject, "ScriptCtrlObject/Anim/TransformObject/Sprite" );
            }
            return mGoSprite;
        }
    }

    private Animator soySauceAnimator {
        get{
            if( mSoySauceAnimator == null ) {
                mSoySauceAnimator = Common.ComponentFindChild<Animator>( this.gameObject, "ScriptCtrlObject/Anim" );
            }
            return mSoySauceAnimator;
        }
    }

    private GameObject destroyFlagObject {
        get{
            if( mDestroyFlagObject == null ) {
                mDestroyFlagObject = Common.GoFindChild( gameObject, "ScriptCtrlObject/Anim/FlagObjectDestroy" );
            }
            return mDestroyFlagObject;
        }
    }

    private int getTraceInfo( Vector3 start_pos, Vector3 end_pos, float angle, float speed, out float move_x, out float move_y ) {
        float diff_x = end_pos.x - start_pos.x;
        float diff_y = end_pos.y - start_pos.y;

        float angle_rad = Common.Angle2Radian( angle );

        float time = -( 2f * diff_x * Mathf.Sin( angle_rad ) ) / ( Mathf.Cos( angle_rad ) * speed * GRAVITY * DIFFERENTIAL ) + 2f * -diff_y / ( speed * GRAVITY * DIFFERENTIAL );
        time = Mathf.Sqrt( Mathf.Abs( time ) );

        move_x = diff_x / time;
        move_y = ( move_x / Mathf.Cos( angle_rad ) ) * Mathf.Sin( angle_rad );

        return Mathf.CeilToInt( time );
    }

    private Vector3 stepTrace( Vector3 pos, float speed, float move_x, float move_y, out float new_move_x, out float new_move_y ) {
        pos.x += move_x;
        // -1は便宜上。。
        pos.y += -move_y;

        move_y += speed * GRAVITY * DIFFERENTIAL;

        new_move_x = move_x;
        new_move_y = move_y;

        return pos;
    }

    //==================================
    //==================================

    /// <summary>
    /// タッチ取得処理
    /// </summary>
    private bool checkCollider( Vector2 pos ) {
        BoxCollider col = goSprite.GetComponent<BoxCollider>();

        if( col == null ) {
            return false;
        }

        // The rectangle is built in the parent's local space to match the converted touch point.
        // The collider centre is scaled by localScale, but its size is not.
        if( new Rect(
            transform.localPosition.x + col.center.x * transform.localScale.x - col.size.x / 2,
            transform.localPosition.y + col.center.y * transform.localScale.y - col.size.y / 2,
            col.size.x,
            col.size.y ).Contains( pos ) ) {
            return true;
        }

        return false;
    }

    //==================================
    //==================================

    private void get() {
        // 獲得処理開始
        if( mState != eState.ATTAINABLE )  return;
        // Setting GET here stops a second tap or the timeout from triggering again, since both
        // require ATTAINABLE.
        mState = eState.GET;

        soySauceAnimator.Play( "Porori_SoySauceHeaven_Get" );

        this.StartCoroutine( this.getAnimStart() );
    }

    private IEnumerator getAnimStart() {
        // 獲得演出
        bool bExit = false;

        GameObject targetObject = Common.GoFindChild( HeaderAccessor.header.gameObject, "Header/HeaderUI/GP/SoySauceTargetPos" );
        Vector2 getEndPosition = Common.GoGetWorldPos( targetObject );
        Vector2 getStartposition = Common.GoGetWorldPos( this.gameObject );
        // The flight lasts 0.5 seconds: after 0.25 seconds progressRate is 0.5 and the item sits
        // halfway to the header target.
        float getTargetTime = 0.5f;
        float getCurrentTime = 0.0f;
        
        while( !bExit ){
            yield return null;

            getCurrentTime += Time.deltaTime;

            float progressRate = 0.0f;
            if( getCurrentTime >= getTargetTime ) {
                progressRate = 1.0f;
                bExit = true;
            }else{
                progressRate = getCurrentTime / getTargetTime;
            }

            var pos = Vector2.Lerp( getStartposition, getEndPosition, progressRate );
            Common.GoSetWorldPos( this.gameObject, pos );
        }
        
        // The GP logged is the user's soy sauce GP times EventRate, truncated, so 3 × 1.5 logs 4.
        // The record flag is passed and then cleared, so later items pass false until it is set
        // again.
        globalObject.cacheSave.AddGpPlayLogSoySauce( (int)(g2User.GetUserData().mGpData.mSoySauceGP * mSoySauceHeaven.EventRate), mSoySauceHeaven.IsRecordCountPlayLog );
        mSoySauceHeaven.IsRecordCountPlayLog = false;

        globalObject.soundManager.PlaySE( "popup_open_item", false );

        soySauceAnimator.Play( "Porori_SoySauceHeaven_Destroy" );
        mState = eState.EXIT;
    }

    private void disappearance() {
        // 消滅演出
        if( mState != eState.ATTAINABLE )  return;

        mState = eState.DISAPPEARANCE;
        soySauceAnimator.Play( "Porori_SoySauceHeaven_Disappear" );
    }

    /// <summary>
    /// draw process -> update
    /// </summary>
    private void Update() {
        if( mState == eState.DISAPPEARANCE || mState == eState.EXIT ) {
            // 消してくれた
            if( destroyFlagObject.activeSelf ) {
                if( mState == eState.DISAPPEARANCE ) {
                    // Only a timeout reports Disapeared to SoySauceHeaven; a collected item does
                    // not.
                    mSoySauceHeaven.Disapeared();
                }

                Common.GoKill( this.gameObject );
            }

            return;
        }

        if( mState == eState.ATTAINABLE ) {
            // 消滅演出処理
            if( mIsTutorial == false ) {
                mRestAliveSec -= Time.deltaTime;
            }
            if( mRestAliveSec <= 0f ) {
                disappearance();

            } else if( mSoySauceHeaven.IsHeaven ) {
                // 肉操作
                if( mSoySauceHeaven.GetIntervalTime > 0f ) {
                    // GetIntervalTime > 0 の間はクリック不能
                    return;
                }

                if( CTouch.IsTouch ) {
                    // The screen touch is converted to world space, then into the parent's local
                    // space for checkCollider.
                    Vector3 pos = transform.parent.InverseTransformPoint( CTouch.ScreenToWorldPoint( CTouch.GetTouchPos() ) );

                    if( checkCollider( pos ) ){
                        // A positive interval makes this check skip touches for any item using the
                        // same SoySauceHeaven while the interval stays above zero.
                        mSoySauceHeaven.GetIntervalTime = 0.005f;
                        get();
                    }
                }
            }
        }
    }

    public void Init( SoySauceHeaven soy_sauce_heaven, int depthOffset, bool isTutorial = false ) {
        mIsTutorial = isTutorial;

        mSoySauceHeaven = soy_sauce_heaven;

        // The offset is added to the sprite's current depth, so a second Init call adds it again.
        goSprite.GetComponent<UISprite>().depth += depthOffset;
    }

    public bool Appearance( float delay = 0f ) {
        // Only an IDLE item can launch, so each instance appears once, and its body stays hidden
        // until the delay passes.
        if( mState != eState.IDLE ) {
            return false;
        }

        mState = eState.APPEARANCE;

        Common.GoSetActive( goBody, false );
        StartCoroutine( appearanceAnimStart(delay) );

        return true;
    }

    private IEnumerator appearanceAnimStart(float delay) {
        // 演出
        if( delay > 0f ) {
            yield return new WaitForSeconds( delay );
        }

        Vector2 start_pos = new Vector3( 0, Common.RandRange( POSITION_RANGE_Y_MIN, POSITION_RANGE_Y_MAX ), 0 );
        Common.GoSetLocalPos( this.gameObject, start_pos );
        
        float angle = ANGLE_DEFAULT + Common.RandRange( ANGLE_MIN, ANGLE_MAX );
        Vector2 velocity = Vector2.zero;
        Vector2 acceleration = Vector2.zero;
        float rad = 0.017453292f * angle;
        float power = Common.RandRange( POWER_MIN, POWER_MAX );
        float sin = Mathf.Sin( rad );
        float cos = Mathf.Cos( rad );
        // At 180 degrees sin is about 0 and cos is -1, giving velocity (0, power) and
        // acceleration.y 1.5. At 185 degrees sin is about -0.087, giving a small rightward drift
        // and acceleration.x about 0.13.
        acceleration.x = sin * ACCELERATION * -1f;
        acceleration.y = cos * ACCELERATION * -1f;
        velocity.x = sin * -power;
        velocity.y = cos * -power;
        Common.GoSetActive( goBody, true );

        Vector2 diff = Vector2.zero;

        Common.GoSetLocalEulerAngles( this.gameObject, new Vector3( 0, 0, Common.RandRange( 0.0f, -80.0f ) ) );

        while ( true ) {
            yield return null;

            diff += velocity;
            velocity += acceleration;
            // With power 50 at 180 degrees, frame 1 moves diff.y to 50 and velocity.y to 51.5,
            // while acceleration.y falls from 1.5 to 0.8, so the rise slows and then reverses.
            acceleration.y -= GRAVITY;

            // bound
            if( diff.y < GROUND_POS_Y ) {
                diff.y = GROUND_POS_Y;
                velocity.y *= BOUND_RATE;
                // Each bounce cuts acceleration.x to 30%. Starting from 0.13, it falls below 0.001
                // after five bounces, which lets the loop end.
                acceleration.x *= FRICTION_RATE;
                globalObject.soundManager.PlaySE( "heaven_burning", false );
            }

            // friction
            if( Mathf.Abs( diff.x ) > APPEARANCE_AREA_X_MAX ) {
                velocity.x *= FRICTION_RATE;
            }
            Vector2 next_pos = start_pos + diff;

            // The toss ends on the first frame where vertical velocity is not upward and
            // horizontal acceleration has decayed; diff.y is then snapped to the ground line.
            if( velocity.y <= 0.001f && Mathf.Abs( acceleration.x ) <= 0.001f ) {
                acceleration.x = 0f;
                diff.y = GROUND_POS_Y;
                next_pos = start_pos + diff;
                Common.GoSetLocalPos( this.gameObject, new Vector3( next_pos.x, next_pos.y, 0 ) );
                break;
            }

            Common.GoSetLocalPos( this.gameObject, new Vector3( next_pos.x, next_pos.y, 0 ) );
        }

        // The alive countdown starts only after landing, and the item can be tapped only from here
        // on.
        mRestAliveSec = StaticDataLoader.GetConstantById( (int)Constants.eConstants.SOYSAUCE_HEAVEN_DISAPPEAR_SEC );

        mState = eState.ATTAINABLE;
    }
}
