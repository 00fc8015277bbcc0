/*
 * Shows a network or data error popup. Its title and message are chosen by priority: an error code
 * first, then a maintenance response, then a plain connection failure; system text and text from
 * the server response override the built-in defaults. open loads the prefab under the blinder,
 * attaches the component and calls init. init also hides the footer back, home and reload-home
 * buttons and remembers their previous state. Each button reports its eResult through OnChoice.
 * closePopup then either restores the footer and closes, or, when auto-close is off, keeps the
 * popup and blocks taps for one second, which Run counts down each frame.
 */
using UnityEngine;

public class PopupConnectionError : PopupController
{
	public enum eType
	{
		CLOSE = 0,				//閉じるのみ
		OK,						//確認のみ
		RETRY,					//RETRYのみ
		RETRY_CLOSE,			//リトライ,閉じるのみ
		RETRY_OK,				//リトライ,OKのみ
		CONTACT,				//「サポートへのお問い合わせ」ボタン
	}

	/// <summary>
	/// The value passed to OnChoice. CLOSE is also sent by the back key and by open when no popup
	/// could be created.
	/// </summary>
	public enum eResult
	{
		CLOSE = 0,
		OK,
		RETRY,
		CONTACT,
	}
	
	/// <summary>
	/// Any code other than UNKNOWN switches the popup to the data-error text and shows the code's
	/// numeric value, for example 10001.
	/// </summary>
	public enum eErrorCode
	{
		UNKNOWN						=     0,
		CACHE_SAVE_DATA_CLASHED_LOCAL 	= 10001,
		CACHE_SAVE_DATA_CLASHED_SERVER 	= 10002,
	}
	
	/// <summary>
	/// pce is null when open fails to create the popup, so handlers must not rely on it.
	/// </summary>
	public delegate void OnChoice( eResult result, PopupConnectionError pce );
	
	const string MAINTENANCE_TITLE   = "メンテナンス中";
	const string MAINTENANCE_MESSAGE = "現在メンテナンス中です。\nしばらく経ってから\n再度お越しください。";
	
	const string DATA_ERROR_TITLE    = "データエラー";
	/// <summary>
	/// {0} receives the user code and {1} the error code as an integer.
	/// </summary>
	const string DATA_ERROR_MESSAGE_FMT = "予期せぬ問題が発生しました。\n　お問い合わせID：{0}\n　エラーコード：{1}\n弊社サポートまで\nお問い合わせください。";
	
	const string CONNECTION_ERROR_TITLE    = "通信エラー";

        const string CONNECTION_ERROR_MESSAGE = "通信に失敗しました。\n通信環境のよい場所に移動して\n再度ご確認ください。";
	
	eType mType;
	/// <summary>
	/// Run does nothing until init has finished.
	/// </summary>
	bool mIsInitialized;
	
	/// <summary>
	/// Cleared by each button tap. Only the one-second timer in Run sets it again, so an
	/// auto-closing popup accepts a single tap.
	/// </summary>
	bool mIsCanTap;
	
	//タップ可能になるまでの時間
	float  mReTapSec;

	//タッチによる終了可否
	bool mIsActiveBack;
	bool mIsActiveHome;
	bool mIsActiveReloadHome;
	
	string mResStr;
	OnChoice mOnChoice;
	
	//OKを押したときに自動で閉じるか、こちら側でコントロールするか
	bool mIsAutoClose;
	
	eErrorCode mErrorCode;
	
	void
	init( eType type, string res_str, OnChoice on_choice, bool is_auto_close, eErrorCode error_code )
	{
		// A maintenance response forces a Close-only, auto-closing popup with no callback,
		// whatever the caller passed in.
		if( BaseServer.IsMaintenance( res_str ) )
		{
			type = eType.CLOSE;
			on_choice = null;
			is_auto_close = true;
		}
	
		mType = type;
		mResStr = res_str;
		mOnChoice = on_choice;
		mIsAutoClose = is_auto_close;
		mErrorCode = error_code;

		GameObject go = gameObject;

		//「通信エラー」
		string strTitle   = CONNECTION_ERROR_TITLE;
		//「通信に失敗しました。通信環境のよい場所に移動して再度ご確認ください。」
		string strMessage = CONNECTION_ERROR_MESSAGE;
		
		string work = string.Empty;

		// Priority is error code, then maintenance, then generic connection error. In the last two
		// branches, each later non-empty lookup overrides the earlier ones, so response text beats
		// system text, which beats the constants.
		if( mErrorCode != eErrorCode.UNKNOWN )
		{
			strTitle = DATA_ERROR_TITLE;	strMessage = DATA_ERROR_MESSAGE_FMT;
			work = StaticDataLoader.GetSystemTextByKey("popup_data_clash_title");
			if( !string.IsNullOrEmpty( work ) ){ strTitle   = work; }
			work = StaticDataLoader.GetSystemTextByKey("popup_data_clash_text_format");
			if( !string.IsNullOrEmpty( work ) ){ strMessage = work; }
			// Formats whichever template was chosen; with CACHE_SAVE_DATA_CLASHED_LOCAL, the {1}
			// slot shows 10001.
			strMessage = string.Format( strMessage, g2User.GetUserData().mUserCode, ((int)mErrorCode) );
		}
		else
		if( BaseServer.IsMaintenance( mResStr ) )
		{
			strTitle   = MAINTENANCE_TITLE;	strMessage = MAINTENANCE_MESSAGE;
			work = StaticDataLoader.GetSystemTextByKey("maintaince_title");
			if( !string.IsNullOrEmpty( work ) ){ strTitle   = work; }
			work = StaticDataLoader.GetSystemTextByKey("maintaince_desc");
			if( !string.IsNullOrEmpty( work ) ){ strMessage = work; }
			work = BaseServer.GetErrorTitle( mResStr );
			if( !string.IsNullOrEmpty( work ) ){ strTitle   = work; }
			work = BaseServer.GetErrorText( mResStr );
			if( !string.IsNullOrEmpty( work ) ){ strMessage = work; }
		}
		else
		{
			work = StaticDataLoader.GetSystemTextByKey("connection_error_title");
			if( !string.IsNullOrEmpty( work ) ){ strTitle   = work; }
			work = StaticDataLoader.GetSystemTextByKey("connection_error_desc");
			if( !string.IsNullOrEmpty( work ) ){ strMessage = work; }
			work = BaseServer.GetErrorTitle( mResStr );
			if( !string.IsNullOrEmpty( work ) ){ strTitle   = work; }
			work = BaseServer.GetErrorText( mResStr );
			if( !string.IsNullOrEmpty( work ) ){ strMessage = work; }
		}

		//タイトル
		Common.GoSetLabelText(Common.GoFindChild(go, "TransformObject/LabelTitle"), strTitle);

		//メッセージ
		Common.GoSetLabelText(Common.GoFindChild(go, "TransformObject/Explain/Label"), strMessage);
		
		//反映
		GameObject goGrid = Common.GoFindChild(go, "TransformObject/Grid");
                // All four buttons are hidden first, so only the ones for mType end up visible
                // before the grid is reset.
                Common.GoSetActive(Common.GoFindChild(go, "TransformObject/Grid/Close"),   false);
                Common.GoSetActive(Common.GoFindChild(go, "TransformObject/Grid/Ok"),      false);
                Common.GoSetActive(Common.GoFindChild(go, "TransformObject/Grid/Retry"),   false);
                Common.GoSetActive(Common.GoFindChild(go, "TransformObject/Grid/Contact"), false);

                if( mType == eType.CLOSE || mType == eType.RETRY_CLOSE )
		{
			//Closeボタン
                        Common.GoSetActive(Common.GoFindChild(go, "TransformObject/Grid/Close"), true);
                        Common.GoSetCallBackButtonOnClickEvent(Common.GoFindChild(go, "TransformObject/Grid/Close"), this, "onTapClose");
		}
		
		if( mType == eType.OK || mType == eType.RETRY_OK )
		{
			//OKボタン
                        Common.GoSetActive(Common.GoFindChild(go, "TransformObject/Grid/Ok"), true);
                        Common.GoSetCallBackButtonOnClickEvent(Common.GoFindChild(go, "TransformObject/Grid/Ok"), this, "onTapOk");
		}

		if( mType == eType.RETRY || mType == eType.RETRY_CLOSE || mType == eType.RETRY_OK )
		{
			//リトライボタン
                        Common.GoSetActive(Common.GoFindChild(go, "TransformObject/Grid/Retry"), true);
                        Common.GoSetCallBackButtonOnClickEvent(Common.GoFindChild(go, "TransformObject/Grid/Retry"), this, "onTapRetry");
		}

		// CONTACT shows only the contact button, while RETRY_CLOSE and RETRY_OK each show two
		// buttons.
		if( mType == eType.CONTACT )
		{
                        Common.GoSetActive(Common.GoFindChild(go, "TransformObject/Grid/Contact"), true);
                        Common.GoSetCallBackButtonOnClickEvent(Common.GoFindChild(go, "TransformObject/Grid/Contact"), this, "onTapContact");
		}

		Common.GoGridReset(goGrid);

		mIsCanTap = true;
		// Zero means no tap lockout is running.
		mReTapSec = 0.0f;
		
		// Only the types that have a Close button let the back key cancel; every other type
		// swallows the back key through onTapNoAction.
		switch( mType )
		{
		case eType.CLOSE:
		case eType.RETRY_CLOSE:
			BackButtonDispatcher.Add( new BackButtonDispatcher.BackDelegate( cancelPopup ) , false );
			break;
		default:
			BackButtonDispatcher.Add( new BackButtonDispatcher.BackDelegate( onTapNoAction ) , false );
			break;
		}

		// The footer button states are saved before they are hidden, and only closePopup with
		// auto-close on restores them.
		mIsActiveBack = HeaderAccessor.footerObject_BackButton.activeSelf;
		mIsActiveHome = HeaderAccessor.footerObject_HomeButton.activeSelf;
		mIsActiveReloadHome = HeaderAccessor.footerObject_ReloadHomeButton.activeSelf;
		HeaderAccessor.footerObject_BackButton.SetActive( false );
		HeaderAccessor.footerObject_HomeButton.SetActive( false );
		HeaderAccessor.footerObject_ReloadHomeButton.SetActive( false );
		
		globalObject.blinderPanel.inputStealer.SetActive( false );
		
		mIsInitialized = true;
	}
	
	/// <summary>
	/// Adds itself again each time the back key runs it, so the popup keeps ignoring the back key.
	/// </summary>
	void onTapNoAction()
	{
		BackButtonDispatcher.Add( new BackButtonDispatcher.BackDelegate( onTapNoAction ) , false );
	}
	
	/// <summary>
	/// With auto-close, the footer is restored and the popup closes. Otherwise the popup stays, and
	/// Run re-enables taps after one second.
	/// </summary>
	void closePopup()
	{
		if( mIsAutoClose )
		{
			//ポップアップは閉じる
			HeaderAccessor.footerObject_BackButton.SetActive( mIsActiveBack );
			HeaderAccessor.footerObject_HomeButton.SetActive( mIsActiveHome );
			HeaderAccessor.footerObject_ReloadHomeButton.SetActive( mIsActiveReloadHome );

			Close();
		}
		else
		{
			//一定時間、タップ不可にする
			mReTapSec = 1.0f;
		}
	}
	
	/// <summary>
	/// Back-key handler for CLOSE and RETRY_CLOSE, also reached from the Close button; it reports
	/// CLOSE before closing.
	/// </summary>
	void cancelPopup()
	{
		if( null != mOnChoice )
		{
			mOnChoice( eResult.CLOSE, this );
		}
		
		closePopup();
	}

	void onTapClose()
	{
		if( !mIsCanTap )
		{
			return;
		}
		
		mIsCanTap = false;
		
		// During maintenance, the Close button quits the app, while the back key still goes
		// through cancelPopup and only closes the popup.
		if( BaseServer.IsMaintenance( mResStr ) )
		{
			//バージョンアップメンテ中（強制アップデートさせたい場合はコレ）
			Application.Quit();
		}
		else
		{
                   //リトライはできない、タップ可否をfalseのままでRETURNしておく
                   BackButtonDispatcher.Pop();
                   cancelPopup();
		}
	}
	
	void onTapOk()
	{
		if( !mIsCanTap )
		{
			return;
		}
		mIsCanTap = false;
		
		// Removes this popup's back handler. With auto-close off it is not added again, so after
		// the lockout the back key no longer reaches this popup.
		BackButtonDispatcher.Pop();
		
		if( null != mOnChoice )
		{
			mOnChoice( eResult.OK, this );
		}
		
		closePopup();
	}
	
	void onTapRetry()
	{
		if( !mIsCanTap )
		{
			return;
		}
		mIsCanTap = false;
		
		// Same order as onTapOk: remove the back handler, report RETRY, then close or start the
		// lockout.
		BackButtonDispatcher.Pop();
		
		if( null != mOnChoice )
		{
			mOnChoice( eResult.RETRY, this );
		}
		
		closePopup();
	}
	
	void onTapContact()
	{
		if( !mIsCanTap )
		{
			return;
		}
		mIsCanTap = false;

		// Same order as onTapOk, reporting CONTACT instead.
		BackButtonDispatcher.Pop();

		if( null != mOnChoice )
		{
			mOnChoice( eResult.CONTACT, this );
		}
		
		closePopup();
	}
	//Update
	
	protected override void
	Run()
	{
		if( !mIsInitialized )
		{
			return;
		}

		// Taps come back only through a lockout started by closePopup; while mReTapSec is 0, taps
		// stay off.
		if( !mIsCanTap )
		{
			// Counts down by frame time, so at 60 frames per second about 60 frames pass before
			// mIsCanTap is true again.
			if( mReTapSec > 0.0f )
			{
				mReTapSec -= Time.deltaTime;
				
				if( mReTapSec <= 0.0f )
				{
					mReTapSec = 0.0f;
					mIsCanTap = true;
				}
			}
		}
	}
	
	static PopupConnectionError
	open( eType type, string res_str, OnChoice on_choice, bool is_auto_close, eErrorCode error_code )
	{
		// If no instance is created, on_choice still receives CLOSE with a null popup, so the
		// caller gets an answer on both failure paths.
		GameObject go = Resources.Load<PopupController>("Panels/PopupConnectionError").OpenByBlinderInstance();
		
		if( !go )
		{
			if( null != on_choice )
			{
				on_choice(eResult.CLOSE, null);
			}
			return null;	
		}
		
		PopupConnectionError pce = go.GetComponent<PopupConnectionError>();
		
		if( !pce )
		{
			pce = go.AddComponent<PopupConnectionError>();
		}

		if( !pce )
		{
			//生成に失敗したときは、ゲームオブジェクトを破棄して抜ける
			Common.GoKill( go );
			if( null != on_choice )
			{
				on_choice(eResult.CLOSE, null);
			}
			return null;
		}
		pce.init( type, res_str, on_choice, is_auto_close, error_code );

		return pce;
	}
	
	/// <summary>
	/// When no response is given, a minimal FAILED result is used, so the text comes from system
	/// text or the constants unless BaseServer finds a title or text in it.
	/// </summary>
	public static PopupConnectionError
	Open( eType type, string res_str = "{\"result\":\"FAILED\"}", OnChoice on_choice = null, bool is_auto_close = true)
	{
		return open( type, res_str, on_choice, is_auto_close, eErrorCode.UNKNOWN );
	}
	
	/// <summary>
	/// Passes an empty response string; any code other than UNKNOWN then selects the data-error
	/// text.
	/// </summary>
	public static PopupConnectionError
	Open( eType type, eErrorCode error_code, OnChoice on_choice = null, bool is_auto_close = true)
	{
		return open( type, string.Empty, on_choice, is_auto_close, error_code );
	}
}
