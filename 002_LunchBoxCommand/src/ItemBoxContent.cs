/*
 * One item-box row. It shows the count held for mItemId and hides itself when that count is zero.
 * A click opens the use-confirm popup with the parent controller, this row and the item data.
 */
using UnityEngine;

/// <summary>
/// アイテムボックスの一覧の1件。タップで使用確認ポップアップを開く。Renew で持っている数を表示し直し、無くなったら隠す
/// </summary>
public class ItemBoxContent : GMonoBehaviour
{
	private const string POPUP_USE_CONFIRM = "Panels/ItemBoxPopupUseConfirm";

	public int mItemId;

	public void OnClick()
	{
		GameObject popup = Resources.Load<PopupController>( POPUP_USE_CONFIRM ).OpenByChildAndGetInstance();
		popup.GetComponent<ItemBoxPopupUseConfirm>().Init( GetComponentInParent<ItemBoxController>(), this, DataItem.GetItemDataById( mItemId ) );
	}

	// 開いた時に所持数を表示し、持っていないものは隠す
	private void Start()
	{
		Renew();
	}

	public void Renew()
	{
		int num = UserItem.GetItemHaveCountById( mItemId );
		Common.GoSetLabelText( Common.GoFindChild( gameObject, "Number/NumValue" ), num.ToString() );
		if( num <= 0 )
		{
			// Renew never reactivates the row, even if the count later rises.
			gameObject.SetActive( false );
		}
	}
}
