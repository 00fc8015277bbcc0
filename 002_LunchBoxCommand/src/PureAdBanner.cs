/*
 * Rotates a footer ad banner through the entries from DataPureAd.GetBannerPureAdDatas, showing
 * each one on an NGUI sprite from an atlas loaded out of an asset bundle. Init must run first: it
 * loads each distinct atlas once, registers the bundles with SceneManager, shows entry 0 and reads
 * the rotation interval. After that, Update moves to the next entry once the interval has passed,
 * but only while SetIsActive(true) is in effect and there is more than one entry. A click logs the
 * ad and opens its URL. ReloadAbData hides the sprite and stops rotation until Init runs again.
 */
using UnityEngine;
using System.Collections.Generic;	// List<> を使用するのに必要

public class PureAdBanner : MonoBehaviour
{
	private UISprite mBannerSprite;
	private UISprite bannerSprite
	{
		get
		{
			// Cached on first use; Unity's overloaded null check also fetches it again if the
			// component was destroyed.
			if ( mBannerSprite == null ) { mBannerSprite = GetComponent<UISprite>(); }
			return mBannerSprite;
		}
	}
	private UIWidget mSpriteWidget;
	private UIWidget spriteWidget
	{
		get
		{
			if ( mSpriteWidget == null ) { mSpriteWidget = GetComponent<UIWidget>(); }
			return mSpriteWidget;
		}
	}
	private bool mIsInit = false;
	private	bool mIsActive	= false;
	private int mIndex = 0;
	private int mIndexMax = 0;
	private System.DateTime mStartTime;
	private DataPureAd.Data mPureAdData = null;
	/// <summary>
	/// Seconds between rotations; Init replaces it with the value from game data.
	/// </summary>
	private int mUpdateTime = 60;
	private BannerManager mBannerManager;
	private List<UIAtlas> mAtlasList = null;


	private UIAtlas getAtlas( string atlas_name )
	{
		foreach ( var atlas in mAtlasList )
		{
			if ( atlas.name == atlas_name ) { return atlas; }
		}
		return null;
	}
	
	
	public
	bool	Init( BannerManager _bannerManager )
	{
		mBannerManager = _bannerManager;
		
		// Asset Bundle から UI Atlas を all Load して SceneManager の AB Exclude に追加しておく.
		mAtlasList = new List<UIAtlas>();
		foreach ( var pureAdData in DataPureAd.GetBannerPureAdDatas() )
		{
			// Several entries can share an atlas, so the name check loads each atlas only once.
			if ( getAtlas( pureAdData.mAtlasName ) == null )
			{
				UIAtlas atlas = ABLoader.Load<UIAtlas>( pureAdData.mAbName, pureAdData.mAtlasName );
				if ( atlas != null )
				{
					mAtlasList.Add( atlas );
				}
				// Runs even when the load failed, so the bundle is registered either way.
				SceneManager.ABExcludeAdd( pureAdData.mAbName );
			}
		}
		
		bannerSprite.gameObject.SetActive( true );
		// On failure mIsInit stays false, so Update and ReloadAbData do nothing.
		if ( SetSprite( 0 ) == false ) { return false; }	// 初期設定に失敗したら false を返す.
		
		mUpdateTime = GameCtrl.GetData().mAdFooterBanner.mPureAdRotationTime;
		mIsInit = true;

		return true;
	}
	
	public
	void	ReloadAbData()
	{
		if ( mIsInit == false ) { return; }
		mIsInit = false;
		bannerSprite.gameObject.SetActive( false );
	}

	private
	bool	SetSprite( int idx )
	{
		if ( bannerSprite == null ) { return false; }	// 初期設定前.
		
		List<DataPureAd.Data> pureAdDatas = DataPureAd.GetBannerPureAdDatas();
		// Recomputed on every call, so a change to the list is picked up at the next rotation.
		mIndexMax = pureAdDatas.Count;
		if ( mIndexMax <= 0 ) { return false; }

		// Wraps past the end: with 3 entries, index 3 becomes 0.
		if ( pureAdDatas.Count <= idx ) { idx = 0; }
		
		mPureAdData = pureAdDatas[ idx ];
		UIAtlas atlas = getAtlas( mPureAdData.mAtlasName );	// 初回の呼び出しがここの前なのでここではロードしない.
		// When the entry's atlas was not loaded by Init, this returns false without changing
		// mIndex or mStartTime.
		if ( atlas == null ) { return false; }
		bannerSprite.atlas = ABLoader.Load<UIAtlas>( mPureAdData.mAbName, mPureAdData.mAtlasName );
		// The sprite inside the atlas is named after the ad id.
		bannerSprite.spriteName = mPureAdData.mAdId.ToString();
		mIndex = idx;
		// Restarts the interval that Update measures.
		mStartTime = System.DateTime.Now;
		
		// サイズを変更する.
		spriteWidget.width = mPureAdData.mSizeWidth;
		spriteWidget.height  = mPureAdData.mSizeHeight;
		
		// A display is counted only while the banner manager reports that the banner is shown.
		if ( mBannerManager.IsDispPureAdBanner() ) { AddDispCount(); }	// 表示中なら表示回数をカウント.

		return true;
	}
	
	public void Update()
	{
		if ( mIsInit == false ) { return; }
		if ( mIsActive == false ) { return; }
		if ( mIndexMax <= 1 ) { return; }
		// Uses wall-clock time, so Time.timeScale does not affect rotation; with the default of
		// 60, an entry changes after just over 60 seconds.
		if ( ( System.DateTime.Now - mStartTime ).TotalSeconds > mUpdateTime )
		{
			SetSprite( mIndex + 1 );
		}
	}

	private void OnClick()
	{
		if ( mPureAdData == null ) { return; }
		if ( mIsActive == false ) { return; }	// update が呼ばれない時はこの条件式も通らない.
		if ( string.IsNullOrEmpty( mPureAdData.mUrl ) ) { return; }
		
		// A server log is sent only when the configured flag is 1 or more, and its response is
		// ignored.
		if ( GameCtrl.GetData().mAdBannerLog >= 1 )
		{
			AdServer.RequestAdLog(
				mPureAdData.mId,
				DataPureAd.eAD_TYPE.BANNER,
				( val ) => {}
			);
		}
		TapJoyHelper.TrackEvent( "PureAdBanner", "Click", mPureAdData.mId.ToString(), string.Empty );
		MobileInsightHelper.SendEvent( MobileInsightHelper.EVENT_TYPE.EV_FOOT_BANNER );

		Application.OpenURL( mPureAdData.mUrl );
	}

	public	void	AddDispCount()
	{
		// TapJoy にカウントを追加するだけ.
		if ( mPureAdData == null || mPureAdData.mId <= 0 ) { return; }
		TapJoyHelper.TrackEvent( "PureAdBanner", "Disp", mPureAdData.mId.ToString(), string.Empty );
	}

	public
	void	SetIsActive( bool is_active ) { mIsActive = is_active; }
}
