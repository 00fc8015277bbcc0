/*
 * Popup for entering a serial code. Init sets its texts, registers Close with the back-button
 * dispatcher and enables input. Submitting trims the label text, cuts it to the input's character
 * limit, rejects codes shorter than five characters and otherwise sends the code to the server,
 * then shows a completion or connection-error popup. The BUSY state blocks repeat submits until
 * the user dismisses whichever popup reports the outcome.
 */
using UnityEngine;

public class PopupInputPresentCode : PopupOption {
	private enum eState
	{
		UNKNOWN			= 0,
		IDLE			= 1,
		BUSY			= 2,
	}

	/// <summary>
	/// Starts as UNKNOWN, so OnSubmitInput does nothing until Init has run.
	/// </summary>
	private eState mState;

	private UILabel mLabelInput;
	private UILabel labelInput {
		get {
			if( mLabelInput == null ) mLabelInput = Common.ComponentFindChild< UILabel >( gameObject, "TransformObject/Form/Label" );
			return mLabelInput;
		}
	}

	private UIInput mInput;
	private UIInput input {
		get {
			if( mInput == null ) mInput = Common.ComponentFindChild< UIInput >( gameObject, "TransformObject/Form/InputPanel" );
			return mInput;
		}
	}

	private UILabel mLabelTitle;
	private UILabel labelTitle {
		get {
			if( mLabelTitle == null ) mLabelTitle = Common.ComponentFindChild< UILabel >( gameObject, "TransformObject/LabelTitle" );
			return mLabelTitle;
		}
	}

	private UILabel mLabelText;
	private UILabel labelText {
		get {
			if( mLabelText == null ) mLabelText = Common.ComponentFindChild< UILabel >( gameObject, "TransformObject/Explain/LabelExplain" );
			return mLabelText;
		}
	}

	public void Init()
	{
		labelTitle.text = StaticDataLoader.GetCommonTextByKey( "serial_code_title" );
		labelText.text = StaticDataLoader.GetCommonTextByKey( "serial_code_text" );
		BackButtonDispatcher.Add( new BackButtonDispatcher.BackDelegate( this.Close ) );

		mState = eState.IDLE;
	}

	//入力完了ボタン
	public void OnSubmitInput()
	{
		if ( mState != eState.IDLE )
		{
			return;
		}
		mState = eState.BUSY;
		string password = labelInput.text.Trim();		//トリム
		// For example, with a limit of 12, a trimmed code of 15 characters is sent as its first
		// 12.
		if ( password.Length > input.characterLimit )
		{
			password = password.Substring( 0, input.characterLimit );
		}
		// The length is checked after truncation, so a code of four characters or fewer is never
		// sent.
		if( password.Length < 5 )
		{
			//パスワードの文字数が指定値を満たしてない
			PopupCommon.Open(PopupCommon.eType.OK,
			                 StaticDataLoader.GetSystemTextByKey( "input_password_length_error_title" ),
			                 StaticDataLoader.GetSystemTextByKey( "input_password_length_error_text" ),
			                 delegate() {
				mState = eState.IDLE;
			}, null);
			return;
		}
		// 通信
		ConnectionPanel.PlayRequest();
		// Each outcome returns the state to IDLE only from the closing callback of the popup that
		// reports it.
		SerialCodeServer.RequestInputSerial( password, delegate( string res_str ) {
			ConnectionPanel.PlayFinish();

			bool	bSuccess	= BaseServer.IsSuccess( res_str );
			if ( bSuccess )
			{
				PopupCommon.Open(PopupCommon.eType.OK,
				                 StaticDataLoader.GetSystemTextByKey( "send_password_completion_title" ),
				                 StaticDataLoader.GetSystemTextByKey( "send_password_completion_text" ),
				                 delegate() {
					mState = eState.IDLE;
				}, null);
			}
			else
			{
				PopupConnectionError.Open(PopupConnectionError.eType.CLOSE, res_str, delegate( PopupConnectionError.eResult e, PopupConnectionError puc ) {
					mState = eState.IDLE;
				}, true);
			}
		} );
	}

	//もどる
	public void OnClickButtonClose()
	{
		BackButtonDispatcher.PopAndExecute();
	}
}
