/*
 * Shows one cookware's status badge on the home screen from its kitchen data. Init hides the badge
 * when the data is missing or no recipe is unlocked. It then checks whether any cookable egg is
 * still unread, and turns on the timer, the can-cook icon or the new icon by cooking state. For
 * running or finished cooking states Init sets mIsCooking. Update then counts the timer down each
 * frame until it swaps in the finish icon, so nothing ticks before Init has run.
 */
using UnityEngine;
using System.Collections.Generic;

public class CookItemCheck : GMonoBehaviour {
  [SerializeField]
  public int mCookWareId;
  [SerializeField]
  private bool mIsCooking;

  //UI
  private UILabel mTimeLabel = null;
  private GameObject mFinishIcon = null;
  private GameObject mNewIcon = null;
  private GameObject mCanCookIcon = null;

  /// <summary>
  /// Reads the kitchen data afresh on every access, so the badge follows changes without caching;
  /// the value can be null.
  /// </summary>
  public CookWareKitchenData activeCookWare {
    get { return HomeStateManagement.GetCookWareData( mCookWareId ); }
  }
  public UILabel timeLabel {
    get { 
      if( mTimeLabel == null ) {
        mTimeLabel = transform.FindChild( "TransformObject/CookingTime" ).GetComponent<UILabel>();
      }
      return mTimeLabel; 
    }
  }
  public GameObject finishIcon {
    get {
      if( mFinishIcon == null ) {
        mFinishIcon = transform.FindChild( "TransformObject/CreateFinishIcon" ).gameObject;
      }
      return mFinishIcon;
    }
  }
  public GameObject newIcon {
    get {
      if( mNewIcon == null ) {
        mNewIcon = Common.GoFindChild( gameObject, "TransformObject/NewIcon" );
      }
      return mNewIcon;
    }
  }
  public GameObject canCookIcon {
    get {
      if( mCanCookIcon == null ) {
        mCanCookIcon = Common.GoFindChild( gameObject, "TransformObject/CreateNotCook" );
      }
      return mCanCookIcon;
    }
  }
  public void Init() {
    mIsCooking = false;
    // Stops here when there is no kitchen data; StateUpdate has already hidden the badge.
    if(StateUpdate() == false) { return; }

    bool do_new = false;
    List<DataRecipeEgg.Data> egg_datas = new List<DataRecipeEgg.Data>();
    // Gathers the eggs of recipes that are unlocked for this cookware and ready to cook, from
    // display type NORMAL and from display type SECRET where the egg is open.
    List<DataRecipe.Data> recipe_datas = DataRecipe.GetRecipeDatasByCookwareId( mCookWareId, -1 );
    foreach( DataRecipe.Data recipe in recipe_datas ) {
      if(activeCookWare.unlock_recipe_ids.Contains( recipe.mId ) == true
      && UserRecipe.GetRecipeStatus( recipe.mId ) == UserRecipe.eRecipeStatus.CAN_COOK) {
        List<DataRecipeEgg.Data> baby_datas = DataRecipeEgg.GetRecipeEggDataByRecipeId( recipe.mId, (int)DataRecipeEgg.eDISP_TYPE.NORMAL );
        List<DataRecipeEgg.Data> expert_datas = DataRecipeEgg.GetRecipeEggDataByRecipeId( recipe.mId, (int)DataRecipeEgg.eDISP_TYPE.SECRET );
        foreach( DataRecipeEgg.Data data in expert_datas ) {
          if(DataRecipeEgg.IsOpenEgg( data ) == true) {
            baby_datas.Add( data );
          }
        }
        egg_datas.AddRange( baby_datas );
      }
    }

    // One unread egg is enough to show the new icon, so the scan stops at the first one.
    foreach( DataRecipeEgg.Data egg in egg_datas ) {
      if(globalObject.cacheSave.IsNewCookEggRead( egg.mEggId ) == false) {
        do_new = true;
        break;
      }
    }

    // Everything is hidden first so that only the icons of the current state end up visible.
    finishIcon.SetActive( false );
    timeLabel.gameObject.SetActive( false );
    newIcon.SetActive( false );
    canCookIcon.SetActive( false );
    switch( activeCookWare.cooking_state  ) {
    case HomeStateCooking.eCOOKING_STATE.START_GUDETAMA_EFF:
    case HomeStateCooking.eCOOKING_STATE.COOKING_GUDETAMA:
      timeLabel.gameObject.SetActive( true );
      mIsCooking = true;
      break;
    case HomeStateCooking.eCOOKING_STATE.COOKING_END_GUDETAMA:
    case HomeStateCooking.eCOOKING_STATE.CURTAIN_IN:
    case HomeStateCooking.eCOOKING_STATE.ROULETTE_INIT:
    case HomeStateCooking.eCOOKING_STATE.ROULETTE:
    case HomeStateCooking.eCOOKING_STATE.ROULETTE_START:
    case HomeStateCooking.eCOOKING_STATE.RESULT_GP:
    case HomeStateCooking.eCOOKING_STATE.DOUBLEUP:
    case HomeStateCooking.eCOOKING_STATE.POPUP_DICSCOVER:
    case HomeStateCooking.eCOOKING_STATE.SELECT_TABLE_GUDETAMA:
      // These states keep Update running with the timer hidden, so Update only reveals the finish
      // icon once the time has passed.
      mIsCooking = true;
      break;
    case HomeStateCooking.eCOOKING_STATE.SELECT_RECIPE:
    case HomeStateCooking.eCOOKING_STATE.SELECT_GUDETAMA:
      canCookIcon.SetActive( true );
      newIcon.SetActive( do_new );
      break;
    default:
      break;
    }
  }

  private bool StateUpdate() {
    if( activeCookWare == null ) {
      gameObject.SetActive( false );
      return false;
    }
    // Having data still returns true even when no recipe is unlocked, so Init goes on while the
    // object is inactive.
    gameObject.SetActive( activeCookWare.unlock_recipe_ids.Count > 0 );
    return true;
  }
	
	void Update () {
    // Does nothing until Init has found a cooking state; once the finish icon is shown the flag
    // drops and the ticking stops.
    if(mIsCooking == false) {return;}

    //料理中
    if(GDUtillity.IsFinshCooking( GameCtrl.GetNowDateTime(),activeCookWare.finishProcessingTime ) == false) {
      timeLabel.text = GDUtillity.GetDistanceTime( GameCtrl.GetNowDateTime(),activeCookWare.finishProcessingTime );
    } else {
      timeLabel.gameObject.SetActive( false );
      finishIcon.SetActive( true );
      mIsCooking = false;
    }
  }
}
