/*
 * Confirmation popup for the transfer ID; in Start it reads the static Type to choose its texts
 * and the handler for its single button. Issuing posts the user id to user/moving_issue and, on a
 * reply that carries a password, closes itself, stores the password in MovingManager and switches
 * to the MovingNow scene. Cancelling posts to user/moving_cancel and restarts the app on success.
 * Failed replies open a connection-error popup whose close callback sets the state back to IDLE,
 * and the request handle is released when the reply is handled.
 */
using UnityEngine;

public class PopupMovingCheck : GMonoBehaviour
{
	// 移行画面のタイプ
	public enum eType
	{
		ID_ISSUE_CONFIRM,
		ID_CANCEL_CONFIRM,
	}

	public static eType Type
	{
		get { return mType; }
		set { mType = value; }
	}
	/// <summary>
	/// Static so callers can set it before the prefab is instantiated. It keeps its last value
	/// between popups and defaults to ID_ISSUE_CONFIRM.
	/// </summary>
	private static eType mType = 0;

	/// <summary>
	/// BUSY from the tap until the reply is handled, so a second tap cannot send a duplicate
	/// request.
	/// </summary>
	private eState mState;
	private uint mWwwGid;

	private enum eState
	{
		UNKNOWN			= 0,
		IDLE			= 1,
		BUSY			= 2,
	}

	// Use this for initialization
	private void Start()
	{
		string title	= string.Empty;
		string text		= string.Empty;

		switch (mType)
		{
		case eType.ID_ISSUE_CONFIRM:	title = StaticDataLoader.GetSystemTextByKey("popup_moving_id_output_title");	text = StaticDataLoader.GetSystemTextByKey("popup_moving_id_output_text");			break;
		case eType.ID_CANCEL_CONFIRM:	title = StaticDataLoader.GetSystemTextByKey("popup_moving_cancel_title");	text = StaticDataLoader.GetSystemTextByKey("popup_moving_cancel_text");				break;
		}

		Common.GoSetLabelText(Common.GoFindChild(this.gameObject, "TransformObject/LabelTitle"), title);
		Common.GoSetLabelText(Common.GoFindChild(this.gameObject, "TransformObject/TextBack/Label"), text);

		switch (mType)
		{
		case eType.ID_ISSUE_CONFIRM:	Common.GoSetCallBackButtonOnClickEvent(Common.GoFindChild(this.gameObject, "TransformObject/ButtonRoot/ButtonIDMake"), this, "OnTapIssue");		break;
		case eType.ID_CANCEL_CONFIRM:	Common.GoSetCallBackButtonOnClickEvent(Common.GoFindChild(this.gameObject, "TransformObject/ButtonRoot/ButtonIDMake"), this, "OnTapCancel");		break;
		}

		PopupController panel = base.GetComponent<PopupController>();
		if ( panel != null ) {
			BackButtonDispatcher.Add( new BackButtonDispatcher.BackDelegate( panel.Close ) );
		}

		mState = eState.IDLE;
	}

	private void OnTapIssue()
	{
		if ( mState != eState.IDLE )
		{
			return;
		}
		mState = eState.BUSY;

		ConnectionPanel.PlayRequest();

		string url = Constants.SERVER_NAME + "user/moving_issue";
		CWww.Param[]	param	=
		{
			new CWww.Param( "uid", g2User.mGuid ),
		};
		mWwwGid = CWww.Request(url, param, delegate( string res_str ) {
			ConnectionPanel.PlayFinish();

			bool	bSuccess	= BaseServer.IsSuccess( res_str );
			if ( bSuccess )
			{
				ServerResMovingIssue result	= MiniJsonWrapper.ToObject<ServerResMovingIssue>( res_str );
				// A success result alone is not enough: the reply must also parse and carry a
				// non-empty moving_password, or the error popup is shown instead.
				if ( result != null && !string.IsNullOrEmpty(result.moving_password) )
				{
					PopupController panel = base.GetComponent<PopupController>();
					if ( panel != null ) {
						panel.Close();
					}

					MovingManager.Password	= result.moving_password;
					SceneManager	sceneManager = SceneManager.Search();
					sceneManager.ChangeSceneWithAnimation(SceneManager.SceneName.MovingNow);
				} else {
					PopupConnectionError.Open(PopupConnectionError.eType.CLOSE, res_str, delegate( PopupConnectionError.eResult e, PopupConnectionError puc ) {
						mState = eState.IDLE;
					}, true);
				}
			}
			else
			{
				PopupConnectionError.Open(PopupConnectionError.eType.CLOSE, res_str, delegate( PopupConnectionError.eResult e, PopupConnectionError puc ) {
					mState = eState.IDLE;
				}, true);
			}

			// Runs after both success and failure handling; the stored handle is then reset to 0.
			CWww.Kill( mWwwGid );
			mWwwGid = 0;
		});
	}

	private void OnTapCancel()
	{
		if ( mState != eState.IDLE )
		{
			return;
		}
		mState = eState.BUSY;

		ConnectionPanel.PlayRequest();

		string url = Constants.SERVER_NAME + "user/moving_cancel";
		CWww.Param[]	param	=
		{
			new CWww.Param( "uid", g2User.mGuid ),
		};
		mWwwGid = CWww.Request(url, param, delegate( string res_str ) {
			ConnectionPanel.PlayFinish();

			bool	bSuccess	= BaseServer.IsSuccess( res_str );
			if ( bSuccess )
			{
				// 再起動
				globalObject.AppRestart();
			}
			else
			{
				PopupConnectionError.Open(PopupConnectionError.eType.CLOSE, res_str, delegate( PopupConnectionError.eResult e, PopupConnectionError puc ) {
					mState = eState.IDLE;
				}, true);
			}

			CWww.Kill( mWwwGid );
			mWwwGid = 0;
		});
	}

	/// <summary>
	/// Its field names match the JSON keys of the issue reply, and only moving_password is read.
	/// </summary>
	private class ServerResMovingIssue
	{
		public string	result				= "FAILED";		// ("OK" or "FAILED")
		public string	moving_password		= string.Empty;
	}
}
