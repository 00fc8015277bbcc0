/*
 * Shows a common popup with a title, a message and one of three button sets, and wires the buttons
 * and the back key to the yes and no callbacks. Open loads the prefab, makes sure a PopupCommon is
 * attached and calls init. init shows the matching button group and registers one back-key handler
 * with BackButtonDispatcher. Each button handler first clears mIsCanTap so that only the first tap
 * counts. It then either pops that back handler and acts itself, or runs the handler through
 * PopAndExecute.
 */
using UnityEngine;

public class PopupCommon : GMonoBehaviour
{
	public enum eType
	{
		OK = 0,
		CLOSE,
		YES_NO,
		/// <summary>
		/// YES_NO_YNC is displayed as YES_NO, but its Yes button leaves the popup open and keeps
		/// its back-key handler in place.
		/// </summary>
		YES_NO_YNC,
	}
	
	eType mType;
	/// <summary>
	/// Set to true at the end of init and cleared by the first button tap; nothing in this class
	/// sets it back, so any later taps are ignored.
	/// </summary>
	bool mIsCanTap;
	
	bool mIsYesNotClose;

	public delegate void OnTapYes();
	public delegate void OnTapNo();
	
	OnTapYes mOnTapYes;
	OnTapNo  mOnTapNo;
	
	void
	init( eType type, string title, string message
	    , OnTapYes on_tap_yes
	    , OnTapNo on_tap_no
	    )
	{
		mIsYesNotClose = false;
		
		if( type == eType.YES_NO_YNC )
		{
			mIsYesNotClose = true;
			// Stored as YES_NO so that the button setup and cancelPopup treat it as a plain yes/no
			// popup.
			type = eType.YES_NO;
		}
		
		mType = type;
		mOnTapYes = on_tap_yes;
		mOnTapNo  = on_tap_no;
		
		GameObject go = gameObject;
		
		//タイトル
		Common.GoSetLabelText(Common.GoFindChild(go, "TransformObject/LabelTitle"), title);
		
		//メッセージ
		Common.GoSetLabelText(Common.GoFindChild(go, "TransformObject/TextBack/Label"), message);
		
		//ボタン
		Common.GoSetActive(Common.GoFindChild(go, "TransformObject/ButtonRoot/OK"),    mType == eType.OK);
		Common.GoSetActive(Common.GoFindChild(go, "TransformObject/ButtonRoot/Close"), mType == eType.CLOSE);
		Common.GoSetActive(Common.GoFindChild(go, "TransformObject/ButtonRoot/YesNo"), mType == eType.YES_NO);
		
		// Each type registers exactly one back-key handler, and the button handlers later Pop it
		// or run it through PopAndExecute.
		switch( mType )
		{
		case eType.OK:
			Common.GoSetCallBackButtonOnClickEvent(Common.GoFindChild(go, "TransformObject/ButtonRoot/OK/ButtonOK"), this, "onTapOk");
			// For an OK popup the back key never closes anything, because onTapNoAction only
			// registers itself again.
			BackButtonDispatcher.Add( new BackButtonDispatcher.BackDelegate( onTapNoAction ) , false );
			break;
			
		case eType.CLOSE:
			Common.GoSetCallBackButtonOnClickEvent(Common.GoFindChild(go, "TransformObject/ButtonRoot/Close/ButtonClose"), this, "onTapClose");
			BackButtonDispatcher.Add( new BackButtonDispatcher.BackDelegate( cancelPopup ) , false );
			break;
			
		case eType.YES_NO:
			Common.GoSetCallBackButtonOnClickEvent(Common.GoFindChild(go, "TransformObject/ButtonRoot/YesNo/ButtonYes"), this, "onTapYes");
			Common.GoSetCallBackButtonOnClickEvent(Common.GoFindChild(go, "TransformObject/ButtonRoot/YesNo/ButtonNo"),  this, "onTapNo");
			BackButtonDispatcher.Add( new BackButtonDispatcher.BackDelegate( cancelPopup ) , false );
			break;
		}
		
		mIsCanTap = true;
	}
	
	/// <summary>
	/// Adds itself again each time it runs, so a back-key press leaves a handler in place and the
	/// popup stays open.
	/// </summary>
	void onTapNoAction()
	{
		BackButtonDispatcher.Add( new BackButtonDispatcher.BackDelegate( onTapNoAction ) , false );
	}
	
	void closePopup()
	{
		PopupController ppc = gameObject.GetComponent<PopupController>();
		if( ppc )
		{
			ppc.Close();
		}
	}
	
	/// <summary>
	/// Shared close path for the back key and for the OK, Close and No buttons. It closes the
	/// popup, then fires mOnTapYes for OK and CLOSE popups and mOnTapNo for YES_NO popups.
	/// </summary>
	void cancelPopup()
	{
		//ポップアップは閉じる
		closePopup();
		
		switch( mType )
		{
		case eType.OK:
		case eType.CLOSE:

			//CLOSE
			if( null != mOnTapYes )
			{
				mOnTapYes();
			}
			
			break;
		case eType.YES_NO:

			//NO
			if( null != mOnTapNo )
			{
				mOnTapNo();
			}

			break;
		}
	}
	
	/// <summary>
	/// The OK popup's back handler is onTapNoAction, so that handler is popped and cancelPopup is
	/// called directly rather than through PopAndExecute.
	/// </summary>
	void onTapOk()
	{
		if( !mIsCanTap )
		{
			return;
		}
		mIsCanTap = false;
		
		BackButtonDispatcher.Pop();
		cancelPopup();
	}
	
	void onTapClose()
	{
		if( !mIsCanTap )
		{
			return;
		}
		mIsCanTap = false;
		
		// Runs the registered cancelPopup, which closes the popup and fires mOnTapYes.
		BackButtonDispatcher.PopAndExecute();
	}
	
	void onTapYes()
	{
		if( !mIsCanTap )
		{
			return;
		}
		mIsCanTap = false;
		
		// For YES_NO_YNC, the popup and its back handler stay in place while the callback runs,
		// and mIsCanTap still blocks any further tap.
		if( !mIsYesNotClose )
		{
			BackButtonDispatcher.Pop();
			
			//ポップアップは閉じる
			closePopup();
		}
		
		//YES
		if( null != mOnTapYes )
		{
			mOnTapYes();
		}
	}

	void onTapNo()
	{
		if( !mIsCanTap )
		{
			return;
		}
		mIsCanTap = false;
		
		// Runs the registered cancelPopup, which closes the popup and fires mOnTapNo.
		BackButtonDispatcher.PopAndExecute();
	}
	
	public static PopupCommon
	Open( eType type
	    , string title
	    , string message
	    , OnTapYes on_tap_yes = null
	    , OnTapNo  on_tap_no  = null
	    )
	{
		// Returns null when the prefab gives no instance, and no callback is fired in that case.
		GameObject go = Resources.Load<PopupController>("Panels/PopupCommon").OpenByChildAndGetInstance();

		if( !go )
		{
			return null;	
		}
		
		PopupCommon pc = go.GetComponent<PopupCommon>();
		
		if( null == pc )
		{
			// Attaches the component if the prefab lacks it; if that still yields nothing, the
			// instance is destroyed and null is returned.
			pc = go.AddComponent<PopupCommon>();
		}

		if( null == pc )
		{
			//生成に失敗したときは、ゲームオブジェクトを破棄して抜ける
			Common.GoKill( go );
			return null;
		}

		pc.init( type, title, message, on_tap_yes, on_tap_no );
		
		return pc;
	}
}
