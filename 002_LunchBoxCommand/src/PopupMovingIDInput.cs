/*
 * Popup where the user types a transfer password on a new device. Submitting reads the form label,
 * shows an inline error if it is empty, and otherwise posts the user id, the password, the
 * user-agent number and the device identifier to user/moving_exec. Success closes this popup and
 * opens PopupMovingCommon in MOVING_COMPLETE mode. An unknown-password reply shows the server's
 * message inline, and other failures open a connection-error popup. The description and error
 * areas are toggled so that one of them is visible at a time.
 */
using UnityEngine;

public class PopupMovingIDInput : GMonoBehaviour
{
	private const string GO_EXPLAIN_DESC		= "TransformObject/Explain/Description";
	private const string GO_EXPLAIN_ERROR		= "TransformObject/Explain/Error";

	/// <summary>
	/// IDLE only after Start; BUSY from a sent request until its reply, or the error popup it
	/// opened, has been dealt with.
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
		clrErrorMessage();

		Common.GoSetLabelText(Common.GoFindChild(this.gameObject, "TransformObject/LabelTitle"), StaticDataLoader.GetSystemTextByKey("popup_moving_id_input_title"));
		Common.GoSetLabelText(Common.GoFindChild(this.gameObject, "TransformObject/Explain/Description/LabelExplain"), StaticDataLoader.GetSystemTextByKey("popup_moving_id_input_text"));

		Common.GoSetCallBackButtonOnClickEvent(Common.GoFindChild(this.gameObject, "TransformObject/ButtonSubmit"), this, "OnTapExec");

		PopupController panel = base.GetComponent<PopupController>();
		if ( panel != null ) {
			BackButtonDispatcher.Add( new BackButtonDispatcher.BackDelegate( panel.Close ) );
		}

		mState = eState.IDLE;
	}

	private void clrErrorMessage()
	{
		Common.GoSetActive( Common.GoFindChild(this.gameObject, GO_EXPLAIN_DESC ), true );
		Common.GoSetActive( Common.GoFindChild(this.gameObject, GO_EXPLAIN_ERROR ), false );
	}

	private void setErrorMessage( string message )
	{
		if ( message == null )
		{
			message = string.Empty;
		}

		Common.GoSetLabelText( Common.GoFindChild(this.gameObject, "TransformObject/Explain/Error/LabelExplain" ), message );

		Common.GoSetActive( Common.GoFindChild(this.gameObject, GO_EXPLAIN_DESC ), false );
		Common.GoSetActive( Common.GoFindChild(this.gameObject, GO_EXPLAIN_ERROR ), true );
	}

	private void OnTapExec()
	{
		if ( mState != eState.IDLE )
		{
			return;
		}

		// Clearing first hides an error left from the previous attempt before the new input is
		// checked.
		clrErrorMessage();

		string password = null;

		UILabel	ui_label = Common.ComponentFindChild<UILabel>(this.gameObject, "TransformObject/Form/IDValue");
		if ( ui_label != null )
		{
			password = ui_label.text;
		}

		// An empty form is caught locally without sending a request, and the state stays IDLE so
		// the user can retry.
		if ( string.IsNullOrEmpty( password ) )
		{
			setErrorMessage( StaticDataLoader.GetSystemTextByKey("popup_moving_id_input_error") );
			return;
		}

		mState = eState.BUSY;

		ConnectionPanel.PlayRequest();

		string url = Constants.SERVER_NAME + "user/moving_exec";
		CWww.Param[]	parameters	=
		{
			new CWww.Param( "uid", g2User.mGuid ),
			new CWww.Param( "moving_password", password ),
			new CWww.Param( "user_agent", ((int)Constants.GetUserAgent()).ToString() ),
			new CWww.Param( "device_id", SystemInfo.deviceUniqueIdentifier  ),
		};
		mWwwGid = CWww.Request(url, parameters, delegate( string res_str ) {
			ConnectionPanel.PlayFinish();

			bool	bSuccess	= BaseServer.IsSuccess( res_str );
			if ( bSuccess )
			{
				PopupController panel = base.GetComponent<PopupController>();
				if ( panel != null ) {
					panel.Close();
				}

				PopupMovingCommon.Type = PopupMovingCommon.eType.MOVING_COMPLETE;
				Resources.Load<PopupController>("Panels/PopupMovingCommon").OpenByChildAndGetInstance();
				mState = eState.IDLE;
			}
			else
			{
				string res_result = BaseServer.GetResult( res_str );
				// Only this result code is treated as a user error and shown inline; every other
				// failure goes to the connection-error popup.
				if ( res_result == "MOVING_NOT_FOUND_PASSWORD" )
				{
					setErrorMessage( BaseServer.GetErrorText( res_str ) );
					mState = eState.IDLE;
				}
				else
				{
					PopupConnectionError.Open(PopupConnectionError.eType.CLOSE, res_str, delegate( PopupConnectionError.eResult e, PopupConnectionError puc ) {
						mState = eState.IDLE;
					}, true);
				}
			}

			CWww.Kill( mWwwGid );
			mWwwGid = 0;
		});
	}
}
