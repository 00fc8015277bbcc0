/*
 * Runs the app's startup as a state machine that LateUpdate steps once per frame: a short frame
 * wait, an Android permission check, creating or fetching the user, an optional purchase receipt
 * send, AssetBundle download, game data fetch, matching the local and server save caches, and
 * finally GameInit. Steps that wait on the server park in STANDBY, and their callbacks write the
 * next state. Failed requests go to SERVER_ERROR with a retry popup that sets the state back to
 * the failed step, while cache clashes stop in DATA_CLASH_ERROR. The same object lazily finds and
 * caches shared UI and manager components, saves when the app pauses, and restarts the flow
 * through Reload or AppRestart.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections.Generic;


public class GlobalObject : MonoBehaviour
{
	/*
	 * 番号の若い順
	 */
	public enum eState
	{
		/// <summary>
		/// Set by AppRestart; LateUpdate holds here until a GameObject named StartScene exists,
		/// then reloads banner AssetBundle data and drops to IDLE.
		/// </summary>
		RESTART,

		IDLE,
		WAIT_FRAME,
		ANDROID_PERMISSION,
		REQ_USER_DATA,
		PURCHASE_RECEIPT_DIGESTION,
		REQ_ASSET_BUNDLE_DATA,
		WAIT_ASSET_BUNDLE_DATA,
		GET_GAME_DATA,
		CACHE_SAVE_DATA,
		RESTORE_SAVE_DATA,
		GAME_INIT,
		/// <summary>
		/// LateUpdate does nothing in this state, so the callback or popup handler that was pending
		/// when it was set must write the next state.
		/// </summary>
		STANDBY,
		/// <summary>
		/// Held while a retry popup is open; the popup's choice handler moves the flow back to the
		/// step that failed.
		/// </summary>
		SERVER_ERROR,
		/// <summary>
		/// No code in this class leaves this state; its CONTACT popup only opens the mailer.
		/// </summary>
		DATA_CLASH_ERROR,
	}

	/*
	 * 番号の若い順
	 */
	public enum eMovingState
	{
		NONE,		// 引越し手続きを行っていない
		MOVING,		// 引越し手続き中。引越しデータを出力するボタンが押下されていない
		RESTORE,	// 引越しデータの入力、または引き継ぎウィザードから進んだ
	}

	/// <summary>
	/// Holds the data-move state and password; CACHE_SAVE_DATA checks mMovingState for RESTORE, and
	/// a finished restore sets it back to NONE.
	/// </summary>
	public class MovingData
	{
		public eMovingState	mMovingState;		// 引越し状態
		public string	mPassword	= string.Empty;	// 引越しパスワード。引越し手続中・通常は空文字にしておく

		// 引越しデータのパース時に生成
		public MovingData() {}
		/// <summary>
		/// The stored int is cast straight to the enum, so 0, 1 and 2 give NONE, MOVING and
		/// RESTORE; a null password is stored as the empty string, so readers need no null check.
		/// </summary>
		public MovingData(int moving_state, string password)
		{
			mMovingState	= (eMovingState)moving_state;
			if (password == null) password = string.Empty;
			mPassword		= password;
		}
	}

	// GOOGLE PLAYの強制アプリアップデート用の公開鍵
	private const string GOOGLE_PLAY_PUBLIC_API_KEY = "YOUR_GOOGLE_PLAY_PUBLIC_KEY";

	private Atlases mAtlases;
	/// <summary>
	/// Found once as a child named Atlases of this object and then cached; the child must exist, or
	/// the GetComponent call on the missing Transform throws.
	/// </summary>
	public Atlases atlases
	{
		get
		{
			if (null == mAtlases) mAtlases = transform.FindChild("Atlases").GetComponent<Atlases>();
			return mAtlases;
		}
	}
	private UserAnnounce mUserAnnounce;
	public UserAnnounce userAnnounce
	{
		get
		{
			if (null == mUserAnnounce) mUserAnnounce = transform.FindChild("UserAnnounce").GetComponent<UserAnnounce>();
			return mUserAnnounce;
		}
	}
	private UserGacha mUserGacha;
	public UserGacha userGacha
	{
		get
		{
			if (null == mUserGacha) mUserGacha = transform.FindChild("UserGacha").GetComponent<UserGacha>();
			return mUserGacha;
		}
	}
	private CacheSave mCacheSave;
	/// <summary>
	/// Not lazy: this is null until Start assigns it from CacheSave.SetUp, so nothing may use it
	/// before Start has run.
	/// </summary>
	public CacheSave cacheSave
	{
		get { return mCacheSave; }
	}
	private SoundManager mSoundManager;
	public SoundManager soundManager
	{
		get
		{
			// Found by a scene-wide name rather than as a child of this object, then cached like
			// the others.
			if (null == mSoundManager) mSoundManager = GameObject.Find("SoundManager").GetComponent<SoundManager>();
			return mSoundManager;
		}
	}
	private LocalNotificationHelper mLocalNotification;
	public LocalNotificationHelper localNotification
	{
		get
		{
			// Taken from this same GameObject rather than from a child.
			if (null == mLocalNotification) mLocalNotification = GetComponent<LocalNotificationHelper>();
			return mLocalNotification;
		}
	}

	/// <summary>
	/// Serialized, so the current step can be watched in the Inspector; it starts at IDLE, so the
	/// first LateUpdate starts the frame wait.
	/// </summary>
	[SerializeField] private eState		m_eState			= eState.IDLE;		// ステート
	public eState							state
	{
		get { return m_eState; }
	}

	// ヘッダーパネル
	private ItemUsedRoot mItemUsedRoot;
	public ItemUsedRoot itemUsedRoot
	{
		get
		{
			if (null == mItemUsedRoot)
			{
				// The header panel is found by its full path from the scene root, and ItemUsedRoot
				// by a path below it; either name changing breaks this lookup.
				GameObject header_panel =
					GameObject.Find("/GameManager/UIRoot/Camera(30)Header/2DOpacity/Panel(30)Header");
				mItemUsedRoot = header_panel.transform.FindChild("Header/HeaderUI/ItemUsedRoot").GetComponent<ItemUsedRoot>();
			}
			return mItemUsedRoot;
		}
	}
	// ブラインドパネル
	private BlinderPanel mBlinderPanel;

	public BlinderPanel blinderPanel
	{
		get
		{
			if (null == mBlinderPanel)
			{
				mBlinderPanel =
				GameObject.Find("/GameManager/UIRoot/Camera(90)Blinder/Panel(90)Blinder").GetComponent<BlinderPanel>();
			}
			return mBlinderPanel;
		}
	}
	// アセットバンドル更新バナーパネル
	private ABDownloadManager	mAssetBundleManager;
	public ABDownloadManager assetBundleManager
	{
		get
		{
			if (null == mAssetBundleManager)
			{
				mAssetBundleManager =
					GameObject.Find("/GameManager/UIRoot/Camera(90)Blinder/Panel(88)AssetBundle")
					.GetComponent<ABDownloadManager>();
			}
			return mAssetBundleManager;
		}
	}
	// 通信中パネル
	private ConnectionPanel mConnectionPanel;
	public ConnectionPanel connectionPanel
	{
		get
		{
			if (null == mConnectionPanel)
			{
				mConnectionPanel =
				GameObject.Find("/GameManager/UIRoot/Camera(90)Blinder/Panel(85)Connection").GetComponent<ConnectionPanel>();
			}
			return mConnectionPanel;
		}
	}

	public	string		beforeSceneName;	// 前シーン
	public	string		currentSceneName;	// 現在のシーン
	public 	int			rareEggId;
	/// <summary>
	/// Set only when GAME_INIT completes and cleared by Reload and AppRestart; OnApplicationPause
	/// neither saves nor syncs while it is false.
	/// </summary>
	public bool			isInitialized;		// 初期化完了しているか
	public bool			isHomeInfoPoped;	// イベントポップアップを表示済みか
	/// <summary>
	/// Set by Reload and AppRestart and never cleared in this class; GameInit uses it to skip the
	/// Nend and iMobile setup and passes it to BannerManager.
	/// </summary>
	public bool			mReloadFlag;		//アプリ再起動リロードフラグ

	/// <summary>
	/// Starts as NONE with an empty password until InitUserData replaces it with values from the
	/// user data.
	/// </summary>
	public MovingData	mMovingData = new MovingData();


	// 引越し情報を取るための構造体
	private class ServerResMovingInfo
	{
		public int		is_moving;			// 引越し手続きを行ったことがあるか。１ならば引越し手続きを行ったことがある
		public string	result				= "FAILED";
		public string	moving_password		= string.Empty;
	}
	private	uint	mMovingInfoWwwGid;
	private	uint	mRestoreFinishWwwGid;

	//==========================
	private bool	mIsProhibitedSaved;		// 保存を禁止するか
	//==========================

	private int				wait_frame_count;		// 待機フレーム数
	/// <summary>
	/// Set only when the user chooses to open the permission screen from the popup.
	/// </summary>
	private PopupPermission	mPopupPermission;		// 権限設定画面から戻るのを待っている権限ポップアップ
	/// <summary>
	/// Static, so one guard is shared by every instance; it stops ReqUserSessionDate from
	/// overlapping session requests.
	/// </summary>
	private static bool		isReqSessionNow;		// セッション通信中か
	/// <summary>
	/// Static guard, so at most one server time sync is started at a time; only the request's
	/// callback clears it.
	/// </summary>
	private static bool		isSyncNow	= false;	// 時刻同期通信中か

	/**
	 * 落ちた理由を推測するために、「アプリ停止から大分経ってからCATCH_LOGMESSAGE_TYPE型のエラーを発生させた」場合に
	 * 次の起動でホームスタートから始めるためのロジック
	 */
	void appLogHandler (string logString, string stackTrace, LogType type)
	{
		// Only Exception and Error entries count. Once set, the flag stays true until the next
		// Awake, so every later pause skips SaveLocal.
		if (type != LogType.Exception && type != LogType.Error) return;

		mIsProhibitedSaved	= true;	// いつ呼ばれるかわからないので、変数に格納しておいて入力を受け付けないようにする
	}

	void Awake()
	{
		mIsProhibitedSaved	= false;
		// The threaded log event can call appLogHandler off the main thread, which is why the
		// handler only writes one bool.
		Application.logMessageReceivedThreaded	+= appLogHandler;

		MobileInsightHelper.Init();
	}

	// Use this for initialization
	void Start ()
	{


		Input.multiTouchEnabled	= false;
		isHomeInfoPoped	= false;

		// 端末側(個人作業時はエミュレーター側)に、バックアップ用のフォルダが無ければ作る
		if (!Directory.Exists(Constants.BackUpDataPath)) { Directory.CreateDirectory(Constants.BackUpDataPath); }

		// 端末側(個人作業時はエミュレーター側)に、キャッシュのフォルダが無ければ作る
		if (!Directory.Exists(Constants.CacheDataPath)) { Directory.CreateDirectory(Constants.CacheDataPath); }

		// 端末側(個人作業時はエミュレーター側)に、AssetBundleのCRC確認用のフォルダが無ければ作る
		if (!Directory.Exists(Constants.AbDataPath)) { Directory.CreateDirectory(Constants.AbDataPath); }

		// フルスクリーンを解除
		Screen.fullScreen	= false;


		// サウンド初期化
		soundManager.Init();
		// タッチ管理初期化
		CTouch.SetUp(gameObject, null);
		// Wwwの制御インスタンス作成
		// バージョン管理
		CWww.SetUp(gameObject, Constants.APP_VERSION.ToString());

		// cacheSave is assigned here; the CACHE_SAVE_DATA and GAME_INIT steps and the pause
		// handler all read it, and Unity runs Start before the first LateUpdate.
		mCacheSave = CacheSave.SetUp(gameObject);

		// AssetBundle管理
		ABLoader.SetUp(
			assetBundleManager.gameObject,
			Constants.AbDataPath,
			null,
			10u);

		// 静的データの読み込みを開始
		StaticDataLoader.SetUp();

		NendAdHelper.Setup().transform.parent	= transform;

		TapJoyHelper.Init();

		string platform = "Android";
		TapJoyHelper.TrackEvent("StartUp", "StartUpCount", platform, string.Empty);
	}


	/// <summary>
	/// Each call runs at most one step. A step that sends a request sets STANDBY first, so later
	/// frames do not resend it while the response is pending.
	/// </summary>
	void LateUpdate()
	{
		switch (m_eState)
		{
			case eState.RESTART:
			// ホームシーンへ遷移した事を検知して、IDLEへ戻る
				if (null != GameObject.Find("StartScene"))
				{
					m_eState	= eState.IDLE;
					BannerManager.ReloadAbData();
				}
				break;
			case eState.IDLE:
				wait_frame_count	= 10;
				m_eState			= eState.WAIT_FRAME;
				break;

			// アセットバンドルの情報を取得するため、10フレーム待機する
			case eState.WAIT_FRAME:

				// Trace: IDLE sets 10; this case sees 10, 9, down to 1 without leaving and
				// switches when it sees 0, so the switch comes on the eleventh LateUpdate after
				// IDLE.
				if (wait_frame_count <= 0)	m_eState	= eState.ANDROID_PERMISSION;
				wait_frame_count--;
				break;

			case eState.ANDROID_PERMISSION:

				// All three permissions must be granted; otherwise the flow parks in STANDBY, and
				// the popup either opens the permission screen, after which the return to the app
				// closes it and checks again, or quits.
				bool isPermit = AndroidPermission.IsPermit(
				new string[]{	AndroidPermission.AP_READ_PHONE_STATE,
								AndroidPermission.AP_WRITE_EXTERNAL_STORAGE,
								AndroidPermission.AP_GET_ACCOUNTS});
				if(isPermit == false){
					m_eState = eState.STANDBY;
					PopupPermission.Open(
						delegate(PopupPermission popup_permission) {
							mPopupPermission = popup_permission;
							AndroidPermission.OpenManageActivity();
						},
						delegate() {
							Application.Quit();
						}
						);
				}
				else{
					m_eState = eState.REQ_USER_DATA;
				}
				break;

			case eState.REQ_USER_DATA:
				// The guid file picks the request: a null or empty guid means a new user is
				// created, otherwise the existing user is fetched. Both report to InitUserData.
				g2User.mGuid	= g2User.ReadGuidFile();
				m_eState		= eState.STANDBY;

				if (string.IsNullOrEmpty(g2User.mGuid))
				{
					UserServer.ReqCreateUserData(InitUserData);
				}
				else
				{
					UserServer.ReqGetUserData(InitUserData);
				}
				break;
			// ユーザーデータが揃ったので、アイテム券の購入状況をサーバーへ送信する
			case eState.PURCHASE_RECEIPT_DIGESTION:

				m_eState	= eState.STANDBY;

				// mIsValid false means no pending receipt, so the step goes straight on to the
				// AssetBundle check.
				UserPurchase.PurchaseInfo purchaseInfo = UserPurchase.GetReceipt();
				if(purchaseInfo.mIsValid)
				{
					PurchaseServer.RequestPurchase
						(purchaseInfo.mProductId, purchaseInfo.mReceipt, purchaseInfo.mIsRegister, delegate(string res_str)
					{
						// Startup continues whether or not the send succeeds; only on success is
						// the receipt marked invalid, written, and its file deleted.
						if(BaseServer.IsSuccess(res_str))
						{
							//レシート処理終了したのでフラグオフ
							UserPurchase.SetValidReceipt(false);
							UserPurchase.WriteReceiptFile();
							UserPurchase.DeleteReceiptFile();
						}
						m_eState = eState.REQ_ASSET_BUNDLE_DATA;
					});
				} else {
					m_eState = eState.REQ_ASSET_BUNDLE_DATA;
				}
				break;
			case eState.REQ_ASSET_BUNDLE_DATA:

				// A null list means there is nothing to update; an empty but non-null list still
				// goes through StartDownload and the wait state.
				List<ABDownloadManager.ABVersion> ab_list = DataAssetBundles.GetStartupAbList();

				if (null == ab_list)
				{
					// 更新するAssetBundleが無い場合はこのステートを飛ばす
					m_eState	= eState.GET_GAME_DATA;
				}
				else
				{
					assetBundleManager.StartDownload(ab_list.ToArray());
					m_eState	= eState.WAIT_ASSET_BUNDLE_DATA;
				}
				break;

			// AssetBundleの通信待ち
			case eState.WAIT_ASSET_BUNDLE_DATA:
				{
				// Polled every frame until the manager reports finished. On failure a fixed FAILED
				// JSON string serves as the popup's response text, and a retry goes back to
				// REQ_ASSET_BUNDLE_DATA, so the list is fetched again.
				if (assetBundleManager.IsFinishDownload())
				{
					if (assetBundleManager.IsSuccessDownload())
					{
						m_eState	= eState.GET_GAME_DATA;
					}
					else
					{
					PopupConnectionError.OnChoice on_choice	= delegate(PopupConnectionError.eResult result, PopupConnectionError popup)
																{
																	m_eState	= eState.REQ_ASSET_BUNDLE_DATA;
																};
						string res_str	= "{\"result\":\"FAILED\"}";
						m_eState	= eState.SERVER_ERROR;
						PopupConnectionError.Open(
							PopupConnectionError.eType.RETRY,
							res_str,
							on_choice,
							true);
					}
				}
				}
				break;

			// ゲーム継続シリアルコードと開始時に必要な情報を取得
			case eState.GET_GAME_DATA:
				m_eState	= eState.STANDBY;

				// Success moves on to matching the save caches; failure opens a retry popup whose
				// choice reruns this whole request.
				GameDataServer.ReqGameData(g2User.mGuid, delegate(string res_str)
														{
															if (BaseServer.IsSuccess(res_str))
															{
																m_eState	= eState.CACHE_SAVE_DATA;
															}
															else
															{
				PopupConnectionError.OnChoice on_choice	= delegate(PopupConnectionError.eResult result, PopupConnectionError popup)
																{
																	m_eState	= eState.GET_GAME_DATA;
																};
																m_eState	= eState.SERVER_ERROR;
																PopupConnectionError.Open(
																	PopupConnectionError.eType.RETRY, res_str, on_choice, true);
															}
														});
				break;

			// キャッシュデータ取得・セーブデータに整合性をとり各クラスへ反映
			case eState.CACHE_SAVE_DATA:

				// 引き継ぎ中は、強制的にサーバからデータを取得する
				if (mMovingData.mMovingState == eMovingState.RESTORE)
				{
					m_eState = eState.STANDBY;

					// サーバからデータロード
					cacheSave.ReqLoadServer(delegate(string res_str)
											{
												if (BaseServer.IsSuccess(res_str))
												{
													if ( ! cacheSave.IsClashLoadServer)
													{
														m_eState	= eState.RESTORE_SAVE_DATA;
													}
													else
													{
														m_eState	= eState.DATA_CLASH_ERROR;
														PopupConnectionError.Open(
															PopupConnectionError.eType.CONTACT,
															PopupConnectionError.eErrorCode.CACHE_SAVE_DATA_CLASHED_SERVER, delegate(PopupConnectionError.eResult result, PopupConnectionError popup)
															{
																Mailer.Open();
															}, false);
													}
												}
												else
												{
				PopupConnectionError.OnChoice on_choice	= delegate(PopupConnectionError.eResult result, PopupConnectionError popup)
																{
																	m_eState	= eState.CACHE_SAVE_DATA;
																};
													m_eState	= eState.SERVER_ERROR;
													PopupConnectionError.Open(
														PopupConnectionError.eType.RETRY, res_str, on_choice, true);
												}
											});
				}
				// 通常
				else if (cacheSave.LoadLocal())
				{
					// ローカルにしかキャッシュデータが無ければ、更新を行う
					if (cacheSave.IsLocal())
					{
						// A cache that exists only locally is pushed to the server before
						// GAME_INIT; a failed push retries the whole CACHE_SAVE_DATA step, which
						// loads the local cache again.
						m_eState = eState.STANDBY;

						// サーバ保存
						cacheSave.ReqSaveServer(delegate(string res_str)
												{
													if (BaseServer.IsSuccess(res_str))
													{
														m_eState	= eState.GAME_INIT;
													}
													else
													{
				PopupConnectionError.OnChoice on_choice	= delegate(PopupConnectionError.eResult result, PopupConnectionError popup)
																		{
																			m_eState	= eState.CACHE_SAVE_DATA;
																		};
														m_eState	= eState.SERVER_ERROR;
														PopupConnectionError.Open(
															PopupConnectionError.eType.RETRY,
															res_str, on_choice, true);
													}
												});
					}
					// 両方にキャッシュデータが存在したときは、整合性を取った上で残ったデータで各データを更新する
					else
					{
						m_eState	= eState.GAME_INIT;
					}
				}
				// ローカルとサーバのキャッシュデータが存在し、整合性が合わなかったときは、エラー
				else
				{
					// LoadLocal returning false is handled as a local and server clash: the flow
					// stops, and the popup only opens the mailer.
					m_eState	= eState.DATA_CLASH_ERROR;
					PopupConnectionError.Open(
						PopupConnectionError.eType.CONTACT,
						PopupConnectionError.eErrorCode.CACHE_SAVE_DATA_CLASHED_LOCAL, delegate(PopupConnectionError.eResult result, PopupConnectionError popup)
						{
							Mailer.Open();
						}, false);
				}
				break;

			case eState.RESTORE_SAVE_DATA:

				// 引き継ぎの終了を通知する
				m_eState	= eState.STANDBY;

				// Tells the server that the restore is done, keyed by the user's guid.
				string url			= Constants.SERVER_NAME + "user/finish_restore";
				CWww.Param[] prams	=
				{
					new CWww.Param("uid",	g2User.mGuid),
				};

				// 引き継ぎが正常に終了したことを伝えるリクエストを行う

				mRestoreFinishWwwGid	= CWww.Request(url, prams, delegate(string res_str)
														{
															if (BaseServer.IsSuccess(res_str))
															{
																// Resetting to NONE means that after a Reload,
																// CACHE_SAVE_DATA takes the normal local-cache
																// branch instead of forcing another server load.
																mMovingData.mMovingState	= eMovingState.NONE;

																m_eState	= eState.GAME_INIT;
															}
															else
															{
				PopupConnectionError.OnChoice on_choice	= delegate(PopupConnectionError.eResult result, PopupConnectionError popup)
																	{
																		m_eState	= eState.RESTORE_SAVE_DATA;
																	};
																m_eState	= eState.SERVER_ERROR;
																PopupConnectionError.Open(
																	PopupConnectionError.eType.RETRY,
																	res_str, on_choice, true);
															}

															// Runs after either outcome, so the finished request
															// is released and its stored id is reset to 0.
															CWww.Kill(mRestoreFinishWwwGid);
															mRestoreFinishWwwGid	= 0;
														});
				break;
			// ゲーム開始
			case eState.GAME_INIT:
				// GameInit runs once per pass through the flow; isInitialized is set only after
				// it, and that is what lets OnApplicationPause start saving.
				GameInit();

				m_eState = eState.STANDBY;
				isInitialized = true;
				break;

			case eState.STANDBY:
			case eState.SERVER_ERROR:
			case eState.DATA_CLASH_ERROR:
				break;
			default:
				// Reached only if m_eState holds a value outside the enum, since every named state
				// has its own case.
				Debug.LogError("GlobalObject:ありえないステート");
				break;
		}
	}

	/// <summary>
	/// Applies the matched cache to the game. Consistency runs first, so the sort settings, sound
	/// volumes and other reads below come after it.
	/// </summary>
	void GameInit()
	{
		// 拡張分ローカルセーブデータがサーバ(の拡張分)の整合性の整備
		cacheSave.Consistency();

		//--------------------------------------------------------------------------------
		// キャッシュデータをゲームに反映
		//--------------------------------------------------------------------------------
		DictionaryTabGudetama.CurrentDisplayType	= cacheSave.GetDictDisplaytype();
		DictionaryTabGudetama.CurrentSortType		= cacheSave.GetDictGudeSortType();
		DictionaryTabSerif.CurrentSortType			= cacheSave.GetDictSerifSortType();
		AchievementTab.CurrentSortType				= cacheSave.GetAchieveSortType();

		// 大元バージョンの最終取得時刻をセットする
		GameVersion.SetLastCheckTime(GameCtrl.GetNowDateTime());
		// お知らせ情報の必要な変数を調整する
		InformationServer.AdjustSaveData();

		IAPHelperInit();

		// The frame rate comes from a static data constant, so StaticDataLoader, started in Start,
		// must have its data by this point.
		Application.targetFrameRate = StaticDataLoader.GetConstantById((int)Constants.eConstants.APP_FRAMERATE);

		// ステータス情報を動画選択クラスへ通知
		AdMovieSelector.InitAll();
		// アイテム券使用演出ルートの初期化
		itemUsedRoot.Init();

		// Only the first pass, with mReloadFlag false, sets up the Nend and iMobile helpers;
		// BannerManager is set up on every pass and receives the flag.
		if (!mReloadFlag)
		{
			if (null != NendAdHelper.Instance) NendAdHelper.Instance.Init();
			iMobileHelper.Init();
		}

		if (null != BannerManager.Instance) BannerManager.Instance.Init(mReloadFlag);

		soundManager.SetVolumes(cacheSave.GetConfig().mSoundVolumeBgm, cacheSave.GetConfig().mSoundVolumeSE, cacheSave.GetConfig().mSoundVolumeVoice);

		soundManager.PlayBGM("bgm_daytime", 2.0f);

		GameCtrl.Data gameCtrlData	= GameCtrl.GetData();
		// SmartBeat is added only when the game control data enables it and this object lacks the
		// component, so a GameInit after Reload adds no second copy.
		if (null != gameCtrlData && gameCtrlData.mIsEnableSmartBeat)
		{
			SmartBeat.SmartBeatBehaviour s	= gameObject.GetComponent<SmartBeat.SmartBeatBehaviour>();
			if (null == s) gameObject.AddComponent<SmartBeat.SmartBeatBehaviour>();
		}
	}

	/*
	 * IAPHelperの初期化を行う
	 */
	void IAPHelperInit()
	{
		// 商品データリストを取得
		List<DataPurchase.Data> purchase_datas = DataPurchase.GetPurchaseDatas();

		// 商品リストをGooglePlay形式で作成
		if (0 == purchase_datas.Count) return;
		// Products are de-duplicated by product id with a linear Find over the list being built,
		// keeping the first: ids A, B, A give A, B. An empty product list returns before
		// IAPHelper.SetUp, so IAPHelper is then not set up.
		List<IAPHelper.PurchaseItem> product_datas = new List<IAPHelper.PurchaseItem>();
		foreach(DataPurchase.Data purchase_data in purchase_datas)
		{
			// ｊｓｏｎでは重複したデータを返却してくることがあるので、
			// 重複するデータは追加しない
			IAPHelper.PurchaseItem purchase_item = product_datas.Find(pi => pi.mProductId == purchase_data.mProductId);
			if(purchase_item == null)
			{
				product_datas.Add(new IAPHelper.PurchaseItem(purchase_data.mProductId, null, null));
			}
		}
		IAPHelper.SetUp(gameObject, GOOGLE_PLAY_PUBLIC_API_KEY, product_datas);
	}

	/*
	 * ユーザー作成・取得通信の通信結果
	 */
	void InitUserData(string res_str)
	{
		// Callback for both the create and the fetch request from REQ_USER_DATA; that step left
		// the flow in STANDBY, so each path here sets the next state.
		if (BaseServer.IsSuccess(res_str))
		{
			if(!string.IsNullOrEmpty(g2User.mGuid))
			{
				TapJoyHelper.SetUserId(g2User.mGuid);
			}

			// The session request is sent even when the update screen is then shown.
			ReqUserSessionDate();

			// アップデートを強制する画面へ遷移
			if (GameVersion.GetAppVersion() > Constants.APP_VERSION)
			{
				// When the server reports a higher app version than this build, the update notice
				// opens and the state stays STANDBY, so startup goes no further.
				GameObject pgv_po = Resources.Load<PopupController>("Panels/PopupGameVersionUpdateNotice").OpenByChildAndGetInstance();
				pgv_po.GetComponent<PopupGameVersionUpdateNotice>().Init();

				m_eState	= eState.STANDBY;
			}
			else
			{
				g2User.Data user_data	= g2User.GetUserData();
				// The export value puts the stored moving state and password into mMovingData for
				// CACHE_SAVE_DATA; 0 after a cancel or a finished move clears it.
				if (null != user_data)
				{
					mMovingData	= new MovingData(user_data.mIsExport, user_data.mPassWord);
				}

				// 購入験収書があればサーバへ送る
				if(UserPurchase.IsReceiptFile() && UserPurchase.ReadReceiptFile())
				{
					// The receipt step runs only when the file exists and ReadReceiptFile reports
					// success; otherwise startup goes straight to the AssetBundle check.
					m_eState = eState.PURCHASE_RECEIPT_DIGESTION;
				}
				else
				{
					m_eState	= eState.REQ_ASSET_BUNDLE_DATA;
				}
			}
		}
		else
		{
			m_eState	= eState.SERVER_ERROR;

				PopupConnectionError.OnChoice on_choice	= delegate(PopupConnectionError.eResult result, PopupConnectionError popup)
			{
				// A retry returns to REQ_USER_DATA, which reads the guid file again and chooses
				// create or fetch again.
				m_eState	= eState.REQ_USER_DATA;
			};
			PopupConnectionError.Open(
				PopupConnectionError.eType.RETRY,
				res_str, on_choice, true);
		}
	}

	// ホームに戻ってくるときにトラッキングを更新する
	// またバックグラウンドに行く度に、セーブ情報を更新する
	void OnApplicationPause(bool is_pause)
	{
		// pauseが開放された時
		if(!is_pause) {
			// 通知してあるローカルプッシュ通知を全て破棄する
			// 次のPauseが来るまではローカルプッシュ通知は、来ない
			localNotification.AllNotificationClear();

			// 権限設定画面から戻ったら、ポップアップを閉じて権限を確認し直す
			if (mPopupPermission != null && m_eState == eState.STANDBY)
			{
				// This sits above the guid and isInitialized checks, so it also works during
				// startup; ANDROID_PERMISSION checks again on the next LateUpdate.
				mPopupPermission.ClosePopup();
				mPopupPermission	= null;
				m_eState			= eState.ANDROID_PERMISSION;
			}
		}

		// GUID作成前なら何もしない
		if (string.IsNullOrEmpty(g2User.mGuid)) return;
		// 初期化前なら何もしない
		if (!isInitialized) return;

		// While pausing, the steps after SaveLocal run even when it was skipped; the stored end
		// time is what the next ReqUserSessionDate reports.
		if (is_pause)
		{
			// 終了・バックグラウンドへ行く直前時
			if (true == mIsProhibitedSaved)
			{
				// ログに致命的なエラー文が吐き出されていた場合は、セーブ処理を行わない
				// これにより、次回起動時にホームスタートで始められる
				//
				// 注意：ここでSaveLocalが行われなくても、applicationPause(bool)が何度も呼ばれてしまうと
				// 何度もSaveLocalが呼ばれてしまうので注意
			}
			else
			{
				cacheSave.SaveLocal();
			}


			// 次回起動時人工ゼロ生成イベントのためにゲーム内時刻の保存をしておく
			// ゲーム内の経過時間を記憶しておく
			// ゲーム時間がズレている前に保存をしてしまうと、前回アプリ終了時から終了直前の延長に
			// ゲーム時間が経過してしまうためここより上に移動しないでください
			GameCtrl.KeepSyncTime();

			// ローカル通知を更新する
			localNotification.Refresh();
			// 次回起動時人工ゼロ生成イベントのために終了時刻を保存しておく
			cacheSave.SetAppPreviousEndTime(GameCtrl.GetNowDateTime());
			// OSによるサーバとの通信遮断対策のため、今ここで保存したほうが良い
			cacheSave.ReqSaveLocal();
		}
		// pause がアプリ起動・バックグラウンドから戻ってきたとき
		else
		{
			// サーバーの時間と自デバイスの時間のズレを調整するための同期
			// 前回の同期から指定時間経過していれば通信
			if (GameCtrl.IsSyncTime())
			{
				// isSyncNow is static and cleared only in the callback, so a resume during an
				// unfinished sync starts no second request.
				if (false == isSyncNow)
				{
				    isSyncNow = true;
					UserServer.ReqSyncServerTime(
						delegate(string res_str)
						{
							// リクエストが終わったらフラグを初期化する
							isSyncNow = false;
						});
				}
			}

			// セッション情報の更新
			ReqUserSessionDate();


		}

		// バックグラウンドでも、動画広告は同期をしておくべき
		AdMovieSelector.OnApplicationPause(is_pause);
	}

	/// <summary>
	/// Sends the previous app end time, or an empty string if none is stored, to the session log.
	/// Its callback clears the stored time, releases the guard and saves locally. After the call,
	/// isReqSessionNow is overwritten with the returned is_no_prams, so the guard's value is
	/// whatever SessionServer returned. It is called from InitUserData and on each resume.
	/// </summary>
	void ReqUserSessionDate()
	{
		if (false == isReqSessionNow)
		{
			isReqSessionNow	= true;

			// 最後にアプリを閉じていた場合はApplicationPreviousEndTimeが更新されている
			string date_s	= string.Empty;
			// DateTime.MinValue means no end time is recorded: OnApplicationPause stores a real
			// time, and this method's callback resets it to MinValue.
			if (cacheSave.GetAppPreviousEndTime() != DateTime.MinValue)
			{
				date_s	= GDUtillity.ExchangeDateTime2Str(cacheSave.GetAppPreviousEndTime());
			}

			bool is_no_prams	= SessionServer.ReqLogStartEndDate(date_s,
				delegate(string res_str)
				{
					cacheSave.SetAppPreviousEndTime(DateTime.MinValue);
					isReqSessionNow	= false;
					cacheSave.ReqSaveLocal();
				});
			isReqSessionNow	= is_no_prams;
		}
	}

	public bool IsInitialized()
	{
		return isInitialized;
	}

	/*
	 * ゲーム初期化からやり直す際に使う
	 * アセットバンドルのダウンロード部分へ戻る
	 * メンテナンス開始でタイトルに戻る際に使う
	 */
	public void Reload()
	{
		// Goes back to IDLE with no scene change, so the flow runs again from the frame wait
		// through GAME_INIT, and mReloadFlag changes what GameInit sets up.
		m_eState	= eState.IDLE;
		isInitialized = false;
		mReloadFlag = true;
	}

	/*
	 * タイトルシーンへ遷移させ、初期化処理を行わせる
	 * リロードのトリガー等に使う
	 */
	public void AppRestart()
	{
		SceneManager.Search().ChangeSceneWithAnimation("StartScene");
		// RESTART rather than IDLE, so the flow waits for StartScene to load before it starts
		// again.
		m_eState	= eState.RESTART;
		isInitialized = false;
		mReloadFlag = true;
	}

	/*
	 * ファイルを直接削除できるように
	 * デバッグシーンのユーザー初期化メニューで使っている
	 */
	public void DeleteSaveFile()
	{
		g2User.RemoveGuidFile();
		cacheSave.RemoveLocal();
	}
}
