/*
 * Shows on a grade-up button the item icon of a cookware's next grade, e.g. grade 2 asks for the
 * grade 3 item. SceneHome is found once through the SceneRoot tag and then cached.
 */
using UnityEngine;

public class ButtonGradeUp : GMonoBehaviour {

  private SceneHome mSceneHome = null;

  private SceneHome sceneHome {
    get {
      if( mSceneHome == null ) {
        mSceneHome = GameObject.FindGameObjectWithTag( "SceneRoot" ).GetComponent<SceneHome>();
      }
      return mSceneHome;
    }
  }
  public void Init( int cook_ware_id ) {
    SceneHome.CookWare active_cook_ware = sceneHome.GetActiveCookWare( cook_ware_id );

    if( active_cook_ware != null ) {
      int item_id = CookwareWrapper.GetItemIdByCookwareInfo( active_cook_ware.mId, active_cook_ware.mGrade + 1 );
      // Item id 0 means there is no such item, so the icon stays as it is.
      if( item_id != 0 ) {
        globalObject.atlases.SetItemIconSprite( Common.ComponentFindChild<UISprite>( gameObject, "TransformObject/Icon/BG" ), item_id );
      }
    }
  }
}
