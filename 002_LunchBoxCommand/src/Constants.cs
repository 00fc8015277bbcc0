/*
 * Gathers the game's shared constants in one static holder: enums used as ids and types, fixed
 * colours and numbers, and storage paths built from Unity's persistent data directory. The path
 * fields are set once, in order, when the type first initializes. The capture path properties
 * instead rebuild their string on every read from the current CacheDataPath. GetUserAgent reports
 * a fixed store value.
 */
using UnityEngine;

public sealed class Constants
{ 
	public const string STR_HTTP_JUDGE 		= "://";
	public const string STR_COLOR_HEAD 		= "[3F1D0CFF]";
	public const string STR_COLOR_BOTTOM 	= "[-]";
	public const int INITIAL_HAVE_COOK_WARE_ID 			= 1;
	public const int INITIAL_HAVE_RECIPE_ID 			= 1;
	public const int INITIAL_HAVE_EGG_DICTIONARY_ID 	= 1;

	/// <summary>
	/// The const ids above are compiled into each caller, but this static readonly value is read at
	/// run time, so changing it takes effect without rebuilding code in other assemblies.
	/// </summary>
	public static readonly int  APP_VERSION 			= 124;

	public enum eHiddenRecipeType
	{
		NOT_RECIPE					= 0,
		SILVER_COMP					= 1,
		HAVE_KITCHEN_WARE			= 2,
		HAVE_GUDETAMA				= 3,
		ACHIEVEMENT_OPEN			= 4,
		GOLD_COMP					= 5,
	}

    public enum eScrollTextId
    {
        INVALID = 0,
		FEVER_TIME					= 1,
		ROULETTE_USING_BOOST_ITEM	= 2,
		ROULETTE_SLOWER_ROULETTE	= 3,
		ROULETTE_OVERTIME			= 4,
		ROULETTE_USING_BOOST_SUPPRIZE_ITEM	= 5,
		ROULETTE_USING_SLOWER_CUBE  = 6,
    }

	public enum eConstants
	{
		FEVER_GOLDEGG_DROP_RATE		= 0,
		FEVER_SECOND				= 1,
		FEVER_TAP_GP_RATE			= 2,
		FEVER_START_RATE_BY_SMOKE_TAP = 3,
		APP_FRAMERATE 				= 4,
		BANNER_CHANGE_TIME			= 5,
		SERIF_SMOKE_ITEM_NOT_POSSESSION = 6,
		GACHA_OPEN_LEVEL	 		= 7,
		FEVER_VOICE_RATE			= 8,
		FEVER_SOY_SAUCE_RATE		= 9,
		UNIQU_SERIF_RARE_UP_VALUE	= 10,
		UNIQU_RARE_SERIF_RARE_UP_VALUE = 11,
		USER_REVIEW_POPUP_LEVEL		= 12,
		LUNCHBOX_SAVE_SLOT_NUM_DEFAULT = 13,
		LUNCHBOX_SAVE_SLOT_NUM_MAX	= 14,
		EXCHANGE_SILVER_EGG_COUNT_MAX = 15,
		CHANGE_DATE_HOUR			= 16,
		CHANGE_DATE_MINUTE			= 17,
		CHANGE_DATE_SEC				= 18,
		SOYSAUCE_HEAVEN_DISAPPEAR_SEC	= 19,
	}

	public enum eAchievementType
	{
		UNKOWN						= 0,
		MAKE_EGG_CATEGORY_COUNT		= 1,
		DICTIONARY_COMP 			= 2,
		SERIF_COMP					= 3,
		REA_SERIF_COMP				= 4,
		FOODSTUFF_USE_COUNT 		= 5,
		ACHIEVEMENT_COMP			= 6,
		LOOK_DIAGNOSTICATION		= 7,
		LUNCHBOX_MISSION			= 8,
		LUNCHBOX_FINISH				= 9,
		SELECT_GUDETAMA_MAKE_COUNT  = 10,
	}

	public enum eNotificationType
    {
        COOKING_FINISH  = 0, // h きの調理完了
        EGG_ROT         = 1, // h きの温泉たまご腐敗
		MONTHLY_BONUS   = 10,
    }

	public enum eVoiceRateType
	{
		SERIF_RATE					= 1,
		UNIQUE_RATE					= 2,
		UNIQUE_RARE_RATE			= 3,
		SMOKE_UNIQUE_RATE			= 4,
		SMOKE_IMAGE_VOICE_RATE		= 5,
		DROP_RATE					= 6,
	}

	public enum eEggSize
	{
		SMALL		= 1,
		MEDIUM		= 2,
		LARGE		= 3,
	}

	public enum ePopupBannerId
	{
		HOME		= 0,
		SHOP		= 1,
		DICTIONARY	= 2,
		ROULETTE	= 3,
		/// <summary>
		/// MAX equals the count of the four banner ids 0 through 3, so it can bound loops or array
		/// sizes over them.
		/// </summary>
		MAX			= 4,
	}

	public enum eAdNendId
	{
		INVALID 						= 0,
		AD_NEND_ID_FOOTER_IOS			= 1,
		AD_NEND_ID_FOOTER_ANDROID		= 2,
		AD_NEND_ID_HOME_INTERSTITIAL_IOS		= 3,
		AD_NEND_ID_HOME_INTERSTITIAL_ANDROID	= 4,
		AD_NEND_ID_CLOSABLE_IOS			= 5,
		AD_NEND_ID_CLOSABLE_ANDROID		= 6,
		AD_NEND_ID_NISETAMA_PRESENT_IOS		= 7,
		AD_NEND_ID_NISETAMA_PRESENT_ANDROID	= 8,
		AD_NEND_ID_APPLICATION_QUIT_ANDROID	= 9,
		AD_NEND_ID_POPUP_HOME_IOS		= 10,
		AD_NEND_ID_POPUP_HOME_ANDROID		= 11,
		AD_NEND_ID_POPUP_SHOP_IOS		= 12,
		AD_NEND_ID_POPUP_SHOP_ANDROID	= 13,
		AD_NEND_ID_POPUP_DICTIONARY_IOS		= 14,
		AD_NEND_ID_POPUP_DICTIONARY_ANDROID	= 15,
		AD_NEND_ID_POPUP_ROULETTE_IOS		= 16,
		AD_NEND_ID_POPUP_ROULETTE_ANDROID	= 17,
		AD_NEND_ID_NISETAMA_PRESENT_300x250_IOS		= 18,
		AD_NEND_ID_NISETAMA_PRESENT_300x250_ANDROID	= 19,
		AD_NEND_ID_POPUP_HOME_300x250_IOS		= 20,
		AD_NEND_ID_POPUP_HOME_300x250_ANDROID		= 21,
		AD_NEND_ID_POPUP_DICTIONARY_300x250_IOS		= 22,
		AD_NEND_ID_POPUP_DICTIONARY_300x250_ANDROID	= 23,
	
		/// <summary>
		/// POPUP_ID_MIN and POPUP_ID_MAX reuse the values of AD_NEND_ID_POPUP_HOME_IOS (10) and
		/// AD_NEND_ID_POPUP_ROULETTE_ANDROID (17). The inclusive range 10 to 17 therefore spans the
		/// eight popup ids for home, shop, dictionary and roulette on both platforms, but not the
		/// 300x250 ids from 20 to 23. Because the values are shared, turning 10 or 17 back into a
		/// name may give either alias.
		/// </summary>
		POPUP_ID_MIN 				= 10,
		POPUP_ID_MAX 				= 17,
	}

	public enum eUserAgent
	{
		UNDEFINED						= 0,
		EDITOR							= 1,
		APP_STORE						= 2,
		GOOGLE_PLAY						= 3,
		AU_MARKET						= 4,
	}

	public enum eLunchBoxObjectType
	{
		UNKNOWN							= 0,
		ALLWAYS_OPEN					= 1,
		MAKE_GUDETAMA					= 2,
		ACHIEVEMENT_CLEAR				= 3,
		SHOP_PURCHASE					= 4,
		ACHIEVEMENT_CLEAR_SHOP_PURCHASE	= 5,
		OPEN_GACHA						= 6,
		OPEN_GACHA_ONE					= 7,
	}
    public static readonly Color COLOR_BG_KITCHEN_WARE  = new Color32(239, 159, 132, 255);
    /// <summary>
    /// Color is a struct, so COOK_WARE and RECIPE hold copies of the kitchen ware colour. The
    /// Color32 bytes become 0 to 1 floats, so 239 becomes about 0.937.
    /// </summary>
    public static readonly Color COLOR_BG_COOK_WARE     = COLOR_BG_KITCHEN_WARE;
    public static readonly Color COLOR_BG_RECIPE        = COLOR_BG_KITCHEN_WARE;
    public static readonly Color COLOR_BG_USEFUL_ITEM   = new Color32(242, 219, 64, 255);
    public static readonly Color COLOR_BG_GUDETAMA      = Color.white;
    public static readonly Color COLOR_BG_LUNCH_BOX     = new Color32(248, 193, 103, 255);
	public static readonly int LUNCHBOX_BOX_INIT_ID		= 3001;
	public static readonly int GUDETAMA_RARITY_MAX		= 5;
	public const int INVALID_VALUE						= -1; 
	public static readonly float DELAY_FOODSTUFF_ENTRY_SECOND = 0.3f;
	public static readonly float LUNCH_BOX_CAPTURE_SCALE	= 0.75f;
	public static readonly double SHARE_PRESENT_TIME 	= 6;

	// パスまわり
	public static string PersistentDataPath 	= Application.persistentDataPath;
	/// <summary>
	/// These fields initialize in textual order and each reads the one above it, so with a
	/// persistent path of "/data" AbDataPath becomes "/data/Cache/Data". Moving a line above the
	/// field it reads would make it see null and yield a path like "/Cache/Data". The fields are
	/// not readonly, and assigning CacheDataPath later does not rebuild AbDataPath.
	/// </summary>
	public static string BackUpDataPath 		= PersistentDataPath + "/BackUp";
	public static string CacheDataPath 			= PersistentDataPath + "/Cache";
	public static string AbDataPath				= CacheDataPath + "/Data"; 

	public static string FLAG_COMPLETE_USER_REVIEW = "Flag_Complete_User_Review";

	/// <summary>
	/// Reads the LUNCHBOX_SERVER environment variable once, at type initialization, and falls back
	/// to the built-in address when the variable is unset.
	/// </summary>
	public static readonly string SERVER_NAME 	= System.Environment.GetEnvironmentVariable("LUNCHBOX_SERVER") ?? "http://game-server.example/";
	public static readonly int DEFAULT_EGG_ID   = 1;

	// スクリーンショットのパスまわり
	private const string CAPTURE_IMAGE_NAME_LUNCHBOX	= "lunchbox_capture.png";
	private const string CAPTURE_IMAGE_NAME_DISCOVER	= "discover_capture.png";
	private const string CAPTURE_IMAGE_NAME_DICTIONARY	= "dictionary_capture.png";
	private const string CAPTURE_IMAGE_NAME_GACHA		= "gacha_capture.png";
	private const string CAPTURE_IMAGE_NAME_HOME		= "home_capture.png";
	private const string CAPTURE_IMAGE_NAME_HIDE_SEEK	= "hide_seek.png";
	private const string CAPTURE_IMAGE_NAME_PANEL_FLIP	= "panel_flip.png";
	private const string CAPTURE_IMAGE_NAME_EXTERNAL_COLLABO	= "external_collabo.png";
	private const string CAPTURE_IMAGE_NAME_EVENT_PAGE	= "event_page.png";

	public static string lunchBoxCapturePath {
		// Each capture getter formats a fresh string on every read, so with CacheDataPath
		// "/data/Cache" this returns "/data/Cache/lunchbox_capture.png". It also follows any later
		// change to CacheDataPath.
		get { return string.Format("{0}/{1}", CacheDataPath, CAPTURE_IMAGE_NAME_LUNCHBOX);}
	}

	public static string discoverCapturePath {
		get { return string.Format("{0}/{1}", CacheDataPath, CAPTURE_IMAGE_NAME_DISCOVER);}
	}

	public static string dictionaryCapturePath {
		get { return string.Format("{0}/{1}", CacheDataPath, CAPTURE_IMAGE_NAME_DICTIONARY);}
	}

	public static string gachaCapturePath {
		get { return string.Format("{0}/{1}", CacheDataPath, CAPTURE_IMAGE_NAME_GACHA);}
	}

	public static string homeCapturePath {
		get { return string.Format("{0}/{1}", CacheDataPath, CAPTURE_IMAGE_NAME_HOME);}
	}

	public static string hideSeekCapturePath {
		get { return string.Format("{0}/{1}", CacheDataPath, CAPTURE_IMAGE_NAME_HIDE_SEEK);}
	}

	public static string panelFlipCapturePath {
		get { return string.Format("{0}/{1}", CacheDataPath, CAPTURE_IMAGE_NAME_PANEL_FLIP);}
	}

	public static string externalCollaboCapturePath {
		get { return string.Format("{0}/{1}", CacheDataPath, CAPTURE_IMAGE_NAME_EXTERNAL_COLLABO);}
	}

	public static string eventPageCapturePath {
		get { return string.Format("{0}/{1}", CacheDataPath, CAPTURE_IMAGE_NAME_EVENT_PAGE);}
	}

	// ルートはファイルを吐き出すディレクトリに手を入れたくなった時に修正しやすくするために用意している
	public static string capturePathRoot {
		// The capture getters above format with CacheDataPath directly rather than through this
		// property, so the two agree only while this returns the same value.
		get { return CacheDataPath;}
	}

	public static eUserAgent GetUserAgent()
	{
		eUserAgent userAgent = eUserAgent.UNDEFINED;
		// The UNDEFINED start value is replaced at once, so every call returns GOOGLE_PLAY.
		userAgent = eUserAgent.GOOGLE_PLAY;
		return userAgent;
	}
}
