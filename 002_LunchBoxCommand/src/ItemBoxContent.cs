using UnityEngine;

/// <summary>
/// アイテムボックスの一覧の1件。Renew で持っている数を表示し直し、無くなったら隠す
/// </summary>
public class ItemBoxContent : GMonoBehaviour
{
	public int mItemId;

	public void Renew()
	{
		int num = UserItem.GetItemHaveCountById( mItemId );
		Common.GoSetLabelText( Common.GoFindChild( gameObject, "Number/NumValue" ), num.ToString() );
		if( num <= 0 )
		{
			gameObject.SetActive( false );
		}
	}
}
