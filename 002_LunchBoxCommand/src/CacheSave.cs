/*
 * Holds the player's local save state in one serializable Data tree and moves it between memory,
 * an encrypted compressed file and a server API. Callers reach the single component through
 * Instance after SetUp, read and change values through typed accessors, and ask for a disk write
 * with ReqSaveLocal, which Update consumes at most once per frame. LoadLocal and ReqLoadServer
 * replace the whole Data object, while SaveLocal and ReqSaveServer serialize it to JSON after
 * stamping the app version. The mIsCanSaved flag stays false until data has been created or
 * loaded, so defaults built at startup do not overwrite an existing file, and the static
 * mOldSaveJson skips disk writes whose JSON has not changed.
 */
using System.IO;
using System;
using System.Collections.Generic;
using UnityEngine;

public class CacheSave : GMonoBehaviour
{
	// ===========================================================================
	// サーバ通信
	// ===========================================================================
	private class SaveServer
	{
		/// <summary>
		/// Handle returned by CWww.Request for the save call; zero means no request is tracked, and
		/// dispose passes it to CWww.Kill.
		/// </summary>
		public uint mWwwGid;
		public BaseServer.OnFinished mOnFinished;
		public bool mIsRetry;
		public bool mIsKill;
		/// <summary>
		/// Called at the start of each ReqSaveServer so the previous request's handle, callback and
		/// flags do not carry over.
		/// </summary>
		public void Reset()
		{
			this.mWwwGid = 0;
			this.mOnFinished = null;
			this.mIsRetry = false;
			this.mIsKill = false;
		}
	}
	private SaveServer mSaveServer = new SaveServer();
	private const string SERVER_API_SAVE = "save_data/save";


	// ===========================================================================
	// サーバ通信
	// ===========================================================================
	private class LoadServer
	{
		/// <summary>
		/// Handle of the pending load request; the load callback kills it and sets it back to zero
		/// once the response has been handled.
		/// </summary>
		public uint mWwwGid;
		public BaseServer.OnFinished mOnFinished;
		/// <summary>
		/// Set by the ReqLoadServer callback when the server sent save data that could not be
		/// applied; read through IsClashLoadServer and cleared by Reset at the start of the next
		/// load.
		/// </summary>
		public bool mIsClash;
		public void Reset()
		{
			this.mWwwGid = 0;
			this.mOnFinished = null;
			this.mIsClash = false;
		}
	}
	private LoadServer mLoadServer = new LoadServer();
	private const string SERVER_API_LOAD = "save_data/load";

	// ロードサーバやセーブサーバで使用する，レスポンス用構造体
	class	recieveDataLoadServer
	{
		/// <summary>
		/// Only save_data and save_compress are read by ReqLoadServer; success is judged on the raw
		/// response by BaseServer.IsSuccess, not on this field.
		/// </summary>
		public	string	result		= "FAILED";				// リザルト(ここだけは, 必ず定義される. "OK"で成功)
		public	string	app_ver		= string.Empty;			// アプリバージョン
		public	string	save_data	= string.Empty;			// セーブデータ
		public	string	save_compress = string.Empty;		// 圧縮したセーブデータ
	}



	// ===========================================================================
	// ファイル制御
	// ===========================================================================
	private const string SAVE_FILE = "cache_save.dat";
	/// <summary>
	/// Used both by EncryptString in SaveLocal and by the first DecryptString attempt in LoadLocal,
	/// so files written with one value can only be decrypted by that same value.
	/// </summary>
	private const string SAVE_KEY = "YOUR_ENCRYPTION_KEY";
	/// <summary>
	/// Forgets the last written JSON so the next SaveLocal writes the file even when the data is
	/// unchanged; mOldSaveJson is static, so this affects every instance.
	/// </summary>
	void	clearCacheSaveLocal() { mOldSaveJson = string.Empty; }

	// ===========================================================================
	// ユーザデータセーブ構造体
	// ===========================================================================
	[System.Serializable]
	public class Data
	{
		// ゲーム設定系
		public string	mAppVersion					= Constants.APP_VERSION.ToString();			// アプリバージョン
		public bool		mIsAcceptAgreement			= false;									// 利用規約に同意済み
		/// <summary>
		/// Time fields are kept as strings made by GDUtillity.ExchangeDateTime2Str and turned back
		/// into DateTime by the accessors further down; DateTime.MinValue is the default for every
		/// one of them.
		/// </summary>
		public string	mAppPreviousEndTime			= cExchgDateTimeToString( DateTime.MinValue );// 再開時用 前回の終了時間
		public string	mDailyAchieveNewCtrlTime	= cExchgDateTimeToString( DateTime.MinValue );// デイリーの達成状況新仕様の開始時間
		/// <summary>
		/// Null until SetLunchBox stores one, so GetLunchBox can return null on fresh data.
		/// </summary>
		public LunchBox mLunchBox					= null;										// お弁当インスタンス
		// プレイログ系
		public string	mSmokeLastEggTapTime		= cExchgDateTimeToString( DateTime.MinValue );// スモーク用 最後にエッグをタップした時間
		// 広告系
		public string	mLastInterstitialTime		= cExchgDateTimeToString( DateTime.MinValue );// 最後にインタースティシャル広告を表示した時間
		public string	mRouletteAdMovieTime		= cExchgDateTimeToString( DateTime.MinValue );// ルーレット広告動画利用可能時間（これ以上に過ぎていれば利用可能）
		/// <summary>
		/// One time string per popup banner index; the constructor fills four entries, and that
		/// count bounds the indexes SetPopupBannerTimes and GetPopupBannerTimes accept.
		/// </summary>
		public List<string>	mPopupBannerTimeLists	= new List<string>();						// ポップアップバナーごとの表示時間

		/// <summary>
		/// Fills the banner list with four MinValue time strings so indexes 0 to 3 are valid on new
		/// data.
		/// </summary>
		public Data ()
		{
			// 各時間変数 (string 型の時間) を初期化
			this.mPopupBannerTimeLists.Clear();
			for (int i=0; i < 4; i++) {
				this.mPopupBannerTimeLists.Add ( cExchgDateTimeToString( DateTime.MinValue ) );
			}
		}

		// 各プレイ時のガラポン獲得量
		public class PlayLog
		{
			/// <summary>
			/// The GP fields are summed by GetNowTotalGP and GetClientTotalGP; each Count field
			/// goes up once per AddGpPlayLog call of the matching kind.
			/// </summary>
			public int mTapGP;																		// GP獲得タップによるガラポン獲得量
			public int mVoiceGp;																	// ボイスによるガラポン獲得量
			public int mSpVoiceGp;																	// スペシャルボイスによるガラポン獲得量
			public int mSoySauceGP;																	// 醤油さしによるガラポン獲得量
			public int mSmokeGP;																	// スモークによるガラポン獲得量

			public int mTapCount;																	// GP獲得タップ回数
			public int mVoiceCount;																	// ボイス再生回数
			public int mSpVoiceCount;																// スペシャルボイス再生回数
			public int mSoySauceCount;																// 醤油さし回数
			public int mSmokeCount;																	// スモーク回数
		};

		/// <summary>
		/// Replaced as a whole by ClearPlayLog and serialized on its own by GetPlayLogInJson.
		/// </summary>
		public PlayLog mPlayLog = new PlayLog();													// プレイログ

		// キーバリュー構造
		// public: 入れ子で宣言できないので、仕方なくパブリック
		// 	Dctionary にすると JSON化に失敗するので、暫定対処
		public class KeyValue
		{
			/// <summary>
			/// Matched by exact string comparison in a linear search; GetFlagValue treats a missing
			/// key as 0.
			/// </summary>
			public string	mKey = string.Empty;
			public int		mValue;
		}
		/// <summary>
		/// SetFlagValue and AddFlagValue update an existing entry instead of adding a second one,
		/// so the first entry with a key is the one that is read and written.
		/// </summary>
		public List<KeyValue>	mFlagLists			= new List<KeyValue>();							// フラグの値リスト
		/// <summary>
		/// Kept free of duplicates by the Contains check in AddDictionarySerif.
		/// </summary>
		public List<int>		mDictionarySerifLists = new List<int>();							// 図鑑に追加されたセリフIDリスト


		// アナウンス構造
		// public: 入れ子で宣言できないので、仕方なくパブリック
		public class Announce
		{
			public	Announce() {}
			public	Announce( eAnnounceType type, int id ){ this.mType = type; this.mId = id; }
			public CacheSave.eAnnounceType mType = eAnnounceType.COOK_ITEM;
			public int mId;
		};

		// お弁当構造
		public class LunchBox
		{
			// 食品
			public class Food
			{
				public int				mId;				// ユニークID
				public int				mType;				// 配置するレイヤーの種類 ( data_translate2.xls / FoodDepth.cs 参照 )
				public int				mCategory;			// 食品の種類   ( ( data_translate2.xls / FoodCategory.cs 参照 )
				public float			mPixelRectW;		// サイズ調整するための、食品素材のテクスチャサイズ
				public float			mPixelRectH;

				public float			mScaleMin = 1.0f;	// 現在の画像サイズに応じて、座標補正を行う為の最近値
				public float			mScaleMax = 1.0f;	// 現在の画像サイズに応じて、座標補正を行う為の最大値
				public float			mScale    = 1.0f;	// 現在の画像サイズに応じて、座標補正を行う為の拡大率

				public int				mDepth;				// sprite の depth
				public	float			mPosX;				// 座標 X
				public	float			mPosY;				// 座標 Y
				public	float			mRot;				// 角度
			};

			public class Data
			{
				public int				mSlotId;			// 何番目のスロットで再生したかという判別に利用する, IDではなく Indexを入れる
				public int				mBoxId;				// 弁当箱 の ID
				public string			mSaveTime		= string.Empty;	// セーブした時間
				public string			mName			= string.Empty;	// [未使用]お弁当の名前
				public List<Food>		mFoodLists		= new List<Food>();	// 食品リスト
			};

			//	お弁当占い用の変数
			public int mDivinationId;							// お弁当占いに利用するID(0-3)
			public string mDivinationTime	= string.Empty;		// お弁当占いに利用するした時間 ( 日\時間\分\秒 )

			// お弁当の運勢 定数版
			public int mFortuneLastId;							// お弁当占いの運勢結果
			public int mFortuneLastConstansId;					// お弁当占いの運勢結果 定数ID版
			public string mFortuneLastDay = string.Empty;		// お弁当占いの最終日

			public int mOutSizeCount;							// お弁当画面外に移動したアイテム数
			public int mBoxId;									// [未使用]お弁当箱 の ID

			// 保存スロットデータ
			public List<Food> mFoodLists = new List<Food>();	// サーバから受け取ったお弁当キャッシュ
			public List<Data> mDataLists = new List<Data>();	// 保存スロット
			public int mSaveSlotOpenLevel;						// 開いているスロット数 ※ 0番スロットは常時開いている
		};

		// 各設定値
		public class Config
		{
			public float mSoundVolumeBgm	= 1.0f;												// おとボリューム [0.0f ～ 1.0f]
			public float mSoundVolumeSE		= 1.0f;												// おとボリューム [0.0f ～ 1.0f]
			public float mSoundVolumeVoice	= 1.0f;												// おとボリューム [0.0f ～ 1.0f]
			public bool  mIsLocalNotification = true;											// ローカル通知  ※ 起動時のデフォルト値
		}
		public class PlayTV
		{
			public int	mRestNum;																// 残り再生可能回数
			public string	mViewingTime = cExchgDateTimeToString( DateTime.MinValue );			// 視聴時間（次に視聴可能になる時間）
		};
		/// <summary>
		/// 隠しコマンド：GP大的な ※ やりくりにはん (2019/04/30現在)
		/// </summary>
		public class HideSeek
		{
			public int	mAppearRate;															// 出現率
			public string	mLastAppearTime		= cExchgDateTimeToString( DateTime.MinValue );	// 最後に演出が出た時間
			public string	mLastLotteryTime	= cExchgDateTimeToString( DateTime.MinValue );	// 最後に演出(抽選)が出た時間
			public string	mLastChangeTime		= cExchgDateTimeToString( DateTime.MinValue );	// 最後に別グデタマに変わった時間
		};
		/// <summary>
		/// 並び替え
		/// </summary>
		public class SortType
		{
			public DictionaryTabGudetama.eDisplaytype	mDictDisplaytype	= DictionaryTabGudetama.eDisplaytype.List;		// Dict デグだまの表示方
			public DictionaryTabGudetama.eSortType		mDictGudeSortType	= DictionaryTabGudetama.eSortType.Number;		// Dict デグだまの並び順
			public DictionaryTabSerif.eSortType			mDictSerifSortType	= DictionaryTabSerif.eSortType.Number;			// Dict セリフの並び順
			public AchievementTab.eSortType				mAchieveSortType	= AchievementTab.eSortType.NUMBER;				// Achieve スタンダードの並び順
		};
		/// <summary>
		/// イベント進捗
		/// </summary>
		public class EventProgress
		{
			public	 EventProgress(){}
			/// <summary>
			/// Stores the arguments as given; SetEventProgress and SetEventPoint pass 0 for a point
			/// or gacha number they were not given.
			/// </summary>
			public	 EventProgress( int event_id, int reward_type, int state, long point, int gacha_no )
			{
				this.mEventId = event_id;
				this.mState   = state;
				this.mPoint   = point;
				this.mGachaNo = gacha_no;
				this.mRewardType = reward_type;
			}
			public int  mEventId;																// 該当のイベントID
			public int	mState;																	// ステータス [0:開始前 1：解放済み 2:完了 仕様変更につき 2 以降は利用なし]
			public long	mPoint;																	// 保有ポイント数
			public int	mGachaNo     = 0;														// ガチャのレア確率ID (何回ガシャするかで変わる)
			/// <summary>
			/// Together with mEventId this forms the lookup key used by every event accessor;
			/// GetEventGachaNo only looks at entries whose reward type is 1.
			/// </summary>
			public int	mRewardType  = 1;	// 報酬タイプ [0:無し, 1:イベントガチャポイント, 2:フェイズ報酬ポイント]
		};
		/// <summary>
		/// An entry is added by the first Set call for an event id and reward type pair and is
		/// never removed by this class.
		/// </summary>
		public List<EventProgress> mEventProgressLists = new List<EventProgress>();				// イベント攻略 進捗状況 一覧
		/// <summary>
		/// パネルフリップ
		/// </summary>
		public class PanelFlip
		{
			public bool	mIsValid;																// このゲームが有効か
			public int	mFlipCountMax;															// 表裏をひっくり返せる最大回数
			public int	mFlipCountNow;															// めくった回数
			public int	mGameScore;																// ゲームのスコア (＋残り回数 - 経過ターン数)
			public List<int> mSequenceDataLists	= new List<int>();								// 挙動を事前に決めておく(裏と表の組み合わせ計2^18通り)
																								// 0：表(ガラクタ以外) 1：裏(ガラクタ) 2：表(ガラクタ)
			public int		mAddScoreMulti	= 1;												// 破った時に追加するスコア倍率
			public List<int> mGameResultLists		= new List<int>();							// ゲームの結果数値一覧
																								// is_top, next_index, -1:さわれない 0:ガラクタ, 1～今設定してあるもの
			public List<int> mGameFlipLists			= new List<int>();							// ゲームの裏表切り替わるか
																								// -1:さわれない 0:表(ガラクタ以外) 1:裏(ガラクタ) 2:表(ガラクタ)
		};
		/// <summary>
		/// 調理失敗ログ
		/// </summary>
		public class CookingRetryLog
		{
			/// <summary>
			/// Lookup key for the cooking retry accessors; starts at -1 until the two-argument
			/// constructor sets it.
			/// </summary>
			public	int cookware_id = -1;
			public	int retry_count;
			public	CookingRetryLog () { }
			public	CookingRetryLog ( int _cookware_id, int _retry_count ) { cookware_id = _cookware_id; retry_count = _retry_count; }
		};

		/// <summary>
		/// Non-daily announcements only; entries of type DAILY_ACHIEVEMENT_CLEAR are routed to
		/// mDailyAnnounce instead.
		/// </summary>
		public List<Announce>	mAnnounceLists		= new List<Announce>();						// アナウンスリスト

		// デェイリーアナウンスリスト
		public class DailyAnnounce
		{
			/// <summary>
			/// Kept as a DateTime rather than a time string; IsDailyAnnounceClear compares it with
			/// the daily change time and sets it to the current time when it empties the list.
			/// </summary>
			public DateTime mDailyAnnounceDate = new DateTime(1970,1,1);
			public List<Announce> mAnnounceLists = new List<Announce>();
		}
		public DailyAnnounce mDailyAnnounce = new DailyAnnounce();	// デイリーアナウンスリスト

		// 既読ありかのデータ
		public class ReadData
		{
			public int mId;
			public bool mIsRead = false;
		}

		/// <summary>
		/// Each list holds one ReadData per id; setRead adds an entry the first time an id is set,
		/// and AdjustNewInfoRead rebuilds the info list to match a given id set.
		/// </summary>
		public List<ReadData>	mNewInfoLists		= new List<ReadData>();						// NEWアイコン表示用List
		public List<ReadData>	mNewShopLists		= new List<ReadData>();						// NEWアイコン表示用List
		public List<ReadData>	mNewCollaboLists	= new List<ReadData>();						// NEWアイコン表示用List

		/// <summary>
		/// Holds only the ids marked as read, so being in the list is what marks an id as read,
		/// unlike the ReadData lists.
		/// </summary>
		public List<int>		mNewCookEggs		= new List<int>();							// 料理完成NEWアイコン表示用List
		public Config			mConfig				= new Config();								// Config
		public PlayTV			mPlayTV				= new PlayTV();								// もぐもぐテレビ
		public HideSeek			mHideSeek			= new HideSeek();							// 隠しコマンド：GP大的な ※やりくりにはん (2019/04/30 現在)
		public SortType			mSortType			= new SortType();							// 並び順

		public PanelFlip		mPanelFlip			= new PanelFlip();							// めくる画面の状態
		public List<CookingRetryLog> mCookwareRetryLogs = new List<CookingRetryLog>();              // 調理失敗ログ
	};

	// 内部変数
	private readonly string mSavePath = Constants.BackUpDataPath + "/";								// セーブデータ(Local)保存場所
	/// <summary>
	/// Replaced as a whole by NewSaveData and setSaveString, so references to sub-objects obtained
	/// earlier, such as the one GetConfig returns, point to the old data after a load.
	/// </summary>
	private	Data mData = new Data();																// セーブする構造体
	public enum eAnnounceType
	{
		INVALID,															// 無効なアナウンス
		COOK_WARE,															// 製作鍋
		GET_RECIPE,															// レシピ獲得
		SECRET_EGG,															// 隠れグデタマ
		SYSTEM_OPEN,														// 機能解放
		EGG_LEVELUP,														// グデタマレベルアップ
		GET_ITEM,															// アイテム獲得
		SILVER_COMPLETE,													// 調理台専用ハンバーグ獲得（銀卵、どっとサイン）
		GOLD_COMPLETE,														// 調理台専用ハンバーグ獲得（金卵）
		GET_LUNCH_BOX,														// お弁当箱獲得
		ACHIEVEMENT_CLEAR,													// 達成条件クリア		これ以降は、保存不要
		SHOP_OPEN,															// ショップアイテム解放	これ以降は、保存不要
		COOK_ITEM,															// 料理台完成アイテム	これ以降は、保存不要
		SILVER_EGG_EXCHANGE,												// 銀卵交換不可			これ以降は、保存不要
		DAILY_ACHIEVEMENT_CLEAR,											// デイリー達成条件クリア
		DAILY_ACHIEVEMENT_OPEN,												// デイリーチャレンジ解放
		CLEAR_LINK_FOUNDATION,												// フォロー系アカウントへの登録
	};

	/// <summary>
	/// Set by SetUp and cleared in dispose; the static GetPlayLogInJson and ClearPlayLog reach the
	/// data through it.
	/// </summary>
	private static CacheSave mInstance = null;															// インスタンス
	public 	 static CacheSave Instance { get { return mInstance; } }


    // ===========================================================================
    // 内部関数
    // ===========================================================================
	private static string	cExchgDateTimeToString( DateTime date_time )
	{
		// Every time field passes through these two helpers, so all stored times share one string
		// format.
		return	GDUtillity.ExchangeDateTime2Str( date_time );
	}
	private static DateTime cExchgStringToDateTime( string str_time )
	{
		return	GDUtillity.ExchangeStr2DateTime( str_time );
	}

    // ===========================================================================
    /**
     * \brief	データを初期化するが 保存はしない
     */
    private void NewSaveData()
	{
		// The default data is marked savable, so the next SaveLocal writes it over any file that
		// exists.
		this.mData = new Data();
        this.mIsCanSaved = true;
    }
	// ===========================================================================
	/**
	 * \brief	データをJson形式の文字列で取得
	 */
	private string GetSaveString()
	{
		// Stamps the running app version so both local and server saves record it; this changes
		// mData as a side effect.
		this.mData.mAppVersion = Constants.APP_VERSION.ToString();	// アプリバージョンも保存

		return	MiniJsonWrapper.ToJson( this.mData );
    }
    // ===========================================================================
    /**
     * \brief	Json形式の文字列から データをセットする
     */
    private	bool setSaveString( string save_json )
	{
		Data	tmp_data = null;
		try{
		                                                                    // A parse exception is logged and then handled like
		                                                                    // a null result below.
		                                                                    tmp_data = MiniJsonWrapper.ToObject<Data>( save_json );
		}
		catch ( System.Exception e )
		{ Debug.LogWarning( "CacheSave/setSaveString MiniJsonWrapper.ToObject failed. exception=[" + e.ToString() + "]" ); }

		//	データが不正
		if ( tmp_data == null )
		{return false; }

		// Only a successful parse replaces mData; on failure the previous data stays in place and
		// mIsCanSaved keeps its old value.
		this.mData = tmp_data;
		this.mIsCanSaved = true;

		return true;
    }
    // ===========================================================================
    /**
     * \brief	Json形式の文字列と同じ文字列生成されるかで判定
     */
    private	bool isSaveString( string save_json )
	{
		Data	tmp_data = null;
		try{
		                                                                    // Parses only to test the format and throws the
		                                                                    // result away, so LoadLocal parses a valid string
		                                                                    // twice, here and in setSaveString.
		                                                                    tmp_data = MiniJsonWrapper.ToObject<Data>( save_json );
			// 変換に成功した
			if (	tmp_data != null) { return true; }
		}
		catch ( System.Exception e )
		{ Debug.Log( "CacheSave/isSaveString not save_data. exception=[" + e.ToString() + "]" ); }

		// 変換に失敗した
		return false;
    }
	// ===========================================================================
	/**
	 * \brief	初期化
	 */
	private void init()
	{
	}

	// ===========================================================================
	/**
	 * \brief	終了
	 */
	private void dispose()
	{
		// Kills both tracked requests and zeroes their handles before the instance is released.
		CWww.Kill( this.mSaveServer.mWwwGid );
		this.mSaveServer.mWwwGid = 0;

		CWww.Kill( this.mLoadServer.mWwwGid );
		this.mLoadServer.mWwwGid = 0;

		Destroy( this );
		// Clearing the static reference lets a later SetUp fetch or create a component again.
		mInstance = null;
	}

    // ===========================================================================
    // Unity関数
    // ===========================================================================
    /**
	 * \brief	起動時処理
	 */
    void Awake()
    {
        // Blocks SaveLocal until data has been created or loaded; without it the default Data from
        // the field initializer could overwrite the save file.
        this.mIsCanSaved = false;
    }
    /**
	 * \brief	更新
	 */
    void Update()
    {
		// セーブフラグ消費
		if ( mIsSaveLocal ) { SaveLocal(); mIsSaveLocal = false; }
    }
    private void OnDestroy()
	{
		this.dispose();
	}


	// ===========================================================================
	/**
	 * \brief	セットアップ
	 */
	public static CacheSave SetUp( GameObject go_parent )
	{
		// A null or destroyed parent yields null without touching the current instance.
		if ( !go_parent )
		{ return null; }

		// An existing instance is returned even if it sits on another GameObject than go_parent.
		if ( mInstance != null )
		{ return mInstance; }

		// Reuses a component already on the parent before adding one; AddComponent runs Awake,
		// which leaves mIsCanSaved false.
		mInstance = go_parent.GetComponent<CacheSave>();
		if ( !mInstance )
		{ mInstance = go_parent.AddComponent<CacheSave>(); }

		if ( mInstance != null )
		{ mInstance.init(); }

		return mInstance;
	}

	// ===========================================================================
	/**
	 * \brief	ローカルファイルが存在するかチェック
	 */
	public bool IsLocal()
	{
		// The path is the backup data folder plus the fixed file name; only existence is checked,
		// not content.
		if ( File.Exists( this.mSavePath + SAVE_FILE ) ) { return true;}
		return false;
	}

	// ===========================================================================
	/**
	 * \brief	ローカルファイルを読み込みます
	 */
	public bool LoadLocal()
	{
		//	ファイルが存在しなければ
		if ( !this.IsLocal() )
		{
			// With no file, fresh defaults become the current data, are marked savable and the
			// call reports success.
			this.NewSaveData();
			return true;
		}

		//	存在したら
		try
		{
			// The file may hold plain JSON, encrypted text or encrypted compressed text; the steps
			// below try these forms one after another.
			string tmp = File.ReadAllText( mSavePath + SAVE_FILE );
			if ( !this.isSaveString( tmp ) )
			{
				// SaveLocal compresses and then encrypts, so reading undoes it in reverse: decrypt
				// first, then decompress.
				string	tmp_d = CEncrypt.DecryptString( tmp, SAVE_KEY );
				// A null result with SAVE_KEY leads to one more decryption attempt with a second
				// key before decompression is tried.
				if ( tmp_d == null ) { tmp_d = CEncrypt.DecryptString( tmp, "" ); }		// 以前は、暗号キーを入れてなかった
				if ( this.isSaveString( tmp_d ) )
				{	tmp = tmp_d;}
				else
				{
					// 解凍してみる
					if ( string.IsNullOrEmpty( tmp_d ) )
					{
						// When decryption produced nothing, the raw file text is decompressed
						// instead.
						string tmp_c = DotNetZipHelper.DecompressString( tmp );
						// If decompression returns null, tmp keeps the raw file text and
						// setSaveString decides whether it can be used.
						if ( tmp_c != null ) { tmp = tmp_c;	}
					}else
					{
						string tmp_c = DotNetZipHelper.DecompressString( tmp_d );
						if ( tmp_c != null ) { tmp = tmp_c;	}
					}
				}
			}
			// Every form ends here; a parse failure or any exception leaves mData unchanged and
			// makes LoadLocal return false.
			if ( this.setSaveString( tmp ) ) { return true; }
		}
		catch (System.Exception e)
		{ Debug.Log( "CacheSave/LoadLocal exception=[" + e.ToString() + "]" ); }

		return false;
	}

	/// <summary>
	/// ローカルファイルに保存します
	/// </summary>
	public bool	SaveLocal()
	{
		//	セーブ予約が入っていなければ、保存をしない(上書きしない)
		if ( !this.mIsCanSaved ) { return true;}

		// Returns true without writing while nothing has been loaded or created yet.
		try{
			string save_json = this.GetSaveString();
			//	以前の保存と変わらない場合は保存しない
			if ( mOldSaveJson != save_json ) {
				// The cache is updated before the write, so if WriteAllText throws, later calls
				// skip the same JSON until it changes or clearCacheSaveLocal runs.
				mOldSaveJson = save_json;
				// Compressed first, then encrypted with SAVE_KEY; LoadLocal reverses this order.
				File.WriteAllText( mSavePath + SAVE_FILE, CEncrypt.EncryptString( DotNetZipHelper.CompressString( save_json ), SAVE_KEY ) );
			}

			return	true;
		}
		catch (System.Exception e)
		{ Debug.Log( "CacheSave/SaveLocal exception=[" + e.ToString() + "]" ); }

		return	false;
	}


	/// <summary>
	/// ローカルファイルを保存要求を出す
	/// </summary>
	public void	ReqSaveLocal() { this.mIsSaveLocal = true;}

	/// <summary>
	/// Set by ReqSaveLocal and consumed by Update, which calls SaveLocal and clears the flag, so
	/// several requests in one frame lead to a single write.
	/// </summary>
	private bool mIsSaveLocal	= false;
	/// <summary>
	/// True only after NewSaveData or a successful setSaveString; SaveLocal checks it before
	/// writing.
	/// </summary>
	private bool mIsCanSaved	= false;


	// ===========================================================================
	/**
	 * \brief	ローカルファイルを削除
	 */
	public bool	RemoveLocal()
	{
		/// 現状保存してあるデータを削除して初期状態に戻す
		if ( !this.IsLocal() ) { this.clearCacheSaveLocal(); return true; }

		try{
			// Only the file is deleted while mData stays in memory; clearing the JSON cache lets
			// the next SaveLocal recreate the file from it when saving is enabled.
			File.Delete( this.mSavePath + SAVE_FILE );
			this.clearCacheSaveLocal();
			return true;
		}
		catch(System.Exception e )
		{ Debug.Log( "SaveLoad/RemoveLocal exception=[" + e.ToString() + "]" );}
		return false;
	}

	// ===========================================================================
	/**
	 * \brief	サーバからデータを読み込んで、ローカルに保存します
	 */
	public void ReqLoadServer( BaseServer.OnFinished on_finished = null )
	{
		//	リセット
		this.mLoadServer.Reset();

		string url = Constants.SERVER_NAME + SERVER_API_LOAD;
		CWww.Param[] param =
		{
			new CWww.Param("uid", g2User.mGuid),
		};

		// The callback runs once per response and, whatever the outcome, releases the request
		// handle and then calls on_finished.
		this.mLoadServer.mWwwGid = CWww.Request( url, param, delegate( string res_str ) {
			if ( BaseServer.IsSuccess( res_str ) ) {
				// 存在するプレイヤー
				recieveDataLoadServer recieve_data = MiniJsonWrapper.ToObject<recieveDataLoadServer>( res_str );

				if ( recieve_data != null ) {
					string save_data = recieve_data.save_data;
					string save_compress = recieve_data.save_compress;
					//	圧縮されたデータがあれば解凍する
					if ( !string.IsNullOrEmpty( save_compress ) )
					{
						// Compressed data takes precedence over plain save_data when both are
						// present.
						string	tmp_s = DotNetZipHelper.DecompressString( save_compress );
						// When decompression yields nothing, save_data becomes a non-empty marker,
						// so the empty-data branch is skipped and the marker goes to setSaveString
						// instead.
						if ( !string.IsNullOrEmpty( tmp_s ) ) { save_data = tmp_s; }
						else { save_data = "Compress data clashed!!"; }
					}

					//	そもそも、サーバに保存されているデータがないパターン
					if ( string.IsNullOrEmpty( save_data ) )
					{
						// With no stored data, defaults become current and savable, but nothing is
						// written here.
						this.NewSaveData();
					}
					//	サーバに保存されているデータを正常時
					else if ( this.setSaveString( save_data ) )
					{
						// Clearing the cache makes SaveLocal write the loaded data to disk even if
						// it matches the last JSON written.
						this.clearCacheSaveLocal();
						this.SaveLocal();
					}
					//	サーバの情報が壊れている可能性
					else
					{
						// Local mData is left as it was; callers check IsClashLoadServer after
						// on_finished. Logged responses are cut to 2048 characters.
						mLoadServer.mIsClash = true;
						Debug.LogWarning( "CacheSave/ReqLoadServer data clash! result=" + ((res_str.Length>2048) ? res_str.Substring(0,2048) : res_str) );
					}
				}else {
					Debug.LogWarning( "CacheSave/ReqLoadServer failed.(data) result=" + ((res_str.Length>2048) ? res_str.Substring(0,2048) : res_str) );
				}

			} else {
				Debug.LogWarning( "CacheSave/ReqLoadServer failed. result=" + ( (res_str!=null) ? ((res_str.Length>2048) ? res_str.Substring(0,2048) : res_str) : "(null)" ) );
			}

			CWww.Kill( this.mLoadServer.mWwwGid );
			this.mLoadServer.mWwwGid = 0;

			if ( on_finished != null ) {
				// on_finished receives the raw response string for success and failure alike.
				on_finished(res_str);
			}
		} );
	}
	// サーバのデータが壊れていたか
	public bool	IsClashLoadServer { get { return this.mLoadServer.mIsClash; } }

	// ===========================================================================
	/**
	 * \brief	サーバへデータを保存します
	 */
	public void ReqSaveServer( BaseServer.OnFinished on_finished = null )
	{
		//	リセット
		this.mSaveServer.Reset();

		// Request parameters are the user id, app version, device id and the user agent as a
		// number, followed by the save body.
		List<CWww.Param> param_local = new List<CWww.Param>();
		param_local.Add( new CWww.Param("uid", g2User.mGuid) );
		param_local.Add( new CWww.Param("app_ver", Constants.APP_VERSION.ToString() ) );
		param_local.Add( new CWww.Param("device_id", SystemInfo.deviceUniqueIdentifier ) );
		param_local.Add( new CWww.Param("user_agent", ((int)Constants.GetUserAgent()).ToString() ) );

		// GetSaveString also stamps the current app version into mData before serializing.
		string	save_json = GetSaveString();
		// A game setting chooses whether the JSON is sent compressed under save_compress or as
		// plain text under save_data; ReqLoadServer accepts either form.
		if ( GameCtrl.GetData().mIsCompressCacheSaveSR )
		{
			string	tmp_d = DotNetZipHelper.CompressString( save_json );
			param_local.Add( new CWww.Param( "save_compress", tmp_d) );
		}else
		{
			param_local.Add( new CWww.Param( "save_data", save_json) );
		}

		string url = Constants.SERVER_NAME + SERVER_API_SAVE;
		this.mSaveServer.mWwwGid = CWww.Request(url,param_local.ToArray(),delegate(string res_str) {
			// A successful response changes no local state; only failures are logged.
			if (BaseServer.IsSuccess(res_str)) {
			}

			else {
				Debug.LogWarning("CacheSave/ReqSaveServer failed. res_str=" + res_str);
			}

			CWww.Kill( this.mSaveServer.mWwwGid );
			this.mSaveServer.mWwwGid = 0;

			if (on_finished != null) {
				on_finished(res_str);
			}
		});
	}

	// ===========================================================================
	/**
	 * \brief	保存データの整合性を担保する
	 */
	public void Consistency()
	{
		// Only after the tutorial is finished, the flags named for tutorial ids 0 and 1 are forced
		// to 1.
		if ( g2User.GetUserData().mIsTutorialFinish )
		{
			//	強制モの確認を一応通っていることにする
			string name;
			name = StaticDataLoader.GetTutorialFlagNameById( 0 );
			if ( !string.IsNullOrEmpty( name ) ) { this.SetFlagValue( name, 1 ); }
			//	強制ヤリすぎ注意の確認を一応通っていることにする
			name = StaticDataLoader.GetTutorialFlagNameById( 1 );
			if ( !string.IsNullOrEmpty( name ) ) { this.SetFlagValue( name, 1 ); }
		}
		//	料理台解放を通っているのに、銀グデ解放を通っていない場合は、銀グデ解放を通っていることにする
		string gudy001;
		// If the flag for tutorial id 2 is at least 1, the flag for id 13 is forced to 1 as well;
		// ids with no name are skipped.
		gudy001 = StaticDataLoader.GetTutorialFlagNameById( 2 );
		if ( !string.IsNullOrEmpty( gudy001 ) && this.GetFlagValue( gudy001 ) >= 1 )
		{
			string gudy039 = StaticDataLoader.GetTutorialFlagNameById( 13 ) ; 
			//	料理台解放を通過したのに状態がおかしい場合
			if ( !string.IsNullOrEmpty( gudy039 ) ){ this.SetFlagValue( gudy039, 1 ); }
		}
	}

    // ===========================================================================
    /**
	 * \brief	アプリバージョン
	 */
    public string	AppVersion { get { return this.mData.mAppVersion; } set { this.mData.mAppVersion = value; } }
    /**
	 * \brief	利用規約同意
	 */
    public bool		IsAcceptAgreement { get { return this.mData.mIsAcceptAgreement; } set { this.mData.mIsAcceptAgreement = value; } }
    /**
	 * \brief	再開時用 前回の終了時間
	 */
    public DateTime	GetAppPreviousEndTime() { return cExchgStringToDateTime( this.mData.mAppPreviousEndTime ); }
    public void SetAppPreviousEndTime( DateTime date_time ) { this.mData.mAppPreviousEndTime = cExchgDateTimeToString( date_time ); }

    /**
	 * \brief	デイリーの達成状況新仕様の開始時間
	 */
    public DateTime	GetDailyAchieveNewCtrlTime() { return cExchgStringToDateTime( this.mData.mDailyAchieveNewCtrlTime ); }
    public void	SetDailyAchieveNewCtrlTime( DateTime date_time ) { this.mData.mDailyAchieveNewCtrlTime = cExchgDateTimeToString( date_time ); }

    //---
    // スモーク用
    //---
	private DateTime mCachedSmokeLastEggTapTime;
	/// <summary>
	/// Upper bound used by GetCountSmokeTimeAdvent; it defaults to 0 and is not part of the saved
	/// Data, so it must be set in each session.
	/// </summary>
	private int	mSmokeSerifCountMax;
	public int SmokeSerifCountMax { get {return mSmokeSerifCountMax;} set{ mSmokeSerifCountMax = value; } }

	/// <summary>
	/// Counts voice lines earned since the last egg tap by walking the smoke voice table, which
	/// this loop expects in ascending time order.
	/// </summary>
	public int	GetCountSmokeTimeAdvent()
    {
        DateTime last_time = GameCtrl.GetNowDateTime();
        // With no stored tap time, last_time is now and the elapsed time is about zero.
        if ( !string.IsNullOrEmpty( this.mData.mSmokeLastEggTapTime ) ) { //率先して最後にエッグをタップした時間を比較
			// Year 1 means the cache still holds default(DateTime), so the stored string is parsed
			// once and reused; SetUserSmokeLastTime keeps the cache in step.
			if ( mCachedSmokeLastEggTapTime.Year == 1 ) {
				mCachedSmokeLastEggTapTime = cExchgStringToDateTime( this.mData.mSmokeLastEggTapTime );
			}
			last_time = mCachedSmokeLastEggTapTime;
        }

        //最後のエッグタップ時間 - 現在の時刻
        TimeSpan timespan = ( GameCtrl.GetNowDateTime() - last_time );
        double total_time = timespan.TotalSeconds;

        List<s_smoke_voice_time.Record> smoke_serif = StaticDataLoader.GetSmokeVoiceTimeDatas();
        int serif_count = 0;

        //最後にエッグをタップした時間からテーブルデータと照らし合わせる
        foreach ( s_smoke_voice_time.Record record in smoke_serif )
        {
            // Takes num from the last record whose time is below the elapsed seconds and stops at
            // the first that is not; with times 60, 300 and 600 giving 1, 2 and 3, an elapsed 400
            // seconds yields 2.
            if ( record.time < total_time ) serif_count = record.num;
            else break;
        }
        // Capped at SmokeSerifCountMax, so with its default of 0 no positive count gets through.
        if ( serif_count > mSmokeSerifCountMax ) serif_count = mSmokeSerifCountMax;
        return serif_count;
    }
    public void SetUserSmokeLastTime( DateTime date_time )
    {
        this.mData.mSmokeLastEggTapTime = cExchgDateTimeToString( date_time );
		// The cache is updated together with the string so the next count needs no parse.
		mCachedSmokeLastEggTapTime = date_time;
	}

	//---
	// 広告
	//---
    public DateTime GetLastInterstitialTime() { return cExchgStringToDateTime( this.mData.mLastInterstitialTime ); }
    public void SetLastInterstitialTime( DateTime date_time ) { this.mData.mLastInterstitialTime = cExchgDateTimeToString( date_time ); }
    public DateTime GetRouletteAdMovieTime() { return cExchgStringToDateTime( this.mData.mRouletteAdMovieTime ); }
    public void SetRouletteAdMovieTime( DateTime date_time ) { this.mData.mRouletteAdMovieTime = cExchgDateTimeToString( date_time ); }
    public void SetPopupBannerTimes( DateTime date_time, int idx = -1 )
    {
        // An index at or past the list length is ignored, and any negative index writes the same
        // time into every entry.
        if ( idx >= mData.mPopupBannerTimeLists.Count ) { return; }
        if ( idx < 0 ) {
            for ( int i=0; i< mData.mPopupBannerTimeLists.Count; i++ ) {
                mData.mPopupBannerTimeLists[i] = cExchgDateTimeToString( date_time );
            }
        } else {
            mData.mPopupBannerTimeLists[idx] = cExchgDateTimeToString( date_time );
        }
    }
    public DateTime GetPopupBannerTimes( int idx )
    {
        // An index out of range returns DateTime.MinValue, the same value a fresh entry holds.
        if ( idx < 0 || idx >= mData.mPopupBannerTimeLists.Count ) { return DateTime.MinValue; }
        return cExchgStringToDateTime( mData.mPopupBannerTimeLists[idx] );
    }


    //	フラグが立っているかチェック
    public int GetFlagValue( string key )
	{
		// Linear search by exact key; a missing key reads as 0, so a stored 0 and an absent key
		// look the same.
		Data.KeyValue kv = this.mData.mFlagLists.Find(
			delegate( Data.KeyValue item) {
		    	return item.mKey == key;
		    }
		);

        return ( kv==null ) ? 0 : kv.mValue;
	}
	public void	SetFlagValue ( string key, int value )
	{
		Data.KeyValue	kv = this.mData.mFlagLists.Find(
			delegate( Data.KeyValue item) {
		    	return item.mKey == key;
		    }
		);

        // Updates the first matching entry or appends a new one.
        if ( kv != null )
        {   kv.mValue = value;}
        else {
        	kv = new Data.KeyValue();
        	kv.mKey	  = key;
        	kv.mValue = value;
        	this.mData.mFlagLists.Add( kv );
        }
	}
	/// <summary>
	/// A missing key starts from 0, so adding 3 to a new key stores and returns 3, and adding 3
	/// again returns 6.
	/// </summary>
	public int	AddFlagValue ( string key, int add_value )
	{
		Data.KeyValue	kv = this.mData.mFlagLists.Find (
			delegate( Data.KeyValue item) {
		    	return item.mKey == key;
		    }
		);

        if ( kv != null )
        {   kv.mValue += add_value;}
        else {
        	kv = new Data.KeyValue();
        	kv.mKey   = key;
        	kv.mValue = add_value;
        	this.mData.mFlagLists.Add( kv );
        }
        return kv.mValue;
	}

	//	蘊蓄セリフを見たことがあるか
	public         bool IsDictionarySerif( int serif_id )				{ return this.mData.mDictionarySerifLists.Contains( serif_id ); }

	//	図鑑に蘊蓄セリフを追加する ※ 登録しているかで判定
	//	true:図鑑の登録した  false:すでに登録済み
	public		   bool AddDictionarySerif( int serif_id)				{
			// Duplicates are rejected, so the return value tells whether this call registered the
			// id.
			if ( !this.mData.mDictionarySerifLists.Contains( serif_id ) )
			{
				this.mData.mDictionarySerifLists.Add( serif_id );
				return true;
		}
		return false;
	}


	// お弁当データ
	public Data.LunchBox	GetLunchBox() { return this.mData.mLunchBox; }
	/// <summary>
	/// Null is ignored, so a stored lunch box cannot be cleared through this setter.
	/// </summary>
	public void				SetLunchBox( Data.LunchBox lunch_box ) { if ( lunch_box == null ) { return; } this.mData.mLunchBox = lunch_box; }

	// アナウンス
	public bool IsAnnounce( eAnnounceType type, int id )
	{
		// Daily-clear announcements use the daily list, which is emptied once the daily change
		// time has passed.
		if ( type == eAnnounceType.DAILY_ACHIEVEMENT_CLEAR )
		{	return this.IsDailyAnnounce( type, id );}

		Data.Announce announce = this.mData.mAnnounceLists.Find(
			delegate( Data.Announce ad ){	return ( ad.mType == type && ad.mId == id ); }
		);
		return ( announce != null );
	}
	public bool AddAnnounce( eAnnounceType type, int id )
	{
		if ( type == eAnnounceType.DAILY_ACHIEVEMENT_CLEAR )
		{	return this.AddDailyAnnounce( type, id );}

		// Returns false for a type and id pair already present, keeping each pair unique in the
		// list.
		if ( this.IsAnnounce( type, id ) ) { return false; }
		this.mData.mAnnounceLists.Add( new Data.Announce( type, id ) );
		return true;
	}

	/// <summary>
	/// ６時が変更地帯になるのでその判定
	/// </summary>
	private bool IsDailyAnnounceClear()
	{
		//	変更あったのか
		DateTime change_date = StaticDataLoader.GetChangeDateTime();
		DateTime now_date    = GameCtrl.GetNowDateTime();
		//	DailyAnnounceDate の６時以降に追加されている && 今日の６時以降 ならば、クリアで描き換える
		if ( ( this.mData.mDailyAnnounce.mDailyAnnounceDate < change_date ) && ( change_date < now_date ) ) {
			this.mData.mDailyAnnounce.mAnnounceLists.Clear();
			this.mData.mDailyAnnounce.mDailyAnnounceDate = now_date;
			return true;
		}
		return false;
	}
	private bool IsDailyAnnounce( eAnnounceType type, int id )
	{
		// The reset runs as a side effect of every daily check, and a just-emptied list reports
		// the pair as not announced.
		if ( this.IsDailyAnnounceClear() ) { return false; }

		Data.Announce announce = this.mData.mDailyAnnounce.mAnnounceLists.Find(
			delegate( Data.Announce ad ){	return ( ad.mType == type && ad.mId == id ); }
		);
		return ( announce != null );
	}

	private bool AddDailyAnnounce( eAnnounceType type, int id )
	{
		if ( this.IsDailyAnnounce( type, id ) ) { return false; }
		this.mData.mDailyAnnounce.mAnnounceLists.Add( new Data.Announce( type, id ) );
		return true;
	}

	public int PopAnnounce( eAnnounceType type )
	{
		// Takes the earliest added entry of the type, removes it and returns its id, or -1 when
		// the type has none.
		List<Data.Announce> tmp_list = this.mData.mAnnounceLists.FindAll(
			delegate( Data.Announce ad ){	return ad.mType == type; }
		);
		if( tmp_list == null || tmp_list.Count == 0 )return -1;

		int id = tmp_list[0].mId;

		this.mData.mAnnounceLists.Remove( tmp_list[0] );

		return id;
	}
	public bool RemoveAnnounce( eAnnounceType type, int id )
	{
		Data.Announce announce = this.mData.mAnnounceLists.Find(
			delegate( Data.Announce ad ){	return ( ad.mType == type && ad.mId == id ); }
		);
		if ( announce == null ) { return false; }
		this.mData.mAnnounceLists.Remove( announce );
		return true;
	}

	// --------------------------------
	// 既読ありかの判定
	//　List<Data.ReadData> lists	: リスト
	//　int id						: ID
	// --------------------------------
	// 値取得
	private bool isRead( List<Data.ReadData> lists, int id )
	{
		// An id with no entry reads as unread.
		bool isResult = false;

		Data.ReadData readData = lists.Find(
			delegate( Data.ReadData rd ){	return ( rd.mId == id ); }
		);
		if ( readData != null ) {
			isResult = readData.mIsRead;
		}

		return isResult;
	}

	private bool isRead( List<int> lists, int id )
	{
		if ( lists.Contains( id ) ) {
			return true;
		}
		return false;
	}
	
	// 値設定(trueが渡されたときのみ更新をする)
	private bool setRead( List<Data.ReadData> lists, int id, bool is_read=true )
	{
		// Returns true when an entry was added or its flag changed; a missing id is added with the
		// given flag, even when that flag is false.
		bool isResult = false;

		Data.ReadData readData = lists.Find(
			delegate( Data.ReadData rd ){	return ( rd.mId == id ); }
		);
		if ( readData != null ) {
			if( readData.mIsRead != is_read )
			{
				readData.mIsRead = is_read;
				isResult = true;
			}
		}
		else
		{
			readData = new Data.ReadData ();
			readData.mId = id;
			readData.mIsRead = is_read;
			lists.Add ( readData );
			isResult = true;
		}
		return isResult;
	}

	// 値設定(trueが渡されたときのみ更新をする)
	private bool setRead( List<int> lists, int id, bool is_read=true )
	{
		// This list stores read ids only: true adds the id, false removes it, and the return says
		// whether the list changed.
		bool isResult = false;

		// trueが渡されたらリストに保存し、falseが渡されたらリストから削除
		if ( is_read ) {
			if( !lists.Contains( id ) )
			{
				lists.Add ( id );
				isResult = true;
			}
		}
		else
		{
			if( lists.Contains( id ) )
			{
				lists.Remove( id );
				isResult = true;
			}
		}
		return isResult;
	}

	// 未読取得
	private int getCountRead ( List<Data.ReadData> lists )
	{
		// Counts entries marked unread; ids never added are not counted.
		int countNoRead = 0;
		foreach ( Data.ReadData readData in lists )
		{
			if ( !readData.mIsRead ) {
				countNoRead++;
			}
		}
		return countNoRead;
	}

	// お知らせの未読数取得
	public int GetCountNewInfoRead()
	{
		return getCountRead( this.mData.mNewInfoLists );
	}

	// 要素数の調整
	private List<Data.ReadData> adjustRead( List<Data.ReadData> lists, List<int> id_lists )
	{
		// Null inputs are treated as empty lists.
		if( lists == null )
		{
			lists = new List<Data.ReadData>();
		}
		if( id_lists == null )
		{
			id_lists = new List<int>();
		}
		
		bool result = false;
		List<Data.ReadData> new_lists = new List<Data.ReadData>();
		
		// Keeps entries whose id is still listed, in their old order and with their read flag; any
		// dropped id counts as a change.
		foreach( Data.ReadData rd in lists )
		{
			if ( !id_lists.Contains( rd.mId ) ) {
				result = true;
			}
			else
			{
				new_lists.Add ( rd );
			}
		}
		
		// Appends an unread entry for each listed id not yet present, adding a repeated id once.
		// Example: entries 1 read and 2 unread with ids 2 and 3 give 2 unread and 3 unread.
		foreach( int id in id_lists )
		{
			Data.ReadData rd = new_lists.Find(
				delegate( Data.ReadData a ){	return ( a.mId == id ); }
			);
			if ( rd == null ) {
				rd = new Data.ReadData ();
				rd.mId = id;
				new_lists.Add ( rd );
				result = true;
			}
		}
		
		// Null tells the caller that nothing changed, so the existing list can be kept.
		if ( result == false ) {
			return null;
		}
		
		return new_lists;
	}

	// --------------------------------
	// NEWアイコン表示用List
	// --------------------------------
	// 値取得
	public bool IsNewInfoRead ( int id )
	{
		return this.isRead ( this.mData.mNewInfoLists, id );
	}
	// 値設定
	public bool SetNewInfoRead ( int id, bool is_read=true )
	{
		return this.setRead ( this.mData.mNewInfoLists, id, is_read );
	}
	// 要素数の調整
	public bool AdjustNewInfoRead( List<int> id_lists )
	{
		// Returns true only when the stored list was replaced.
		List<Data.ReadData> new_lists = this.adjustRead ( this.mData.mNewInfoLists, id_lists );
		if ( new_lists == null ) {
			return false;
		}
		this.mData.mNewInfoLists = new_lists;
		return true;
	}

	// --------------------------------
	// NEWアイコン表示用List
	// --------------------------------
	// 値取得
	public bool IsNewShopRead ( int id )
	{
		return this.isRead ( this.mData.mNewShopLists, id );
	}
	// 値設定
	public bool SetNewShopRead ( int id, bool is_read=true )
	{
		return this.setRead ( this.mData.mNewShopLists, id, is_read );
	}

	// --------------------------------
	// NEWアイコン表示用List
	// --------------------------------
	// 値取得
	public bool IsNewCollaboRead ( int id )
	{
		return this.isRead ( this.mData.mNewCollaboLists, id );
	}
	// 値設定
	public bool SetNewCollaboRead ( int id, bool is_read=true )
	{
		return this.setRead ( this.mData.mNewCollaboLists, id, is_read );
	}
	
	// --------------------------------
	// 料理完成NEWアイコン表示用List
	// --------------------------------
	// 値取得
	public bool IsNewCookEggRead ( int id )
	{
		return this.isRead ( this.mData.mNewCookEggs, id );
	}
	// 値設定
	public bool SetNewCookEggRead ( int id, bool is_read=true )
	{
		return this.setRead ( this.mData.mNewCookEggs, id, is_read );
	}

	// Config
	public Data.Config	GetConfig() { return this.mData.mConfig; }

	// もぐもぐテレビ
	public int		PlayTVRestNum { get { return this.mData.mPlayTV.mRestNum; }		set { this.mData.mPlayTV.mRestNum = value; } }
	public DateTime	PlayTVViewingTime { get { return cExchgStringToDateTime( this.mData.mPlayTV.mViewingTime ); }	set { this.mData.mPlayTV.mViewingTime = cExchgDateTimeToString( value ); } }

	/// <summary>
	/// 隠しコマンド：GP大的な ※やりくりにはん (2019/04/30 現在)
	/// 
	/// データ取得・変更処理
	/// </summary>
	public	int GetHideSeekAppearRate( ) 							{ return this.mData.mHideSeek.mAppearRate; }
	public	void SetHideSeekAppearRate( int appear_rate )			{ this.mData.mHideSeek.mAppearRate = appear_rate; }
	public	DateTime GetHideSeekLastAppearTime( ) 					{ return cExchgStringToDateTime( this.mData.mHideSeek.mLastAppearTime ); }
	public	void SetHideSeekLastAppearTime( DateTime date_time )	{ this.mData.mHideSeek.mLastAppearTime = cExchgDateTimeToString( date_time ); }
	public	DateTime GetHideSeekLastLotteryTime( )					{ return cExchgStringToDateTime( this.mData.mHideSeek.mLastLotteryTime ); }
	public	void SetHideSeekLastLotteryTime( DateTime date_time )	{ this.mData.mHideSeek.mLastLotteryTime = cExchgDateTimeToString( date_time ); }
	public	DateTime GetHideSeekLastChangeTime( )					{ return cExchgStringToDateTime( this.mData.mHideSeek.mLastChangeTime ); }
	public	void SetHideSeekLastChangeTime( DateTime date_time )	{ this.mData.mHideSeek.mLastChangeTime = cExchgDateTimeToString( date_time ); }

	/// <summary>
	/// 並び順
	/// 
	/// データ取得・変更処理
	/// </summary>
	public	DictionaryTabGudetama.eDisplaytype	GetDictDisplaytype( ) 						{ return this.mData.mSortType.mDictDisplaytype; }
	public	void SetDictDisplaytype( DictionaryTabGudetama.eDisplaytype displaytype )		{ this.mData.mSortType.mDictDisplaytype = displaytype; }
	public	DictionaryTabGudetama.eSortType		GetDictGudeSortType( )						{ return this.mData.mSortType.mDictGudeSortType; }
	public	void SetDictGudeSortType( DictionaryTabGudetama.eSortType sort_type )			{ this.mData.mSortType.mDictGudeSortType = sort_type; }
	public	DictionaryTabSerif.eSortType		GetDictSerifSortType( )						{ return this.mData.mSortType.mDictSerifSortType; }
	public	void SetDictSerifSortType( DictionaryTabSerif.eSortType sort_type )				{ this.mData.mSortType.mDictSerifSortType = sort_type; }
	public	AchievementTab.eSortType		GetAchieveSortType( )								{ return this.mData.mSortType.mAchieveSortType; }
	public	void SetAchieveSortType	( AchievementTab.eSortType sort_type )						{ this.mData.mSortType.mAchieveSortType = sort_type; }


	/// <summary>
	/// イベント進捗
	/// 
	/// データ取得処理
	/// </summary>
	public	int GetEventProgress	( int event_id, EventCookingPartyServer.eREWARD_TYPE reward_type)
	{
		// Entries are keyed by event id and reward type; a missing entry reads as state 0.
		int state = 0;
		Data.EventProgress event_progress	= this.mData.mEventProgressLists.Find(
			delegate( Data.EventProgress ep ) {
				return ( ep.mEventId == event_id && ep.mRewardType == (int)reward_type );
			}
		);
		if( event_progress != null ){ state = event_progress.mState; }

		return	state;
	}

	/// <summary>
	/// イベント進捗
	/// 
	/// 状態を更新
	/// </summary>
	public	bool SetEventProgress	( int event_id, EventCookingPartyServer.eREWARD_TYPE type, int state, long point = -1, int gacha_no = -1)
	{
		// is_new_event ends up true when anything changed or a new entry was created.
		bool		is_find			= false;
		bool		is_new_event	= false;

		foreach( Data.EventProgress event_progress in this.mData.mEventProgressLists )
		{
			if( event_progress.mEventId != event_id){ continue; }
			if( event_progress.mRewardType != (int) type){ continue; }
			if( event_progress.mState != state){ event_progress.mState = state; is_new_event = true; }
			// A negative point or gacha number keeps the stored value; a new entry stores 0 in its
			// place.
			if( point >= 0 && event_progress.mPoint != point ){ event_progress.mPoint = point; is_new_event = true;}
			if( gacha_no >= 0 && event_progress.mGachaNo != gacha_no ){ event_progress.mGachaNo = gacha_no; is_new_event = true;}
			is_find = true;
			break;
		}

		if( !is_find )
		{
			// Example: with no entry for event 5, setting state 1 with no point or gacha number
			// creates state 1, point 0, gacha number 0 and returns true.
			this.mData.mEventProgressLists.Add( new Data.EventProgress( event_id, (int)type, state, (point>=0 ?point:0), (gacha_no>=0 ?gacha_no:0) ) );
			is_new_event = true;
		}

		return	is_new_event;
	}

	/// <summary>
	/// イベントポイント
	///  
	/// データ取得処理
	/// </summary>
	public	long GetEventPoint	( int event_id, EventCookingPartyServer.eREWARD_TYPE type )
	{
		// A missing entry reads as 0 points.
		long point = 0;
		Data.EventProgress event_progress	= this.mData.mEventProgressLists.Find(
			delegate( Data.EventProgress ep ) {
				return ( ep.mEventId == event_id && ep.mRewardType == (int)type );
			}
		);
		if( event_progress != null ){ point = event_progress.mPoint; }

		return	point;
	}

	/// <summary>
	/// イベントポイント
	/// 
	/// 状態を更新
	/// </summary>
	public	bool SetEventPoint	( int event_id, EventCookingPartyServer.eREWARD_TYPE type, long point )
	{
		bool is_find			= false;
		bool is_new_event		= false;

		foreach( Data.EventProgress event_progress in this.mData.mEventProgressLists )
		{
			if( event_progress.mEventId != event_id){ continue; }
			if( event_progress.mRewardType != (int)type ){ continue; }
			// Unlike SetEventProgress, the point is written here even when it is negative.
			if( event_progress.mPoint != point ){ event_progress.mPoint = point; is_new_event = true; }

			is_find = true;
			break;
		}

		if( !is_find )
		{
			// A new entry starts with state 0 and gacha number 0.
			this.mData.mEventProgressLists.Add( new Data.EventProgress ( event_id, (int)type, 0, point, 0 ) );
			is_new_event = true;
		}

		return is_new_event;
	}

	/// <summary>
	/// イベントガチャNO
	///
	/// データの取得
	/// </summary>
	public	int GetEventGachaNo	( int event_id )
	{
		// Only the entry with reward type 1 is looked at; other reward types never supply a gacha
		// number here.
		int gacha_no = 0;
		Data.EventProgress event_progress	= this.mData.mEventProgressLists.Find(
			delegate( Data.EventProgress ep ) {
				return ( ep.mEventId == event_id && ep.mRewardType == 1 );	// 1:イベントガチャポイント
			}
		);
		if( event_progress != null ){ gacha_no = event_progress.mGachaNo; }

		return	gacha_no;
	}

	/// <summary>
	/// パネルフリップ
	///
	/// データの取得
	/// </summary>
	public Data.PanelFlip GetPanelFlip( ) { return this.mData.mPanelFlip; }


	/// <summary>
	/// パネルフリップの有効フラグ
	///
	/// データの取得
	/// </summary>
	public	bool IsValidPanelFlip( ) { return this.mData.mPanelFlip.mIsValid; }

	/// <summary>
	/// パネルフリップ
	///
	/// 強制的に無効にする
	/// </summary>
	public	bool SetInvalidPanelFlip( )
	{
		// Returns true only when this call turned the game from valid to invalid.
		if( !this.mData.mPanelFlip.mIsValid ) { return false; }
		this.mData.mPanelFlip.mIsValid = false;
		return true;
	}

	//---
	// 各種楽しさ指標ログ
	//---
	public CacheSave.Data.PlayLog GetPlayLog(){
		return this.mData.mPlayLog;
	}
	// 調理失敗ログ
	public int GetCookingRetryCount( int cookware_id )
	{
		CacheSave.Data.CookingRetryLog data = mData.mCookwareRetryLogs.Find(
				delegate(CacheSave.Data.CookingRetryLog log ){
				return log.cookware_id == cookware_id;
				}
				);
		// A cookware with no entry reads as 0 retries.
		if( data == null ){ return 0;}
		return data.retry_count;
	}
	public void ClearCookingRetryCount( int cookware_id )
	{
		CacheSave.Data.CookingRetryLog data = mData.mCookwareRetryLogs.Find(
				delegate(CacheSave.Data.CookingRetryLog log ){
				return log.cookware_id == cookware_id;
				}
				);
		// Zeroes the count but keeps the entry in the list.
		if( data == null ){return;}
		data.retry_count = 0;
	}
	public void SetCookingRetryCount( int cookware_id, int value = 1 )
	{
		CacheSave.Data.CookingRetryLog data = mData.mCookwareRetryLogs.Find(
				delegate(CacheSave.Data.CookingRetryLog log ){
				return log.cookware_id == cookware_id;
				}
				);
		// The first call creates the entry with value and later calls add to it; with the default
		// of 1, two calls give 2.
		if( data == null ){ mData.mCookwareRetryLogs.Add( new CacheSave.Data.CookingRetryLog( cookware_id, value ) ); }
		else{ data.retry_count += value; }
	}
	public int GetNowTotalGP(){
		// Reads the play log through globalObject.cacheSave rather than this instance, then adds
		// the user's stored GP to the five GP counters.
		CacheSave.Data.PlayLog playLog = globalObject.cacheSave.GetPlayLog();
		return g2User.GetUserData().mGp +( playLog.mTapGP + playLog.mVoiceGp + playLog.mSpVoiceGp + playLog.mSoySauceGP + playLog.mSmokeGP);
	}

	public int GetClientTotalGP()
	{
		CacheSave.Data.PlayLog playLog = globalObject.cacheSave.GetPlayLog();
		// Sum of the five GP counters only, without the user's stored GP.
		return ( playLog.mTapGP + playLog.mVoiceGp + playLog.mSpVoiceGp + playLog.mSoySauceGP + playLog.mSmokeGP );
	}

	public void AddGpPlayLogTap( int add_gp )
	{
		// Each add updates both the GP total and the matching count, then asks the header to
		// refresh its GP display.
		this.mData.mPlayLog.mTapGP += add_gp;
		++this.mData.mPlayLog.mTapCount;
		HeaderAccessor.header.ReflectGP( 0.0f, 0.5f, false );
	}
	public int GetTapCountPlayLog(){
		CacheSave.Data.PlayLog playLog = globalObject.cacheSave.GetPlayLog();
		return playLog.mTapCount;
	}

	public void AddGpPlayLogVoice( int add_gp )
	{
		this.mData.mPlayLog.mVoiceGp += add_gp;
		++this.mData.mPlayLog.mVoiceCount;
		HeaderAccessor.header.ReflectGP( -60.0f, 1.0f, true );
	}


	public void AddGpPlayLogSpVoice( int add_gp )
	{
		this.mData.mPlayLog.mSpVoiceGp += add_gp;
		++this.mData.mPlayLog.mSpVoiceCount;
		HeaderAccessor.header.ReflectGP( -60.0f, 1.0f, false );
	}

	public void AddGpPlayLogSoySauce( int add_gp, bool is_record_count = true  )
	{
		this.mData.mPlayLog.mSoySauceGP += add_gp;
		// With is_record_count false, GP is added without counting an extra soy-sauce use.
		if( is_record_count )
		{
			++this.mData.mPlayLog.mSoySauceCount;
		}
		HeaderAccessor.header.ReflectGP( 0.0f, 0.5f, false );
	}
	public int GetSoySauceCountPlayLog()
	{
		return mData.mPlayLog.mSoySauceCount;
	}
	


	public void AddGpPlayLogSmoke( int add_gp )
	{
		this.mData.mPlayLog.mSmokeGP += add_gp;
		++this.mData.mPlayLog.mSmokeCount;
		HeaderAccessor.header.ReflectGP( 0.0f, 0.5f, false );
	}


    /// <summary>
    /// Static, so the last written JSON is shared by every instance; SaveLocal compares against it
    /// and clearCacheSaveLocal empties it.
    /// </summary>
    private static string mOldSaveJson = string.Empty;

    public static string	GetPlayLogInJson()
    {
        //	インスタンスが定義されていなければ空
        if ( mInstance == null )
        { return string.Empty; }

        // Serializes only the play log, not the whole Data; without an instance, or when
        // serialization returns null, the result is an empty string.
        string json = MiniJsonWrapper.ToJson( mInstance.mData.mPlayLog );
        if ( json == null )
        { return string.Empty; }

        return json;
    }

    public static bool	ClearPlayLog()
    {
        //	インスタンスが定義されていなければ失敗
        if ( mInstance == null )
        { return false; }

        // Replaces the play log with a new one whose counters are all 0; nothing is written to
        // disk here.
        mInstance.mData.mPlayLog = new Data.PlayLog ();
        return true;
    }
}
