/*
 * Offers a rewarded ad movie for the gacha. Init stores the completed and not-completed callbacks,
 * sets the texts, loads the animation and pushes ClosePopup onto the back-button stack. The first
 * Run enables the play button and sets IDLE. Playing mutes sound, and OnMovieAdFinished restores
 * it, closing automatically only after a full view. Close fires one of the two callbacks depending
 * on whether the movie was watched to the end.
 */
using UnityEngine;

public class PopupGachaAdMovie : PopupController {

	private enum eState
	{
		INIT,		// 初期化
		IDLE,		// 何もしていない
		PLAY,		// 再生中
		CLOSE		// 閉じています
	}

	/// <summary> いまの状態 </summary>
	private eState m_eState;

	/// <summary> 再生ボタン </summary>
	private UIButton mPlayBtn;

	/// <summary> UIButton クラス </summary>
	private UIButton playBtn
	{
		get
		{
			if ( mPlayBtn == null ) {
				mPlayBtn = Common.ComponentFindChild<UIButton>( this.gameObject, "TransformObject/BtnPlayMovie" );
			}
			return mPlayBtn;
		}
	}

	/// <summary> 初期化したか </summary>
	private bool isInit = false;
	/// <summary>
	/// Set only by OnMovieAdFinished. It decides which callback Close fires and whether a SELECT_NO
	/// log is sent.
	/// </summary>
	private bool bIsMovieCompleted = false;
	/// <summary> コールバック先のメソッド </summary>
	private EventDelegate mCompletedEvent;
	private EventDelegate mInCompletedEvent;

	// ===========================================================
	// Open Close 関連

	// 開かれた
	public void Init( EventDelegate completedEvent, EventDelegate inCompletedEvent )
	{
		mCompletedEvent = completedEvent;
		mInCompletedEvent = inCompletedEvent;

		isInit = false;
		m_eState = eState.INIT;

		// Kept disabled until the first Run sets IDLE, so an early click cannot start a movie.
		playBtn.isEnabled = false;

		UILabel title = Common.ComponentFindChild<UILabel>( this.gameObject, "TransformObject/LabelTitle" );
		UILabel explain = Common.ComponentFindChild<UILabel>( this.gameObject, "TransformObject/ExplainBG/LabelExPlain" );
		UILabel stop_explan = Common.ComponentFindChild<UILabel>( this.gameObject, "TransformObject/ExplainBGMovieStop/LabelExPlain" );

		title.text = StaticDataLoader.GetCommonTextByKey( "movie_ad_gacha_title" );
		explain.text = StaticDataLoader.GetCommonTextByKey( "movie_ad_gacha_explain" );
		stop_explan.text = StaticDataLoader.GetCommonTextByKey( "movie_ad_gacha_stop_explain" );
		Common.GoFindChild( this.gameObject, "TransformObject/ExplainBGMovieStop" ).SetActive( false );

		// パーツの取得
		GameObject inst_obj = ABLoader.Load<GameObject>( "Common/admovie", "GachaAdMovie" );
		Common.GoSetParent( inst_obj, Common.GoFindChild( this.gameObject, "TransformObject/AnimParent" ) );

		// ClosePopup goes onto the back-button stack. The close button and a completed movie both
		// pop and execute it.
		BackButtonDispatcher.bTempoTemporarilyEffective = true;
		BackButtonDispatcher.Add( this.ClosePopup, false );
		HeaderAccessor.headerObject.SetActive( true );
		HeaderAccessor.headerUIObject.SetActive( true );
		HeaderAccessor.footerObject.SetActive( true );

		TapJoyHelper.TrackEvent( "GachaAdMovie", "Open", string.Empty, string.Empty );
	}

	// 再生ボタンが押されたとき
	public void OnClickPlayMovie()
	{
		if ( this.m_eState != eState.IDLE ) {
			return;
		}

		// mAdMovieLog works as a level: 1 or more logs a yes selection, and 2 or more also logs a
		// no on closing.
		if( 1 <= GameCtrl.GetData().mAdMovieLog ) {
			AdServer.MovieLogRequest( AdServer.eMOVIE_PALCE.GACHA, AdServer.eSELECT_STATE.SELECT_YES, null );
		}

		// When ads are unavailable or fail to start, ClosePopup is popped without running and the
		// popup closes directly. Close still fires the not-completed callback.
		if(AdMovieSelector.IsAdEnable() == false)
		{
			m_eState = eState.CLOSE;
			BackButtonDispatcher.bTempoTemporarilyEffective = false;
			BackButtonDispatcher.Pop();
			this.Close();
			return;
		}

		if ( !AdMovieSelector.Play( AdMovieSelector.eZone.GACHA, OnMovieAdFinished, OnAdResumed ) ) {
			m_eState = eState.CLOSE;
			BackButtonDispatcher.bTempoTemporarilyEffective = false;
			BackButtonDispatcher.Pop();
			this.Close();
			return;
		}
		m_eState = eState.PLAY;

		// All three volumes are muted for playback and restored from the saved config when the
		// movie ends.
		globalObject.soundManager.SetVolumes( 0, 0, 0 );

		TapJoyHelper.TrackEvent( "GachaAdMovie", "Play", string.Empty, string.Empty );
	}

	public void OnClickClose()
	{
		BackButtonDispatcher.PopAndExecute();
	}

	// ポップアップを閉じる
	private void ClosePopup()
	{
		// Ignored during PLAY and CLOSE, so the back button cannot close the popup mid-movie or
		// twice.
		if ( this.m_eState != eState.IDLE && this.m_eState != eState.INIT ) {
			return;
		}
		BackButtonDispatcher.bTempoTemporarilyEffective = false;
		this.m_eState = eState.CLOSE;
		this.Close();

		if ( 2 <= GameCtrl.GetData().mAdMovieLog && !this.bIsMovieCompleted ) {
			AdServer.MovieLogRequest( AdServer.eMOVIE_PALCE.GACHA, AdServer.eSELECT_STATE.SELECT_NO , null);
		}

		TapJoyHelper.TrackEvent( "GachaAdMovie", "Close", string.Empty, string.Empty );
	}

	private void MovieCompleted()
	{
		mCompletedEvent.Execute();
	}

	private void MovieInCompleted()
	{
		mInCompletedEvent.Execute();
	}

	protected void OnMovieAdFinished( bool isFinish )
	{

		MobileInsightHelper.SendEvent( MobileInsightHelper.EVENT_TYPE.EV_GACHA_ADMV_FINISH );

		// Returning to IDLE lets the player start the movie again after stopping early; the stop
		// explanation then replaces the normal one.
		m_eState = eState.IDLE;
		if ( isFinish ) {
			// 最後まで見た
			this.bIsMovieCompleted = true;
		}
		else {
			Common.GoFindChild( this.gameObject, "TransformObject/ExplainBG" ).SetActive( false );
			Common.GoFindChild( this.gameObject, "TransformObject/ExplainBGMovieStop" ).SetActive( true );

			// 途中でやめた
			this.bIsMovieCompleted = false;
		}

		// 音をもとに戻す
		this.globalObject.soundManager.SetVolumes( this.globalObject.cacheSave.GetConfig().mSoundVolumeBgm, this.globalObject.cacheSave.GetConfig().mSoundVolumeSE, this.globalObject.cacheSave.GetConfig().mSoundVolumeVoice );

		// Only a full view closes the popup automatically; after an early stop the player must
		// close it or replay.
		if ( this.bIsMovieCompleted ) {
			BackButtonDispatcher.PopAndExecute();
		}

		BannerManager.Instance.OnMoviePlay( false );
	}

	/// <summary>
	/// Resuming without pause returns to IDLE so the play button works again.
	/// </summary>
	public void OnAdResumed( bool isPause )
	{
		if( !isPause )
		{
			this.m_eState = eState.IDLE;
		}
	}

	/// <summary>
	/// One-time setup on the first frame after Init, which then sets IDLE and enables the play
	/// button.
	/// </summary>
	protected override void Run()
	{
		base.Run();
		if ( this.isInit ) {
			return;
		}

		this.isInit = true;
		this.m_eState = eState.IDLE;
		playBtn.isEnabled = true;
	}

	/// <summary>
	/// The result callback fires before the base close. Either path into Close (ClosePopup or the
	/// failure branches of OnClickPlayMovie) reports the outcome.
	/// </summary>
	public override void Close()
	{
		if( this.bIsMovieCompleted )
		{
			this.MovieCompleted();
		}
		else
		{
			this.MovieInCompleted();
		}

		base.Close();
		BackButtonDispatcher.bTempoTemporarilyEffective = false;
	}
}
