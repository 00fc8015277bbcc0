/*
 * When clicked, opens the locked-recipe popup for the recipe id stored by Init, unless a popup is
 * already open or the home screen is mid-slide.
 */
using UnityEngine;

public class DisableRecipeObject : MonoBehaviour
{
    int m_recipeId;
    /// <summary>
    /// Init must run before a click, or the popup receives recipe id 0.
    /// </summary>
    public void Init(int recipeId)
    {
        m_recipeId = recipeId;
    }

    public void OnClick()
    {
		//ポップアップ開いてたら何もしない.
		if( SceneManager.Search().sceneRoot.IsOpenPopup() ) return ;

		//スライド中なら処理しない.
		if( SceneManager.Search().sceneRoot.GetComponent<SceneHome>().moveController.state != HomeMoveController.eState.IDLE ) return ;

		GameObject obj = Resources.Load<PopupSimpleLock>("Panels/PopupSimpleLock").OpenByChildAndGetInstance();
		PopupSimpleLock popup = obj.GetComponent<PopupSimpleLock>();
		popup.Init(PopupSimpleLock.eLockObjectType.LOCK_RECIPE, m_recipeId);
	}
}
