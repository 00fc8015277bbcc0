/*
 * Handles sharing a discovered egg. Init stores the egg ID and arms the button. OnShareButton
 * hides the header, banner and tap effects, shows the share screen for that egg and captures it to
 * a file. When the capture ends, CaptureEnd unblocks input and re-arms the button after one
 * second. OpenPopupDiscoverShare builds the share text from the recipe's cookware name and the egg
 * name, then opens a popup whose close event, CloseShareScreen, restores the hidden UI.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// 発見したたまごのSNS共有ボタン.
/// </summary>
public class DiscoverSnsButton : GMonoBehaviour
{
	private bool m_isInit = false;
	private bool mIsTrigger = false;
	private BlinderPanel mBlinder = null;
	/// <summary>
	/// Looked up by tag on first use and cached, so later calls reuse the same component.
	/// </summary>
	private BlinderPanel blinder
	{
		get
		{
			if ( mBlinder == null )
			{
				mBlinder = GameObject.FindGameObjectWithTag("BlinderPanel").GetComponent<BlinderPanel>();
			}
			return mBlinder;
		}
	}
	private GameObject objectPopupDiscoverShare = null;

	private int m_eggId = -1;

	/// <summary>
	/// 開始時処理.
	/// </summary>
	private void Start()
	{
		// In tutorial mode the button collider is turned off at start, so the share cannot be
		// tapped.
		if ( SceneManager.Search().IsTutorialMode() )
		{
			this.OffCollider();
		}
	}

	/// <summary>
	/// 初期化処理.
	/// </summary>
	/// <param name="eggId">たまご.</param>
	public void Init( int eggId )
	{
		m_isInit = true;
		m_eggId = eggId;
	}

	/// <summary>
	/// たまごボタンのボックスコライダーを非活性に.
	/// </summary>
	public void OffCollider()
	{
		this.transform.FindChild( "Button" ).GetComponent<BoxCollider>().enabled = false;
	}

	/// <summary>
	/// SNS共有をタップした時の実行関数.
	/// </summary>
	public void OnShareButton()
	{
		// Taps are ignored until Init has run and while a capture is in progress; mIsTrigger stays
		// true until ClearTriggerDelay clears it one second after CaptureEnd.
		if ( mIsTrigger || !m_isInit ) 
		{
			return;
		}
		// Multi-touch taps are dropped, so a second finger cannot start a capture.
		if ( InputWrapper.touchCount > 1 ) 
		{
			return;
		}
		mIsTrigger = true;

		// Input is blocked and overlays are hidden before the screenshot, so it is taken without
		// the header, banner or tap effects; CaptureEnd unblocks input again.
		globalObject.blinderPanel.inputStealer.SetActive( true );
		HeaderAccessor.SetActiveAll( false );
		blinder.DeleteTapEffectAll();
		BannerManager.Instance.SetFooterBannerActive( false );

		GameObject shareScreenObject = this.transform.FindChild( "ShareScreen" ).gameObject;
		shareScreenObject.SetActive( true );
		DataEgg.Data eggData = DataEgg.GetEggDataById( m_eggId );
		shareScreenObject.GetComponent<DiscoverEggShare>().Init( eggData );

		CaptureScreen captureScreenObject = this.transform.FindChild( "CaptureScreen" ).GetComponent<CaptureScreen>();
		captureScreenObject.ScreenShot( Constants.discoverCapturePath , new EventDelegate() , new EventDelegate( this.CaptureEnd ) );
	}

	/// <summary>
	/// キャプチャ画面の終了.
	/// </summary>
	private void CaptureEnd()
	{
		this.StartCoroutine ( "ClearTriggerDelay" );
		globalObject.blinderPanel.inputStealer.SetActive( false );
	}

	/// <summary>
	/// SNS共有ポップを開く.
	/// </summary>
	public void OpenPopupDiscoverShare()
	{
		// Only one popup at a time: the reference is cleared in CloseShareScreen, so a second call
		// before closing does nothing.
		if ( this.objectPopupDiscoverShare != null ) 
		{
			return;
		}
		globalObject.blinderPanel.inputStealer.SetActive( true );
		var close_event = new EventDelegate( this , "CloseShareScreen" );
		this.objectPopupDiscoverShare = Resources.Load<PopupDiscoverShare>( "Panels/PopupDiscoverShare" ).OpenByChildAndGetInstance();

		int recipeId = DataRecipeEgg.GetRecipeEggDataById(m_eggId).mRecipeId;
		if(recipeId == 0)
		{
			recipeId = DataRecipeEgg.GetRecipeEggDataById(m_eggId).mRecipeId;
		}
		DataRecipe.Data recipeData = DataRecipe.GetRecipeDataById(recipeId);
		//調理器具名.
		string cookwareName = StaticDataLoader.GetCookwareNameById(recipeData.mCookWareId);
		//ねっぱん.
		string sourceName = DataEgg.GetEggDataById(m_eggId).mName;
		// 文章を作る.
		string words = string.Format( StaticDataLoader.GetSystemTextByKey("sns_discover_egg") , cookwareName, sourceName );

		this.objectPopupDiscoverShare.GetComponent<PopupDiscoverShare>().Init( words , Constants.discoverCapturePath , close_event , GDSns.ePlace.COOKING, true );
	}

	/// <summary>.
	/// ポップを閉じる時の実行関数.
	/// </summary>
	public void CloseShareScreen()
	{
		HeaderAccessor.SetActiveAll( true );
		// All header parts are re-enabled as a group, then the footer alone is hidden again.
		HeaderAccessor.footerObject.SetActive( false );
		GameObject shareScreenObject = this.transform.FindChild( "ShareScreen" ).gameObject;
		shareScreenObject.SetActive( false );
		BannerManager.Instance.SetFooterBannerActive( true );
		this.objectPopupDiscoverShare = null;

		// インサイトに送信.
		MobileInsightHelper.SendEventWithParam( MobileInsightHelper.EVENT_TYPE.EV_SNS_SHARE, "sns_place", "discover" );
	}

	private IEnumerator ClearTriggerDelay()
	{
		yield return new WaitForSeconds( 1.0f );
		mIsTrigger = false;
	}
}
