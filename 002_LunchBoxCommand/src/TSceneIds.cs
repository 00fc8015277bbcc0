/// <summary>
/// Holds the two ID sets that the tutorial scene classes share. Flag IDs are turned into flag names
/// by StaticDataLoader.GetTutorialFlagNameById, and those flags are read and written through
/// globalObject.cacheSave. Scene IDs are cast straight to int and used as keys for
/// StaticDataLoader.GetTutorialById, so each value must equal the key of its tutorial record. Each
/// record's next field gives the scene that follows, and a negative ID ends the sequence. Scene IDs
/// are grouped in blocks of a hundred per tutorial.
/// </summary>
public class TSceneIds {
	// チュートリアルフラグID（s_tutorial_flag.stbに定義している）
	public enum eFlagID
	{
		/// <summary>
		/// -1 means no flag. TSceneLunchboxHelp saves a flag only when a record's save_flag_id is
		/// zero or more, so a negative value there saves nothing.
		/// </summary>
		INVALID 						= -1,
		TUTORIAL_INTRODUCRION_END       = 0,	// イントロダクション(たまごたっち)
		TUTORIAL_COOKING_END            = 1,	// 調理(たまごを溶く)
		TUTORIAL_EGG_TAP_END            = 2,	// たまごたっち
		TUTORIAL_SHOP_END               = 3,	// お店
		TUTORIAL_LUNCHBOX_END           = 4,	// 調査状況説明
		/// <summary>
		/// TSceneLunchboxHelp sets this flag to 1 when its close button is tapped, whatever step is
		/// showing at the time.
		/// </summary>
		TUTORIAL_LUNCHBOX_HELP_END      = 5,	// 調査報告書説明
		TUTORIAL_CHALLENGE_END          = 6,	// 捜索
		TUTORIAL_GOLD_EGG_END           = 7,	// たまごたっち終了後の会話
		FIRST_COOKING_SELF              = 8,	// たまごたっち終了のフラグ
		TUTORIAL_CHALLENGE_INDUCTION_START_END = 9, // 捜索(開始後の誘導文章)
		TUTORIAL_CHALLENGE_INDUCTION_END = 10,       // 捜索(15分過ぎた後の誘導文章)
		/// <summary>
		/// Unlike most flags here, which mark a finished tutorial, this one records a single search
		/// success.
		/// </summary>
		CHALLENGE_FIRST_CLEAR            = 11,       // 捜索で失敗しても、一度でも成功したことがあったらtrue
		TUTORIAL_DICTIONARY_END          = 12,       // 図鑑の説明
		UNLOCK_SMOKE_SOYSAUCE            = 13,	    // 天空（涙の調理器のアンロック演出）表示済みかどうかのフラグ
		UNLOCK_DAILY_CHALLENGE           = 14,	    // デイリーチャレンジアンロック演出表示済みかどうかのフラグ
		TUTORIAL_DAILY_CHALLENGE_END     = 15,      // デイリーチャレンジチュートリアル終了フラグ
		TUTORIAL_REFORM_END				= 16,		// 化粧配合チュートリアル終了フラグ
		/// <summary>
		/// TSceneTapEgg sets this flag to 1 when its EGG_TAP_10 step finishes. Its Start reads the
		/// flag back to choose the first scene.
		/// </summary>
		TUTORIAL_HEAVEN_GET				= 17,		// 天空召喚チュートリアル終了フラグ
		TUTORIAL_ITEM_TRADE_END			= 18,		// 石油交換チュートリアル終了フラグ
		TUTORIAL_DOUBLEUP_END			= 19		// ダブルップ表示
	};
	
	//------------------------------------------------------------------------
	// チュートリアルSceneTable
	//------------------------------------------------------------------------	
	public enum eTutorialScene
	{
		/// <summary>
		/// TSceneLunchboxHelp starts currScene at this value, so on its first Update currScene
		/// differs from nextScene and the first step loads. Any negative next scene makes InitScene
		/// close the tutorial instead of loading a record.
		/// </summary>
		INVALID = -1,
		
		// イントロダクション
		INTRODUCTION_1 = 100,
		INTRODUCTION_2 = 101,
		INTRODUCTION_3 = 102,
		INTRODUCTION_4 = 103,
		INTRODUCTION_5 = 104,
		INTRODUCTION_6 = 105,
		INTRODUCTION_7 = 106,
		INTRODUCTION_8 = 107,
		INTRODUCTION_9 = 108,
		INTRODUCTION_10 = 109,
		
		// クッキング
		COOKING_1 = 200,
		COOKING_2 = 201,
		COOKING_3 = 202,
		COOKING_4 = 203,
		COOKING_5 = 204,
		COOKING_6 = 205,
		COOKING_7 = 206,
		COOKING_8 = 207,
		COOKING_9 = 208,
		COOKING_10 = 209,
		
		/// <summary>
		/// The cooking sub-steps start at 250 so they stay inside the 200 block while keeping clear
		/// of COOKING_1 to COOKING_10 at 200 to 209.
		/// </summary>
		COOKING_SELECT_RECIPE1 = 250,
		COOKING_SELECT_RECIPE2 = 251,
		
		COOKING_SELECT_GUDETAMA1 = 252,
		COOKING_SELECT_GUDETAMA2 = 253,
		
		COOKING_COOKSTART1 = 254,
		COOKING_COOKSTART2 = 255,
		
		COOKING_WAIT1 = 256,
		COOKING_WAIT2 = 257,
		COOKING_WAIT3 = 258,
		COOKING_WAIT4 = 259,
		
		COOKING_ROULETTE1 = 260,
		COOKING_ROULETTE2 = 261,
		COOKING_ROULETTE3 = 262,
		
		COOKING_SUCCESS1 = 263,
		COOKING_SUCCESS2 = 264,
		COOKING_SUCCESS3 = 265,
		
		// たまごたっち
		EGG_TAP_1 = 300,
		EGG_TAP_2 = 301,
		EGG_TAP_3 = 302,
		EGG_TAP_4 = 303,
		EGG_TAP_5 = 304,
		EGG_TAP_6 = 305,
		EGG_TAP_7 = 306,
		EGG_TAP_8 = 307,
		EGG_TAP_9 = 308,
		EGG_TAP_10 = 309,
		/// <summary>
		/// TSceneTapEgg starts at this scene instead of EGG_TAP_1 once the TUTORIAL_HEAVEN_GET flag
		/// is 1 or more.
		/// </summary>
		EGG_TAP_11 = 310,
		EGG_TAP_12 = 311,
		EGG_TAP_13 = 312,
		EGG_TAP_14 = 313,
		EGG_TAP_15 = 314,
		
		// お店
		SHOP_1 = 400,
		SHOP_2 = 401,
		SHOP_3 = 402,
		SHOP_4 = 403,
		SHOP_5 = 404,
		SHOP_6 = 405,
		SHOP_7 = 406,
		SHOP_8 = 407,
		SHOP_9 = 408,
		SHOP_10 = 409,
		
		// 調査状況説明
		LUNCHBOX_1 = 500,
		LUNCHBOX_2 = 501,
		LUNCHBOX_3 = 502,
		LUNCHBOX_4 = 503,
		LUNCHBOX_5 = 504,
		LUNCHBOX_6 = 505,
		LUNCHBOX_7 = 506,
		LUNCHBOX_8 = 507,
		LUNCHBOX_9 = 508,
		LUNCHBOX_10 = 509,
		
		// 調査報告書説明
		LUNCHBOX_HELP_1 = 600,
		LUNCHBOX_HELP_2 = 601,
		LUNCHBOX_HELP_3 = 602,
		LUNCHBOX_HELP_4 = 603,
		LUNCHBOX_HELP_5 = 604,
		LUNCHBOX_HELP_6 = 605,
		LUNCHBOX_HELP_7 = 606,
		LUNCHBOX_HELP_8 = 607,
		LUNCHBOX_HELP_9 = 608,
		LUNCHBOX_HELP_10 = 609,
		LUNCHBOX_HELP_11 = 610,
		
		// 捜索
		CHALLENGE_1 = 700,
		CHALLENGE_2 = 701,
		CHALLENGE_3 = 702,
		CHALLENGE_4 = 703,
		CHALLENGE_5 = 704,
		CHALLENGE_6 = 705,
		CHALLENGE_7 = 706,
		CHALLENGE_8 = 707,
		CHALLENGE_9 = 708,
		CHALLENGE_10 = 709,
		
		// たまごたっち終了後の会話
		GOLD_EGG_1 = 800,
		GOLD_EGG_2 = 801,
		GOLD_EGG_3 = 802,
		GOLD_EGG_4 = 803,
		GOLD_EGG_5 = 804,
		GOLD_EGG_6 = 805,
		GOLD_EGG_7 = 806,
		GOLD_EGG_8 = 807,
		GOLD_EGG_9 = 808,
		GOLD_EGG_10 = 809,
		
		// 捜索(チャレンジ中ガイド)
		CHALLENGE_INDUCTION_START = 900,
		/// <summary>
		/// The opening guide step sits at 900 and the numbered guide steps start at 950, so both
		/// stay in the 900 block.
		/// </summary>
		CHALLENGE_INDUCTION_1 = 950,
		CHALLENGE_INDUCTION_2 = 951,
		CHALLENGE_INDUCTION_3 = 952,
		CHALLENGE_INDUCTION_4 = 953,
		CHALLENGE_INDUCTION_5 = 954,
		CHALLENGE_INDUCTION_6 = 955,
		CHALLENGE_INDUCTION_7 = 956,
		CHALLENGE_INDUCTION_8 = 957,
		CHALLENGE_INDUCTION_9 = 958,
		
		// 図鑑
		DICTIONARY_1 = 1000,
		DICTIONARY_2 = 1001,
		DICTIONARY_3 = 1002,
		DICTIONARY_4 = 1003,
		DICTIONARY_5 = 1004,
		DICTIONARY_6 = 1005,
		DICTIONARY_7 = 1006,
		DICTIONARY_8 = 1007,
		DICTIONARY_9 = 1008,
		DICTIONARY_10 = 1009,
		DICTIONARY_11 = 1010,
		DICTIONARY_12 = 1011,
		DICTIONARY_13 = 1012,
		DICTIONARY_14 = 1013,
		DICTIONARY_15 = 1014,
		
		// デイリーチャレンジオープン
		DAILY_CHALLENGE_OPEN_1 = 1100,
		DAILY_CHALLENGE_OPEN_2 = 1101,
		DAILY_CHALLENGE_OPEN_3 = 1102,
		DAILY_CHALLENGE_OPEN_4 = 1103,
		DAILY_CHALLENGE_OPEN_5 = 1104,
		DAILY_CHALLENGE_OPEN_6 = 1105,
		DAILY_CHALLENGE_OPEN_7 = 1106,
		DAILY_CHALLENGE_OPEN_8 = 1107,
		DAILY_CHALLENGE_OPEN_9 = 1108,
		DAILY_CHALLENGE_OPEN_10 = 1109,
		
		// デイリーチャレンジ
		DAILY_CHALLENGE_1 = 1200,
		DAILY_CHALLENGE_2 = 1201,
		DAILY_CHALLENGE_3 = 1202,
		DAILY_CHALLENGE_4 = 1203,
		DAILY_CHALLENGE_5 = 1204,
		DAILY_CHALLENGE_6 = 1205,
		DAILY_CHALLENGE_7 = 1206,
		DAILY_CHALLENGE_8 = 1207,
		DAILY_CHALLENGE_9 = 1208,
		DAILY_CHALLENGE_10 = 1209,

		// 交換所
		REFORM_1 = 1300,
		REFORM_2 = 1301,
		REFORM_3 = 1302,
		REFORM_4 = 1303,
		REFORM_5 = 1304,
		REFORM_6 = 1305,
		REFORM_7 = 1306,
		REFORM_8 = 1307,
		REFORM_9 = 1308,
		REFORM_10 = 1309,
		
		// 石油交換(ホーム)
		ITEM_TRADE_HOME_1 = 1400,
		ITEM_TRADE_HOME_2 = 1401,
		ITEM_TRADE_HOME_3 = 1402,
		ITEM_TRADE_HOME_4 = 1403,
		ITEM_TRADE_HOME_5 = 1404,
		ITEM_TRADE_HOME_6 = 1405,
		ITEM_TRADE_HOME_7 = 1406,
		ITEM_TRADE_HOME_8 = 1407,
		ITEM_TRADE_HOME_9 = 1408,
		ITEM_TRADE_HOME_10 = 1409,

		// 石油交換(捜索クリア後)
		ITEM_TRADE_1 = 1450,
		ITEM_TRADE_2 = 1451,
		ITEM_TRADE_3 = 1452,
		ITEM_TRADE_4 = 1453,
		ITEM_TRADE_5 = 1454,
		ITEM_TRADE_6 = 1455,
		ITEM_TRADE_7 = 1456,
		ITEM_TRADE_8 = 1457,
		ITEM_TRADE_9 = 1458,
		ITEM_TRADE_10 = 1459,
		ITEM_TRADE_11 = 1460,
		ITEM_TRADE_12 = 1461,
		ITEM_TRADE_13 = 1462,
		ITEM_TRADE_14 = 1463,
		ITEM_TRADE_15 = 1464,
	};
}
