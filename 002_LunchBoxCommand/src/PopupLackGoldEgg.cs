/*
 * Tells the user gold eggs are short and opens the purchase popup from its buy button. When that
 * popup closes, it pops itself if the user now holds at least the needed amount.
 */
using UnityEngine;

//ゴールド卵不足ポップアップ
public class PopupLackGoldEgg : PopupController
{
	bool mIsCanTap;
	int mNeedNum;

	public void Init( int needNum )
	{
		mNeedNum = needNum;
		Common.GoSetCallBackButtonOnClickEvent( Common.GoFindChild( gameObject, "TransformObject/ButtonBuyGoldEgg" ), this, "OnTapBuy" );
		mIsCanTap = true;
		BackButtonDispatcher.Add( Close, false );
	}

	public void OnTapBuy()
	{
		// Blocks a second purchase popup until edPurchaseClose runs.
		if( !mIsCanTap ) return ;
		mIsCanTap = false;
		GameObject go_popup = Resources.Load<PopupController>( "Panels/PopupPurchase" ).OpenByChildAndGetInstance();
        if (go_popup) go_popup.GetComponent<PopupPurchase>().Init( null, new EventDelegate(this, "edPurchaseClose"));
	}

	void edPurchaseClose()
	{
		mIsCanTap = true;

		if( mNeedNum <= g2User.GetUserData().mGoldEgg )
		{
			BackButtonDispatcher.PopAndExecute();
		}
	}
}
