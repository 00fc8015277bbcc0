/*
 * Handles taps on a home-screen cookware button. Press and drag-out only switch the button
 * animation. A click goes ahead only while the home state is IDLE_LEFT and the idle state is not
 * scrolling. It then reserves the COOKING_SCENE state, tells the cooking state which cookware and
 * which note animation to start with, and zooms the camera onto that cookware. Scene components
 * are found lazily through the object tagged SceneRoot and are cached in the fields.
 */
using UnityEngine;

public class ButtonCookWare : GMonoBehaviour {

	[SerializeField]
	public int mCookWareId;

	SceneHome mSceneHome;
	
	HomeStateManagement mHomeStateManagement;
	HomeStateCooking	mHomeStateCooking;

    HomeMoveController mZoomController;

	Animator mAnimator;

    HomeStateIdle mStateIdle;
	
	SceneHome sceneHome{
		get {
			if(mSceneHome== null){
				mSceneHome	=	GameObject.FindGameObjectWithTag("SceneRoot").GetComponent<SceneHome>();
			}
			return mSceneHome;
		}
	}

	HomeStateManagement homeStateManagement{
		get {
			if(mHomeStateManagement == null){
				mHomeStateManagement	=	sceneHome.GetComponentInChildren<HomeStateManagement>();
			}
			return mHomeStateManagement;
		}
	}

	HomeStateCooking homeStateCooking{
		get {
			if(mHomeStateCooking == null){
				mHomeStateCooking	=	sceneHome.GetComponentInChildren<HomeStateCooking>();
			}
			return mHomeStateCooking;
		}
	}

	HomeMoveController zoomController{
		get {
			if(mZoomController == null){
				mZoomController	=	sceneHome.GetComponentInChildren<HomeMoveController>();
			}
			return mZoomController;
		}
	}

	Animator animator{
		get {
			if(mAnimator == null){
				mAnimator	=	gameObject.GetComponent<Animator>();
			}
			return mAnimator;
		}
	}
    HomeStateIdle stateIdle
    {
        get
        {
            if (mStateIdle == null)
            {
                // The idle component is taken from the state object registered for IDLE_LEFT, the
                // only state in which OnClick proceeds.
                mStateIdle = homeStateManagement.GetStateObject(eHOME_STATE.IDLE_LEFT).GetComponent<HomeStateIdle>();
            }
            return mStateIdle;
        }
    }

	public void OnPress(){
		animator.Play("ButtonPress");
	}

	void OnDragOut(){
		animator.Play("Idle");
	}

	public void OnClick(){
		if(homeStateManagement.GetCurrentState () != eHOME_STATE.IDLE_LEFT){
			return;
		}

        // A click that ends a scroll gesture is ignored, so swiping across the kitchen does not
        // open cooking.
        if( stateIdle.IsDiffScroll() )
        {
            return ;
        }

        animator.Play("ButtonPush");

		globalObject.soundManager.PlaySE( SoundManager.eSEName.ok.ToString(), false );
		homeStateManagement.ReserveNextState(eHOME_STATE.COOKING_SCENE);
		homeStateCooking.InitPlayNoteAnm =
			HomeStateCooking.eNoteAnmType.RIGHT_IN;
		// The same id goes to the cooking state and to ZoomUp, so the camera zooms onto the
		// cookware that cooking will use.
		homeStateCooking.CurrentCookWareId = mCookWareId;
		zoomController.ZoomUp(mCookWareId);
	}

	
}
