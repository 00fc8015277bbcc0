/*
 * Runs the achievement scene. Start resets the back stack to return home and shows the header and
 * footer. It then either checks client-side achievement clears, or fetches the user's achievement
 * data from the server if CheckLastGetDataTime returns false. Each of these paths sets mIsDataLoad
 * in its server callback, and Update waits for that flag and for global initialisation before
 * calling the manager's Init. One frame later IsLoaded is set, which sends the loaded messages,
 * and the state machine stays in STANDBY after that.
 */
using UnityEngine;
using System.Collections.Generic;

public class SceneAchievement : GMonoBehaviour
{
	/// <summary>
	/// Update moves through these states once per frame: LOAD, then FINISHED_LOAD, then STANDBY,
	/// where it stays.
	/// </summary>
	private enum eState
	{
		LOAD,
		FINISHED_LOAD,
		STANDBY,
	}

	private const string PATH_ACHIEVEMENT_MANAGER	= "Camera(00)Main/2DOpacity/Panel(00)back/AchievementManager";
	
	/// <summary>
	/// Starts at LOAD, the enum's zero value.
	/// </summary>
	private eState state;
	private bool isLoaded;

	/// <summary>
	/// Marks achievement data as ready; Update won't build the manager until this is true.
	/// </summary>
	private bool mIsDataLoad = false;
	
	private AchievementManager	mAchievementManager = null;
	
	// プロパティ
	private AchievementManager achievementManager{get{ if( mAchievementManager == null ){ mAchievementManager = this.transform.FindChild( PATH_ACHIEVEMENT_MANAGER ).GetComponent< AchievementManager >();	} return mAchievementManager;}}
	
	/// <summary>
	/// Setting true sends AnnounceLoaded and OnSceneLoaded before the field changes, so receivers
	/// still read false.
	/// </summary>
	public bool IsLoaded
	{
		get
		{
			return this.isLoaded;
		}
		
		set
		{
			if( value == true ){
				SendMessage( "AnnounceLoaded" );
				SendMessage( "OnSceneLoaded" );
			}
			this.isLoaded = value;
		}
	}
	
	//--------------------------------------------------------------------------------
	/* <pre>
	 * -Override-
	 * ビルトインスクリプト
	 * </pre> */
	private void Start ()
	{
		//----------------------------------------
		// 戻るスタック初期化
		BackButtonDispatcher.Clear();

		// ホームに戻る
		BackButtonDispatcher.Add( SceneHome.Boot, false );
		
		//----------------------------------------
		// HeaderにFooter情報登録
		HeaderAccessor.headerObject.SetActive( true );
		HeaderAccessor.footerObject.SetActive( true );
		HeaderAccessor.footerObject_ReloadHomeButton.SetActive( false );
		HeaderAccessor.panelObject.GetComponent< Header >().Init();
		
		//----------------------------------------
		
		// その他、クライアント条件での達成条件チェック
		// 以前の起動でクライアント条件だけの項目が全てクリアされていたらスルー
		if( UserAchieve.CheckClientClearAchieve( globalObject.cacheSave ) == true )
		{
			// This path skips the data fetch below; the server callback in checkNewClearAchieve
			// sets mIsDataLoad instead.
			checkNewClearAchieve();
			return;
		}
		
		//----------------------------------------
		// Loading前にアチーブメントデータを取得しておく
		mIsDataLoad = UserAchieve.CheckLastGetDataTime();
		// True from CheckLastGetDataTime means no fetch is made, so Update can go ahead right
		// away.
		if( mIsDataLoad == false )
		{
			ConnectionPanel.PlayRequest();
			AchieveServer.RequestUserAchieveDatas( delegate( string res_str )
			{
				// 処理終了 
				ConnectionPanel.PlayFinish();
				
				if( BaseServer.IsSuccess( res_str ) == false ){
					PopupConnectionError.Open(PopupConnectionError.eType.OK, res_str, delegate (PopupConnectionError.eResult a, PopupConnectionError b) {
						//オススメ画面から飛んだ場合も画面は必ずHomeが解放されるのでHomeにもどす
						SceneHome.Boot();
						return;
					},true);
				}
				// Set on success and on failure alike, so Update goes on to Init the manager while
				// the error popup is open.
				mIsDataLoad = true;
			});
		}
	}
	
	//--------------------------------------------------------------------------------
	/* <pre>
	 * -Override-
	 * ビルトインスクリプト
	 * </pre> */
	private void Update ()
	{
		switch( this.state )
		{
			case eState.LOAD:
				if ( globalObject.IsInitialized() && mIsDataLoad )
				{
					// Runs once, on the first frame where both conditions hold.
					achievementManager.Init();
					this.state = eState.FINISHED_LOAD;
				}
				break;
				
			case eState.FINISHED_LOAD:
				// This is its own step, so IsLoaded is set on the frame after the manager is
				// built.
				this.IsLoaded = true;
				this.state = eState.STANDBY;
				break;

			case eState.STANDBY:
				break;
		
			default:
				Debug.LogError( "ありえないステート" );
				break;
		}
	}
	
	//--------------------------------------------------------------------------------
	/* <pre>
	 * シーンが変更された時
	 * </pre> */
	private void OnSceneChanged()
	{
		globalObject.blinderPanel.inputStealer.SetActive( false );
	}
	
	/// <summary>
	/// シーンがロードされた時
	/// </summary>
	private void OnSceneLoaded()
	{
	}

	//--------------------------------------------------------------------------------
	/* <pre>
	 * 起動
	 * </pre> */
	public static void Boot()
	{
		// Changes to the scene named Achievement through the scene manager.
		SceneManager.Search().ChangeSceneWithAnimation( "Achievement" );
	}
	
	
	//--------------------------------------------------------------------------------
	/** <pre>
	 * その他、クライアント条件での達成条件チェック
	 * 起動時クリアしてたかは判定済み
	 * </pre>*/
	private void checkNewClearAchieve()
	{
		ConnectionPanel.PlayRequest();
		AchieveServer.RequestClientAchieveClear( delegate( string res_str )
		{
			// Set before the result is checked, so the scene goes on loading even when the request
			// fails.
			mIsDataLoad = true;
	
			ConnectionPanel.PlayFinish();

			if ( BaseServer.IsSuccess( res_str ) )
			{
				//クリアロジック
				List< DataAchieve.Data >	clientCheckList = DataAchieve.GetClientCheckAchieveDatas( false );
				// A null list returns before the announcement check at the end.
				if( clientCheckList == null ){
					return;
				}
				
				foreach( DataAchieve.Data data in clientCheckList )
				{
					// Each client-check achievement that is already cleared gets one announcement
					// reserved, daily or normal by its category.
					if( UserAchieve.IsAchieveClear( data.mId ) == true )
					{
						// 那智タン通知配置
						if( data.mCategory == (int)DataAchieve.eACHIEVE_CATEGORY.DAILY )
						{
							globalObject.userAnnounce.ReserveAnnounce( CacheSave.eAnnounceType.DAILY_ACHIEVEMENT_CLEAR, data.mId, 1 );
						}else{
							globalObject.userAnnounce.ReserveAnnounce( CacheSave.eAnnounceType.ACHIEVEMENT_CLEAR, data.mId, 1 );
						}
					}
				}
				
			}else{
				PopupConnectionError.Open(PopupConnectionError.eType.RETRY, res_str, delegate (PopupConnectionError.eResult a, PopupConnectionError b) {
					// Retry calls this method again, which starts a new request.
					checkNewClearAchieve();
					return;
				},true);
			}
			
			// 那智タンお告げ開始
			globalObject.userAnnounce.CheckPopupAnnounce( UserAnnounce.eAnnouncePlace.HOME );
		});
	}
}
