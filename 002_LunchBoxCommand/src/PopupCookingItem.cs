/*
 * Popup listing kitchen items for the cooking-start screen. Init registers Close with the back-key
 * dispatcher, sets the title, clears old grid entries and resets the scroll. When it is destroyed,
 * it returns control to the PopupCookingStart that opened it.
 */
using UnityEngine;

public class PopupCookingItem : PopupController
{
	[SerializeField]
	private GameObject transformObject;                 //担当UIまとめGameObject参照

	[SerializeField]
	private GameObject CookingItemPrefab;               //厨房リスト表示Prefab

	PopupCookingStart mPopupCookingStart;

	/// <summary>
	/// Init
	/// </summary>
	public void Init(int egg_id,PopupCookingStart _popupCookingStart)
	{
		// バックキーで終わるように
		BackButtonDispatcher.Add(Close);
		
		
		// 参照を保持しておく
		mPopupCookingStart = _popupCookingStart;
		
		///////////////////////////////////////////////////////////
		// タイトルを取得しておく
		///////////////////////////////////////////////////////////
		UILabel title = transformObject.transform.FindChild("BG/TitleLabel").GetComponent<UILabel>();
		title.text = StaticDataLoader.GetCommonTextByKey("kitchen_ware_list_title");
		
		// まずは子オブジェクトすべてを破棄
		UIGrid grid = transformObject.transform.FindChild("ScrollView/Grid").GetComponent<UIGrid>();
		// Destroy only takes effect at the end of the frame, so childCount stays fixed during this
		// loop; deactivating first hides each child at once.
		for(int cnt=0; cnt < grid.transform.childCount; cnt++)
		{
			grid.transform.GetChild(cnt).gameObject.SetActive(false);
			GameObject.Destroy(grid.transform.GetChild(cnt).gameObject);
		}
		grid.Reposition();
		
		// Resetポジション
		UIScrollView scroll = transformObject.transform.FindChild("ScrollView").GetComponent<UIScrollView>();
		scroll.ResetPosition();
	}
	
	/// <summary>
	/// クローズボタン
	/// </summary>
	public void OnClickClose()
	{
		// 戻るボタンが押された時と同じ動作をさせる.
		BackButtonDispatcher.PopAndExecute();
	}
	
	/// <summary>
	/// Raises the destroy event.
	/// </summary>
	void OnDestroy()
	{
		// Puts the opener back into IDLE; mPopupCookingStart is only set by Init, so Init must run
		// before this object is destroyed.
		mPopupCookingStart.FinishPopUp();
	}
}
