/*
 * Drives the cooking panel on the home screen. It shows a live countdown to the current cookware's
 * finish time and the useful-item and stop buttons, and turns taps into popups and a
 * cooking-cancel request. Init must run first, because Update, OnClick and every button handler
 * read homeStateCooking, which stays null until then. The useful-item and stop handlers share
 * m_eState as a guard: they open a popup only from IDLE, set OPEN_POPUP, and PopupClose, a
 * successful cancel response or SetState put it back to IDLE.
 */
using UnityEngine;
using System;

public class DuringCooking : GMonoBehaviour
{
	/**
	 * 状態
	 */
	public enum eState
	{
		IDLE,
		OPEN_POPUP,
		SERVER_WAIT,
	};

	/// <summary>
	/// new eState() yields the enum's zero value, IDLE, so both buttons accept the first tap.
	/// </summary>
	private eState m_eState = new eState();


	HomeStateCooking				homeStateCooking;


	GameObject	mCookingTimeObject;
	GameObject	mUserfulItemObject;
	GameObject	mButtonCookingStopObject;
	UILabel		mTimeLabel;
	CookingTimeFukidashi			mCookingTimeFukidashi;

	/// <summary>
	/// Each accessor resolves its child once by name and caches it; later reads return the cached
	/// reference.
	/// </summary>
	public GameObject cookingTimeObject
	{
		get
		{
			if( mCookingTimeObject == null ) mCookingTimeObject = Common.GoFindChild( gameObject, "CookingTimeObj" );
			return mCookingTimeObject;
		}
	}

	public GameObject userfulItemObject
	{
		get
		{
			if( mUserfulItemObject == null ) mUserfulItemObject = Common.GoFindChild( gameObject, "UsefulItemObj" );
			return mUserfulItemObject;
		}
	}

	public GameObject buttonCookingStopObject
	{
		get
		{
			if( mButtonCookingStopObject == null ) mButtonCookingStopObject = Common.GoFindChild( gameObject, "CookStop" );
			return mButtonCookingStopObject;
		}
	}

	public UILabel timeLabel
	{
		get
		{
			// Depends on cookingTimeObject, so the "time" label is looked up under CookingTimeObj,
			// not under this object directly.
			if( mTimeLabel == null ) mTimeLabel = cookingTimeObject.transform.FindChild("time").GetComponent<UILabel>();
			return mTimeLabel;
		}
	}

	CookingTimeFukidashi cookingTimeFukidashi
	{
		get
		{
			// GetComponentInChildren can return null when no such component exists below this
			// object, which is why Init tests it before use.
			if( mCookingTimeFukidashi == null ) mCookingTimeFukidashi = gameObject.GetComponentInChildren<CookingTimeFukidashi>();
			return mCookingTimeFukidashi;
		}
	}

	GameObject		mTimeOverIcon;
	GameObject	timeOverIcon
	{
		get
		{
			if( mTimeOverIcon == null )
			{
				// FindChild searches only direct children of this transform.
				mTimeOverIcon = transform.FindChild( "TimeOverIcon" ).gameObject;
			}
			return mTimeOverIcon;
		}
	}

	/**
	 *　初期化
	 */
	public void Init(HomeStateCooking managerObject)
	{		
		homeStateCooking = managerObject;
		cookingTimeObject.SetActive(true);
		
		// In tutorial mode the useful-item and stop buttons are hidden, so neither popup can be
		// opened; otherwise both are shown again on every Init.
		if( SceneManager.Search().IsTutorialMode() )
		{
			userfulItemObject.SetActive( false );
			buttonCookingStopObject.SetActive( false );
		}
		else
		{
			userfulItemObject.SetActive( true );
			buttonCookingStopObject.SetActive( true );
		}

		// Unity's bool conversion on the component skips the balloon setup when none was found.
		if( cookingTimeFukidashi )
		{
			cookingTimeFukidashi.Init( homeStateCooking.currentCookWare.cookingEggId );
		}
		timeOverIcon.SetActive( false );
	}

	void Update()
	{
		// Only the COOKING_GUDETAMA state refreshes the countdown; in any other state the label
		// keeps its last text.
		var state = homeStateCooking.GetCurrentState();
		switch(state)
		{
			case HomeStateCooking.eCOOKING_STATE.COOKING_GUDETAMA:
				{
					SetTimeLabel();
				}
				break;	
		}
	}

	void SetTimeLabel()
	{
		//調理完了時刻を取得.
		DateTime endProcessingTime = homeStateCooking.currentCookWare.finishProcessingTime;
		// The label text comes from GDUtillity.GetDistanceTime on the current time and the
		// cookware's finish time, recomputed every frame.
		timeLabel.text = GDUtillity.GetDistanceTime(GameCtrl.GetNowDateTime(), endProcessingTime);
	}

	public void OnClick()
	{
		// Acts only when the finish time has passed and the manager is in COOKING_END_GUDETAMA; if
		// either check fails the tap is ignored.
		DateTime endProcessingTime = homeStateCooking.currentCookWare.finishProcessingTime;

		//打ち止めしていたら早期リターン.
		if(!GDUtillity.IsFinshCooking(GameCtrl.GetNowDateTime(), endProcessingTime)||
			homeStateCooking.GetCurrentState() != HomeStateCooking.eCOOKING_STATE.COOKING_END_GUDETAMA)
			return;

		// An active input stealer on the blinder panel also blocks the tap.
		if ( globalObject.blinderPanel.inputStealer.activeSelf ) return;
		HeaderAccessor.footerObject.SetActive(false);

		// The footer is hidden and the state moves to CURTAIN_IN before the back-button event is
		// pushed.
		homeStateCooking.SetCurrentState(HomeStateCooking.eCOOKING_STATE.CURTAIN_IN);

		homeStateCooking.PushEventBackButton();
	}

	/**
	 * 
	 * 使用アイテムボタン
	 */
	public void OnClickUsefulItem()
	{
		// Rejects the tap unless this panel is IDLE, IsCookingArrow is false and IsPopUpEnable is
		// true.
		if( m_eState != DuringCooking.eState.IDLE || homeStateCooking.IsCookingArrow() || !homeStateCooking.IsPopUpEnable() ) return;
		// The state and popup flag are set before the popup opens, so a second tap in the same
		// moment is rejected by the guard.
		m_eState = DuringCooking.eState.OPEN_POPUP;
		homeStateCooking.SetOpenPopup( true );
		PopupController popup_controller = Resources.Load<PopupController>("Panels/PopupUsefulItemConfirm");
		GameObject popup_go = popup_controller.OpenByChildAndGetInstance();
		PopupUsefulItemConfirm popup_useful_item_confirm = popup_go.GetComponent<PopupUsefulItemConfirm>();
		// The popup receives this object, which gives it access to SetState.
		popup_useful_item_confirm.Init( this );
	}

	/**
	 * 
	 * 調理停止ボタン
	 */
	public void OnClickButtonCookStop()
	{
		if( m_eState != DuringCooking.eState.IDLE || homeStateCooking.IsCookingArrow() || !homeStateCooking.IsPopUpEnable() ) return;
		m_eState = DuringCooking.eState.OPEN_POPUP;
		homeStateCooking.SetOpenPopup( true );
		string title = StaticDataLoader.GetCommonTextByKey( "popup_cooking_stop_title" );
		string text = StaticDataLoader.GetCommonTextByKey( "popup_cooking_stop_text" );
		// YES runs OnTapCookStopYes; NO runs PopupClose, which clears the popup flag and returns
		// to IDLE.
		PopupCommon.Open( PopupCommon.eType.YES_NO, title, text, this.OnTapCookStopYes, this.PopupClose );
	}

	/**
	 * YES.
	 */
	void OnTapCookStopYes()
	{
		// 調理完了予測時間になっていたら、中断しない
		if( GDUtillity.IsFinshCooking( GameCtrl.GetNowDateTime(), homeStateCooking.currentCookWare.finishProcessingTime ) )
		{
			// If cooking already reached its finish time the cancel is refused; closing the OK
			// popup returns the panel to IDLE.
			string title = StaticDataLoader.GetCommonTextByKey( "popup_cooking_stop_title" );
			string text = StaticDataLoader.GetCommonTextByKey( "popup_cooking_stop_error_already_finish_text" );
			PopupCommon.Open( PopupCommon.eType.OK, title, text, delegate(){ this.PopupClose(); } );
			return;
		}

		// PopupClose right after the request sends the state back to IDLE before the server
		// replies.
		m_eState = DuringCooking.eState.SERVER_WAIT;
		ConnectionPanel.PlayRequest();
		CookingServer.RequestCookingCancel(homeStateCooking.CurrentCookWareId, this.OnFinishRequestCookingCancel);
		PopupClose();
	}

	void OnFinishRequestCookingCancel(string res_str )
	{
		// The connection indicator stops whether the request succeeded or not.
		ConnectionPanel.PlayFinish();

		if( BaseServer.IsSuccess( res_str ) )
		{
			//Footerの表示更新.
			homeStateCooking.PushEventBackButton();

			//GP情報更新.
			HeaderAccessor.header.ReflectGP(0f, 0.5f, false);

			//調理停止成功ポップアップ.
			string title = StaticDataLoader.GetCommonTextByKey( "popup_cooking_stop_title" );
			string text = StaticDataLoader.GetCommonTextByKey( "popup_cooking_stop_success_text" );
			PopupCommon.Open( PopupCommon.eType.OK, title, text, delegate(){ this.PopupClose(); } );

			// On success the state is reset here; the OK popup's close callback resets it again.
			m_eState = DuringCooking.eState.IDLE;
		}
		else
		{
			// On failure a retry/close popup opens, and its choice is routed to
			// OnChoiceRequestCookingCancelRetry.
			PopupConnectionError.Open( PopupConnectionError.eType.RETRY_CLOSE, res_str, this.OnChoiceRequestCookingCancelRetry, true );
		}

	}


	public void OnChoiceRequestCookingCancelRetry( PopupConnectionError.eResult result, PopupConnectionError pce )
	{
		switch( result )
		{
		case PopupConnectionError.eResult.RETRY:
			// Retry reruns the whole YES path, including the already-finished check, so a retry
			// after the finish time shows the refusal popup instead.
			OnTapCookStopYes();
			break;
			
		case PopupConnectionError.eResult.CLOSE:
		default:
			// Close does nothing, leaving the state and popup flag as they are.
			break;
		}
	}


	/**
	* 状態変更
	*/
	public void SetState(eState new_state )
	{
		m_eState = new_state;
	}

	/**
	 * ポップアップ閉じる
	 */
	void PopupClose()
	{
		// Clears the manager's open-popup flag first, then returns this panel to IDLE.
		homeStateCooking.SetOpenPopup( false );
		SetState( DuringCooking.eState.IDLE );
	}
}
