/*
 * Shows the terms-of-use popup in one of two modes and routes its buttons either to detail popups
 * or to closing. Init picks the mode: given a TapStart it shows the agree grid and title buttons,
 * and otherwise it shows a close button and the option buttons. Each detail button opens a child
 * popup only while the state is IDLE, and it hands the child this popup so that the child can call
 * SetStateIdle. Agree, disagree and close all go through BackButtonDispatcher.PopAndExecute, for
 * which Init registered Close as the back delegate. DestroySelf then acts on the stored choice.
 */
using UnityEngine;

/// <summary>
/// 利用規約管理
/// </summary>
public class PopupAgreement : PopupController{
	/// <summary>
	/// IDLE lets a detail button open a child popup, and OPENPOPUP blocks any further opens until
	/// SetStateIdle is called.
	/// </summary>
	private enum eState
	{
		IDLE,
		OPENPOPUP,
	}

	private eState m_eState;

	/// <summary>
	/// Set by the first of OnAgree or OnDisAgree, so later taps return at once and do not pop the
	/// back-button stack again.
	/// </summary>
	private bool isButtonPush = false;

	private bool isAgree = false;
	/// <summary>
	/// Non-null only in the mode Init chose for a given TapStart, and DestroySelf uses it to either
	/// move on or restart its title animation.
	/// </summary>
	private TapStart gudetama;

	//BackButton設定の一時保存
	private bool bBackKeyEnable;

	private UILabel mLabelTitle;
	/// <summary>
	/// Looked up lazily and cached on first access, and the path must match the prefab hierarchy,
	/// because FindChild returns null otherwise and the following GetComponent call then throws.
	/// </summary>
	private UILabel labelTitle
	{
		get{
			if( mLabelTitle == null ){
				mLabelTitle = transform.FindChild("TransformObject/LabelTitle").GetComponent<UILabel>();
			}
			return mLabelTitle;
		}
	}

	private UILabel mAgreement;
	private UILabel agreement
	{
		get{
			if( mAgreement == null ){
				mAgreement = transform.FindChild("TransformObject/ScrollPanel/Label").GetComponent<UILabel>();
			}
			return mAgreement;
		}
	}

	private GameObject mButtonAgreements;
	private GameObject buttonAgreements{
		get{
			if( mButtonAgreements == null ){
				mButtonAgreements = transform.FindChild("TransformObject/ButtonRoot/Grid").gameObject;
			}
			return mButtonAgreements;
		}
	}

	private GameObject mButtonsOption;
	private GameObject buttonsOption{
		get{
			if( mButtonsOption == null ){
				mButtonsOption = transform.FindChild("TransformObject/ButtonsOption").gameObject;
			}
			return mButtonsOption;
		}
	}
	
	private GameObject mButtonsTitle;
	private GameObject buttonsTitle{
		get{
			if( mButtonsTitle == null ){
				mButtonsTitle = transform.FindChild("TransformObject/ButtonsAUAndTitle").gameObject;
			}
			return mButtonsTitle;
		}
	}
	
	private GameObject mButtonClose;
	private GameObject buttonClose
	{
		get{
			if( mButtonClose == null ){
				mButtonClose = transform.FindChild("TransformObject/ButtonRoot/Close").gameObject;
			}
			return mButtonClose;
		}
	}

	private UILabel mLabelExplain;

	private UILabel labelExplain{
		get{
			if( mLabelExplain == null ){
				mLabelExplain = transform.FindChild("TransformObject/LabelExplain").GetComponent<UILabel>();
			}
			return mLabelExplain;
		}
	}
	private s_agreement.Record[] mAgreementText;

	//=============================================================

	public void Init( TapStart _gudetama)
	{
		//refer Start
		bBackKeyEnable= BackButtonDispatcher.bTempoTemporarilyEffective;

		// With a TapStart, it shows the agree grid and the title buttons and hides the close and
		// option buttons; without one it does the reverse and also hides the explanation label.
		if(_gudetama != null)
		{
			gudetama = _gudetama;
			buttonAgreements.SetActive(true);
			buttonClose.SetActive(false);
			buttonsOption.SetActive(false);
			buttonsTitle.SetActive(true);
		}else
		{
			gudetama = null;
			buttonAgreements.SetActive(false);
			buttonClose.SetActive(true);
			labelExplain.gameObject.SetActive(false);
			buttonsTitle.SetActive(false);
			buttonsOption.SetActive(true);
		}

		m_eState = eState.IDLE;
		labelTitle.text			= StaticDataLoader.GetSystemTextByKey( "agreement_title" );
		// Close becomes the back-button handler, so the device back key and PopAndExecute from
		// this popup's buttons both close it.
		BackButtonDispatcher.Add( new BackButtonDispatcher.BackDelegate( Close ), false );
		// Forces the dispatcher flag on while this popup is open, and Close restores the value
		// saved above.
		BackButtonDispatcher.bTempoTemporarilyEffective= true;
	}

	public void OnclickAgreement(){
		// Ignores taps while a child popup is open, and the state stays OPENPOPUP until the child,
		// which received this instance through Init, or anything else calls SetStateIdle.
		if( m_eState != eState.IDLE ) return;
		m_eState = eState.OPENPOPUP;
		GameObject popup = Resources.Load<PopupAgreementDetail>( "Panels/PopupAgreementDetail" ).OpenByChildAndGetInstance();
		popup.GetComponent<PopupAgreementDetail>().Init(PopupAgreementDetail.eAgreementCategory.AGREEMENT, this);
	}
	public void OnClickPrivacy(){
		if( m_eState != eState.IDLE ) return;
		m_eState = eState.OPENPOPUP;
		GameObject popup = Resources.Load<PopupAgreementDetail>( "Panels/PopupAgreementDetail" ).OpenByChildAndGetInstance();
		popup.GetComponent<PopupAgreementDetail>().Init(PopupAgreementDetail.eAgreementCategory.PRIVACY, this);

	}
	public void OnClickCommercial()
	{
		if( m_eState != eState.IDLE ) return;
		m_eState = eState.OPENPOPUP;
		GameObject popup = Resources.Load<PopupOptionSpecialCommercial>( "Panels/PopupOptionSpecialCommercial" ).OpenByChildAndGetInstance();
		popup.GetComponent<PopupOptionSpecialCommercial>().Init(this);

	}
	public void OnClickSuttlement()
	{
		if( m_eState != eState.IDLE ) return;
		m_eState = eState.OPENPOPUP;
		GameObject popup = Resources.Load<PopupOptionFundSuttlement>( "Panels/PopupOptionFundSuttlement" ).OpenByChildAndGetInstance();
		popup.GetComponent<PopupOptionFundSuttlement>().Init(this);
	}	
	/// <summary>
	/// Returns to IDLE so the next detail button can open a popup, and nothing in this class calls
	/// it.
	/// </summary>
	public void SetStateIdle()
	{
		m_eState = eState.IDLE;
	}

	public void OnClickClose(){
		BackButtonDispatcher.PopAndExecute();
	}
	/// <summary>
	/// Only records the choice and pops the back stack; the choice is acted on later in
	/// DestroySelf.
	/// </summary>
	public void OnAgree(){
		if( isButtonPush ) return;
		isButtonPush = true;

		isAgree = true;

		BackButtonDispatcher.PopAndExecute();
	}
	
	public void OnDisAgree(){
		if( isButtonPush ) return;
		isButtonPush = true;

		isAgree = false;
		
		BackButtonDispatcher.PopAndExecute();
	}

	/// <summary>
	/// Restores the saved dispatcher flag before the base class closes the popup.
	/// </summary>
	public override void Close()
	{
		//refer Start
		BackButtonDispatcher.bTempoTemporarilyEffective= bBackKeyEnable;

		base.Close();
	}
	/// <summary>
	/// Close時に呼ばれるメソッド
	/// </summary>
	public override void DestroySelf()
	{
		// After the base teardown, it returns the OptionManager on an "Options" object to IDLE if
		// that object exists. Then, only when a TapStart was given, it either saves the acceptance
		// locally and goes home, or re-enables the TapStart collider and replays its TitleAnim.
		base.DestroySelf();

		if( GameObject.Find("Options") != null )
		{
			GameObject.Find("Options").GetComponent<OptionManager>().SetState( OptionManager.eState.IDLE );	
		}

		if( gudetama != null )
		{
			if( isAgree )
			{
				// The acceptance flag is saved to the local cache before the scene change starts.
				globalObject.cacheSave.IsAcceptAgreement = true;
				globalObject.cacheSave.ReqSaveLocal();
				gudetama.ChangeSceneToHome();			
			}
			else
			{
				gudetama.GetComponent<BoxCollider>().enabled = true;
				gudetama.GetComponent<Animator>().Play("TitleAnim");
			}
		}
		
	}

}
