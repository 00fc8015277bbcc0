/*
 * Shows one pending present row and claims it from the server when tapped. Init fills the title
 * and deadline and wires the row's UIButton to OnClickRecievePresent. On success the present popup
 * opens, the present is removed from UserPresent and the owner is told through ReceivedPresent.
 */
using UnityEngine;

public class OptionPresent : GMonoBehaviour
{
	//==================================================
	// 定数
	private const string PRESENT_PREFAB = "Panels/PopupPresent";

	private PopupOptionInformation mPopupOptionInformation = null;
	private UserPresent.Data mPresent = null;

	//==================================================
	// Public Function
	public void Init( UserPresent.Data _present, PopupOptionInformation _popupOptionInformation )
	{
		Transform wkFindTransform = this.transform;
		mPresent = _present;
		mPopupOptionInformation = _popupOptionInformation;

		// Title
		wkFindTransform.FindChild("Title").GetComponent<UILabel>().text = mPresent.mTitle.Replace("\\n", "\n");

		// 受取期限
		wkFindTransform.FindChild("LimitationDay").GetComponent<UILabel>().text = string.Format( StaticDataLoader.GetCommonTextByKey("limitation_day"), mPresent.mDeleteDate );

		// ボタン受信時呼び出しコールバック
		EventDelegate.Add( this.GetComponent<UIButton>().onClick, new EventDelegate(this, "OnClickRecievePresent"));
	}
	
	//==================================================
	// Private Function

	/// <summary>
	/// プレゼント受取ボタンクリック
	/// </summary>
	public void OnClickRecievePresent()
	{
		// Taps are ignored unless the owner popup is IDLE; the callback sets it back to IDLE
		// whatever the result.
		if (mPopupOptionInformation.GetState() != PopupOptionInformation.eState.IDLE)
			return;

		// The connection panel opened here is closed first thing in the response callback.
		ConnectionPanel.PlayRequest();
		PresentServer.RequestRecievePresent( mPresent.mId, PresentServer.eREQUEST_TYPE.DEFAULT, delegate( string res_str ) {
			ConnectionPanel.PlayFinish();
			
			// 汎用的なエラーメッセージ判定
			if( BaseServer.IsSuccess( res_str ) ) {
				GameObject obj = Resources.Load<PopupController>( PRESENT_PREFAB ).OpenByChildAndGetInstance();
				obj.GetComponent<PopupPresent>().Init( null );
				UserPresent.RemoveUserPresentsById( mPresent.mId );

				mPopupOptionInformation.ReceivedPresent();

			} else {
				// On failure the server response is shown in a connection error popup whose result
				// callback does nothing.
				PopupConnectionError.Open( PopupConnectionError.eType.OK, res_str, delegate( PopupConnectionError.eResult result, PopupConnectionError popup ) { }, true );
			}

			mPopupOptionInformation.SetNewState( PopupOptionInformation.eState.IDLE );
		} );
	}
}
