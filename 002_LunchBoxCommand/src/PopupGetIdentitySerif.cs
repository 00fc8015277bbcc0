/*
 * Shows a newly obtained serif (voice line) for an egg and plays it. Init fills the texts and
 * sprites, registers OnClose for the back button, blocks input and asks the server to record the
 * serif. IsFinishLoad holds opening until the response sets IDLE. FinishOpen plays the voice, and
 * Run enables the replay and close controls once it stops. FunctorCloseAR turns back on the main
 * camera that ChangeARMode turned off.
 */
using UnityEngine;
using System.Collections.Generic;

public class PopupGetIdentitySerif : PopupController
{
	PlayButtonAnimation mPlayButton = null;
	private PlayButtonAnimation playButton
	{
		get
		{
			if ( this.mPlayButton == null ) {
				this.mPlayButton = this.transform.FindChild("TransformObject/PlayButton").GetComponent<PlayButtonAnimation>();
			}
			return this.mPlayButton;
		}
	}

	Collider mCloseButton = null;
	private Collider closeButton
	{
		get
		{
			if ( this.mCloseButton == null ) {
				this.mCloseButton = this.transform.FindChild("TransformObject/ButtonClose").GetComponent<Collider>();
			}
			return this.mCloseButton;
		}
	}

	UISprite SerifSprite;
	UISprite EggSprite;

	private int voice_id;

	private enum eState
	{
		INIT,
		IDLE,
		SERVER_WAIT,
	}

	private eState mState = eState.INIT;

	bool is_play = false;

	/// <summary>
	/// On failure, the retry popup blocks input again and resends the request for the same voice
	/// id. On success, each cleared achievement of type UNKNOWN gets a clear announcement queued
	/// before the state becomes IDLE.
	/// </summary>
	private void RequestFinish( string res_str )
	{
		ConnectionPanel.PlayFinish();
		this.globalObject.blinderPanel.inputStealer.SetActive( false );

		if ( !BaseServer.IsSuccess( res_str ) ) {
			PopupConnectionError.Open(
				PopupConnectionError.eType.RETRY
				, res_str
				, ( PopupConnectionError.eResult a, PopupConnectionError b ) =>
				{
					this.globalObject.blinderPanel.inputStealer.SetActive( true );
					ConnectionPanel.PlayRequest();
					EggServer.RequestGetNewRareSerif( this.voice_id, this.RequestFinish );
				}
				, true
			);
			return;
		}
		List<DataAchieve.Data> achieveList = DataAchieve.GetAchieveDatas( DataAchieve.eACHIEVE_TYPE.UNKNOWN );
		if ( achieveList != null ) {
			achieveList.ForEach( achieve_data =>
			{
				if ( UserAchieve.IsAchieveClear( achieve_data.mId ) ) {
					this.globalObject.userAnnounce.ReserveAnnounce( CacheSave.eAnnounceType.ACHIEVEMENT_CLEAR, achieve_data.mId, 1 );
				}
			} );
		}

		this.mState = eState.IDLE;
	}

	public void Init( DataEgg.Data egg, int serif_id )
	{
		// Starts true so Run treats the voice as pending, and the close button stays disabled
		// until it finishes.
		this.is_play = true;
		this.closeButton.enabled = false;

		UILabel label = this.transform.FindChild("TransformObject/Title").GetComponent<UILabel>();
		label.text = StaticDataLoader.GetCommonTextByKey( "get_new_serif_title" );
		label = this.transform.FindChild("TransformObject/Comment").GetComponent<UILabel>();
		label.text = StaticDataLoader.GetCommonTextByKey( "get_new_serif_comment" );

		this.voice_id = serif_id;
		
		this.SerifSprite = this.transform.FindChild( "TransformObject/SerifWaku/SerifSprite" ).GetComponent<UISprite>();
		this.EggSprite = this.transform.FindChild( "TransformObject/EggSprite" ).GetComponent<UISprite>();

		this.globalObject.atlases.SetSpriteByEggId( this.EggSprite, egg.mId, Atlases.eCharaSpriteType.NORMAL );
		this.EggSprite.MakePixelPerfect();

		this.globalObject.atlases.SetSpriteBySerifId( this.SerifSprite, this.voice_id );

		BackButtonDispatcher.Add( OnClose, false );

		HeaderAccessor.footerObject.SetActive( true );

		this.mState = eState.SERVER_WAIT;
		this.globalObject.blinderPanel.inputStealer.SetActive( true );
		ConnectionPanel.PlayRequest();
		EggServer.RequestGetNewRareSerif( this.voice_id, this.RequestFinish );
	}

	protected override bool IsFinishLoad()
	{
		return this.mState == eState.IDLE;
	}

	public override void FinishOpen()
	{
		base.FinishOpen();
		// Stores whether PlayVoice started, which Run uses to detect the end of playback.
		this.is_play = this.globalObject.soundManager.PlayVoice( this.voice_id.ToString() );
	}

	/// <summary>
	/// Registered as the back action. It calls the base Close directly, so the override's home
	/// announcement check runs later in DestroySelf.
	/// </summary>
	private void OnClose()
	{
		base.Close();
		HeaderAccessor.footerObject.SetActive( false );
	}

	public void OnClickBackButton()
	{
		// Back is accepted only after the server response has set IDLE.
		if ( this.mState != eState.IDLE ) {
			return;
		}

		BackButtonDispatcher.PopAndExecute();
	}

	/// <summary>
	/// Replays only when the voice is not already playing, so presses during playback do not
	/// overlap.
	/// </summary>
	public void SaySerif()
	{
		if ( !this.globalObject.soundManager.isNowPlayingVoices( this.voice_id.ToString() ) ) {
			this.is_play = this.globalObject.soundManager.PlayVoice( this.voice_id.ToString() );
		}
	}

	public override void DestroySelf()
	{
		base.DestroySelf();
		// Guarded because globalObject or its announce manager may be gone when the popup is
		// destroyed.
		if ( this.globalObject != null && this.globalObject.userAnnounce != null ) {
			this.globalObject.userAnnounce.CheckPopupAnnounce( UserAnnounce.eAnnouncePlace.HOME );
		}
	}
	
	protected override void Run()
	{
		base.Run();

		switch ( this.mState ) {
			case eState.IDLE:
				// Fires once per playback: when a started voice stops, the replay button and close
				// button are enabled and the close sprite turns white, then is_play is cleared.
				if ( this.is_play == true && !this.globalObject.soundManager.isNowPlayingVoices( this.voice_id.ToString() ) ) {
					this.playButton.SetPlayFinish();
					this.playButton.GetComponent<Collider>().enabled = true;
					this.closeButton.enabled = true;
					this.closeButton.GetComponent<UISprite>().color = Color.white;

					this.is_play = false;
				}
				break;
			default:
				break;
		}
	}

	// 閉じた時の処理
	public override void Close()
	{
		base.Close();

		this.globalObject.userAnnounce.CheckPopupAnnounce( UserAnnounce.eAnnouncePlace.HOME );
	}

	/// <summary>
	/// Finds the main camera by its scene name and disables both rendering and its UI input;
	/// FunctorCloseAR.OnCloseAR reverses both.
	/// </summary>
	public void ChangeARMode()
	{
		GameObject camera_main = GameObject.Find( "Camera(00)Main" );
		camera_main.GetComponent<Camera>().enabled = false;
		camera_main.GetComponent<UICamera>().enabled = false;
	}
}

internal class FunctorCloseAR
{
	public void OnCloseAR()
	{
		GameObject camera_main = GameObject.Find("Camera(00)Main");
		camera_main.GetComponent<Camera>().enabled = true;
		camera_main.GetComponent<UICamera>().enabled = true;
	}
}
