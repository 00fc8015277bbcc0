/*
 * Runs the four navigation arrows of the cooking screen: left and right switch to a neighbouring
 * cookware, and top and bottom turn the recipe page. Each instance handles one direction set in
 * the inspector. Every frame it enables its sprite from the same check that gates its click. On a
 * click it starts a coroutine that blocks input through the blinder panel's input stealer while
 * the change plays. Sideways moves go through Cooking_MoveBlinder, whose change callback sets the
 * new cookware id and reserves COOKING_SCENE again. Page moves call CookingInit and wait on
 * IsFinishEffectAnimation.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class CookingArrow : GMonoBehaviour {
  /// <summary>
  /// The direction this instance handles, chosen per object in the inspector.
  /// </summary>
  public enum LR_Arrow {
    LEFT_ARROW,
    RIGHT_ARROW,
    TOP_ARROW,
    BOTTOM_ARROW,
  }
  [SerializeField]
  private HomeStateCooking homeStateCooking;
  [SerializeField]
  private HomeStateManagement homeStateManagerment;
  [SerializeField]
  private Cooking_MoveBlinder mCookingMoveBlinder;
  [SerializeField]
  private LR_Arrow arrow;

  private SceneHome mSceneHome = null;
  private UISprite mArrowSprite = null;

  private SceneHome sceneHome {
    get {
      if( mSceneHome == null ) {
        mSceneHome = GameObject.FindGameObjectWithTag("SceneRoot").GetComponent<SceneHome>();
      }
      return mSceneHome;
    }
  }
  private UISprite arrowSprite {
    get {
      if( mArrowSprite == null ) {
        mArrowSprite = Common.ComponentFindChild<UISprite>( gameObject, "ButtonSprite" );
      }
      return mArrowSprite;
    }
  }
  //----------------------------------------
  //スクロール可能
  bool isScrollable() {
    // Every arrow is blocked while a popup is open, while input is stolen, when home is not on the
    // cooking scene, or while the blinder is mid-slide.
    if (SceneManager.Search ().sceneRoot.IsOpenPopup ()
      || globalObject.blinderPanel.inputStealer.activeSelf) {
      return false;
    }

    eHOME_STATE home_state = homeStateManagerment.GetCurrentState();
    if( home_state != eHOME_STATE.COOKING_SCENE ) { return false; }
    if( mCookingMoveBlinder.IsIdle() == false ) { return false; }

    var state = homeStateCooking.GetCurrentState();
    // Only these cooking states allow a move; others, such as roulette or result, keep every arrow
    // hidden and inert.
    bool is_enable =
      (state == HomeStateCooking.eCOOKING_STATE.COOKING_GUDETAMA
       || state == HomeStateCooking.eCOOKING_STATE.COOKING_END_GUDETAMA
       || state == HomeStateCooking.eCOOKING_STATE.SELECT_GUDETAMA
       || state == HomeStateCooking.eCOOKING_STATE.SELECT_RECIPE
       || state == HomeStateCooking.eCOOKING_STATE.SELECT_TABLE_GUDETAMA);

    return is_enable;
  }
  //----------------------------------------
  //次のCookWareId取得　左
  int getNextCookWareIdScrollLeft() {
    // A result of 0 means no move, and every caller tests for it.
    if(isScrollable () == false) { return 0; }

    SceneHome.CookWare activeCookWare = sceneHome.GetActiveCookWare( homeStateCooking.CurrentCookWareId );
    if( activeCookWare == null ) { return 0; }
    int nowCookWareIndex = sceneHome.mActiveCookWareLists.IndexOf( activeCookWare );

    if(nowCookWareIndex == 0) { return 0; }

    // Scans leftwards past cookwares with no data or no unlocked recipe. Example: with list [A, B,
    // C], C current and B locked, the result is A if A has a recipe, else 0.
    for (var i = nowCookWareIndex -1; i >= 0 ; i--) {
      SceneHome.CookWare nowCookWare = sceneHome.mActiveCookWareLists [i];
      CookWareKitchenData nowCookWareKitchenData = HomeStateManagement.GetCookWareData (nowCookWare.mId);
      if (nowCookWareKitchenData == null) {
        continue;
      } else if (nowCookWareKitchenData.unlock_recipe_ids.Count > 0) {
        //次のCookWareは表示可能
        return nowCookWare.mId;
      }
    }
    return 0;
  }
  //----------------------------------------
  //スクロール可能　左
  bool isScrollableLeft() {
    // Runs the full search again on each call, which includes every frame from Update.
    return (0 == getNextCookWareIdScrollLeft()) == false;
  }
  //----------------------------------------
  //クリック
  void OnClick_ArrowLeft() {
    int next_cook_ware_id = getNextCookWareIdScrollLeft();

    if(next_cook_ware_id == 0) {
      return;
    }

    StartCoroutine( ChangeLeft( next_cook_ware_id ) );
  }
  //----------------------------------------
  //初期化コルーチン
  IEnumerator ChangeLeft( int next_cook_ware_id ) {
    homeStateCooking.SetCookingArrow(true);

    // Input is blocked and the recipe pieces are hidden before the page-out animation starts.
    globalObject.blinderPanel.inputStealer.SetActive( true );
    //レシピコマが表示されている場合は非表示にする
    Common.GoSetActive(homeStateCooking.selectRecipeParent, false);

    homeStateCooking.PlayNoteAnm(HomeStateCooking.eNoteAnmType.RIGHT_OUT);   //ページめくり演出

    // Waits one frame after starting the page animation before the blinder slides.
    yield return null;

    // The first callback swaps the cookware and reserves the cooking scene so that it is rebuilt;
    // the second releases input when the slide ends.
    mCookingMoveBlinder.MoveLeft(new EventDelegate(()=>{
      homeStateCooking.CurrentCookWareId = next_cook_ware_id;
      // The rebuilt scene opens with the left-in page animation.
      homeStateCooking.InitPlayNoteAnm = HomeStateCooking.eNoteAnmType.LEFT_IN;   //ページめくり演出
      homeStateManagerment.ReserveNextState( eHOME_STATE.COOKING_SCENE );
    }), // timing of change of the panel
    new EventDelegate(()=> {
      globalObject.blinderPanel.inputStealer.SetActive( false );
     }) //  Timing  when the panel is performed
    );
  }
  //----------------------------------------
  //次のCookWareId取得　右
  int getNextCookWareIdScrollRight() {
    if(isScrollable () == false) { return 0; }

    SceneHome.CookWare activeCookWare = sceneHome.GetActiveCookWare( homeStateCooking.CurrentCookWareId );
    if( activeCookWare == null ) { return 0; }
    int nowCookWareIndex = sceneHome.mActiveCookWareLists.IndexOf( activeCookWare );
    
    if(nowCookWareIndex == sceneHome.mActiveCookWareLists.Count-1) { return 0; }

    // Mirrors the left search, scanning rightwards for the first cookware that has an unlocked
    // recipe.
    for (var i = nowCookWareIndex +1; i < sceneHome.mActiveCookWareLists.Count ; i++) {
      SceneHome.CookWare nowCookWare = sceneHome.mActiveCookWareLists [i];
      CookWareKitchenData nowCookWareKitchenData = HomeStateManagement.GetCookWareData (nowCookWare.mId);
      if (nowCookWareKitchenData == null) {
        continue;
      } else if (nowCookWareKitchenData.unlock_recipe_ids.Count > 0) {
        //次のCookWareは表示可能
        return nowCookWare.mId;
      }
    }
    return 0;
  }
  //----------------------------------------
  //スクロール可能　右
  bool isScrollableRight() {
    return (0 == getNextCookWareIdScrollRight()) == false;
  }
  //----------------------------------------
  //クリック
  void OnClick_ArrowRight() {
    int next_cook_ware_id = getNextCookWareIdScrollRight();
    if(next_cook_ware_id == 0) {
      return;
    }

    StartCoroutine( ChangeRight( next_cook_ware_id ) );
  }
  //----------------------------------------
  IEnumerator ChangeRight( int next_cook_ware_id ) {
    homeStateCooking.SetCookingArrow(true);

    globalObject.blinderPanel.inputStealer.SetActive( true );
    //レシピコマが表示されている場合は非表示にする
    Common.GoSetActive(homeStateCooking.selectRecipeParent, false);

    // Going right plays LEFT_OUT, the mirror of the RIGHT_OUT that ChangeLeft plays.
    homeStateCooking.PlayNoteAnm(HomeStateCooking.eNoteAnmType.LEFT_OUT);  //ページめくり演出

    yield return null;

    mCookingMoveBlinder.MoveRight(new EventDelegate(()=>{
      homeStateCooking.CurrentCookWareId = next_cook_ware_id;
      homeStateManagerment.ReserveNextState( eHOME_STATE.COOKING_SCENE );
    }), // timing of change of the panel
    new EventDelegate(()=> {
      globalObject.blinderPanel.inputStealer.SetActive( false );
    }) //  Timing  when the panel is performed
    );
  }
  //----------------------------------------
  //スクロール可能　上
  bool isScrollableTop() {
    if(isScrollable () == false) { return false; }

    // Top is allowed only while the recipe pieces are shown and the next page holds at least one
    // recipe; e.g. on page 2, page 3 must have a count above 0.
    bool hasTopNote = 0 < homeStateCooking.GetCountCurrentRecipePage(homeStateCooking.GetPageCurrentRecipe() + 1);
    return homeStateCooking.selectRecipeParent.activeSelf && hasTopNote;
  }
  //----------------------------------------
  //クリック
  void OnClick_ArrowTop() {
    if( isScrollableTop() == false ) {
      return;
    }
    StartCoroutine( ChangeTop() );
  }
  //----------------------------------------
  //初期化コルーチン
  IEnumerator ChangeTop() {
    globalObject.blinderPanel.inputStealer.SetActive( true );
    int currentRecipePage = homeStateCooking.GetPageCurrentRecipe();
    // The page number, the keep-page flag and the opening animation are all set before
    // CookingInit(false) runs. Input stays blocked until IsFinishEffectAnimation turns true.
    homeStateCooking.SetPageCurrentRecipe( currentRecipePage + 1 );
    homeStateCooking.IsReqKeepRecipePage = true;
    homeStateCooking.InitPlayNoteAnm = HomeStateCooking.eNoteAnmType.PAGE_NEXT;   //ページめくり演出

    homeStateCooking.CookingInit(false);
    while(homeStateCooking.IsFinishEffectAnimation == false) {
      yield return null;
    }
    globalObject.blinderPanel.inputStealer.SetActive( false );
  }
  //----------------------------------------
  //スクロール可能　下
  bool isScrollableBottom() {
    if(isScrollable () == false) { return false; }

    // Mirrors the top check with the previous page, e.g. on page 1, page 0 must hold a recipe.
    bool hasBottomNote = 0 < homeStateCooking.GetCountCurrentRecipePage(homeStateCooking.GetPageCurrentRecipe() - 1);
    return homeStateCooking.selectRecipeParent.activeSelf && hasBottomNote;
  }
  //----------------------------------------
  //クリック
  void OnClick_ArrowBottom() {
    if( isScrollableBottom() == false ) {
      return;
    }
    StartCoroutine( ChangeBottom() );
  }
  //----------------------------------------
  //初期化コルーチン
  IEnumerator ChangeBottom() {
    // Same steps as ChangeTop with the page number lowered by one; PAGE_NEXT is used in both
    // directions.
    globalObject.blinderPanel.inputStealer.SetActive( true );
    int currentRecipePage = homeStateCooking.GetPageCurrentRecipe();
    homeStateCooking.SetPageCurrentRecipe( currentRecipePage - 1 );
    homeStateCooking.IsReqKeepRecipePage = true;
    homeStateCooking.InitPlayNoteAnm = HomeStateCooking.eNoteAnmType.PAGE_NEXT;   //ページめくり演出

    homeStateCooking.CookingInit( false );
    while(homeStateCooking.IsFinishEffectAnimation == false) {
      yield return null;
    }
    globalObject.blinderPanel.inputStealer.SetActive( false );
  }
  //----------------------------------------
  //クリック処理
  public void OnClick_Arrow()
  {
    // Single click entry that dispatches on this instance's direction; CookingScrollPanel also
    // calls it for swipes.
    switch( arrow ) {
    case LR_Arrow.LEFT_ARROW:
      //左矢印処理
      OnClick_ArrowLeft();
      break;
    case LR_Arrow.RIGHT_ARROW:
      //右矢印処理
      OnClick_ArrowRight();
      break;
    case LR_Arrow.TOP_ARROW:
      //上矢印処理
      OnClick_ArrowTop();
      break;
    case LR_Arrow.BOTTOM_ARROW:
      //下矢印処理
      OnClick_ArrowBottom();
      break;
    }
  }
  //----------------------------------------
  //矢印アップデート
  void Update () {
    // The sprite shows whether the direction is open. Each click handler rechecks the same
    // condition, so a stale sprite cannot start a move.
    switch( arrow ) {
    case LR_Arrow.LEFT_ARROW:
      //左矢印処理
      arrowSprite.enabled = isScrollableLeft();
      break;
    case LR_Arrow.RIGHT_ARROW:
      //右矢印処理
      arrowSprite.enabled = isScrollableRight();
      break;
    case LR_Arrow.TOP_ARROW:
      //上矢印処理
      arrowSprite.enabled = isScrollableTop();
      break;
    case LR_Arrow.BOTTOM_ARROW:
      //下矢印処理
      arrowSprite.enabled = isScrollableBottom();
      break;
    }
  }
  //----------------------------------------
}
