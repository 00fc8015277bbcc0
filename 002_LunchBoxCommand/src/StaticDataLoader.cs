/*
 * Serves the game's static data tables: each table is loaded on first use from one shared bundle
 * path and kept in a static field, and lookup helpers search those tables. Each table property
 * checks its cache field, calls ABLoader.Load with the path and the table's asset name when the
 * field is null, and afterwards returns the cached object, so a table is loaded again only after
 * its field is cleared. Several text tables are also changed at load time: every record's text on
 * a clone is wrapped in a fixed markup prefix and suffix. The lookup methods read through these
 * properties, so the first lookup against a table triggers its load, and StaticDataUnload nulls
 * cache fields so that the next read loads fresh data. Single-record lookups return the first
 * match in table order, and each falls back to its own value (null, -1, 0, an empty string, a new
 * Record or a default name) when nothing matches.
 */
using UnityEngine;
using System.Collections.Generic;

public class StaticDataLoader
{
	/// <summary>
	/// Bundle path passed to ABLoader.Load by every table property below; only the asset name
	/// argument differs between them.
	/// </summary>
	const string ASSET_BUNDLE_DEFAULT_DATA_PATH = "StaticData/ja/s_gamedatas";

	/// <summary>
	/// Cache fields, one per table. Null means not loaded yet, or cleared by StaticDataUnload, and
	/// the matching property fills the field on its next read.
	/// </summary>
	private static s_constants mConstants = null;
	private static s_common_text mCommonTextData = null;
	private static s_system_text mSystemTextData = null;
	private static s_agreement mAgreement = null;
	private static s_privacy_text mPrivacy = null;
	private static s_special_commercial_code mSpecialCommercialCode = null;
	private static s_fund_suttlement_text mFundSuttlementText = null;
	private static s_voice_name mVoiceName = null;
	private static s_egg_explain mEggExplainData = null;
	private static s_egg_category_name mEggCategoryName = null;
	private static s_select_recipe_menu_pos mSelectRecipePos = null;
	private static s_select_gudetama_menu_pos mSelectGudetamaPos = null;
	private static s_nend_pos mNendPos = null;
	private static s_select_gudetama_menu_scale mSelectGudetamaMenuScale = null;
	private static s_food_stuff_positions mFoodStuffPositions = null;
	private static s_cookware_zoom_pos mCookwareZoomPos = null;
	private static s_cookware_name mCookwareName = null;
	private static s_item_text mItemText = null;
	private static s_recipe_text mRecipeText = null;
	private static s_shop_text mShopText = null;
	private static s_lunchbox_text mLunchboxText = null;
	private static s_voice_rate mVoiceRate = null;
	private static s_voice_table mVoiceTable = null;
	private static s_timezone_voice mTimezoneVoice = null;
	private static s_tap_voice_second mTapVoiceSecond = null;
	private static s_smoke_voice_time mSmokeVoiceTime = null;
	private static s_lunchbox_colliders mLunchBoxColliders = null;
	private static s_diagnostication_text mDiagnosticationText = null;
	private static s_tutorial mTutorial = null;
	private static s_tutorial_flag mTutorialFlag = null;
	private static s_announce mAnnounce = null;
	private static s_announce_text mAnnounceTexts = null;
	private static s_notification_text mNotificationTexts = null;
	private static s_scroll_text mScrollText = null;
	private static s_licence_text mLicenceText = null;
	private static s_ab_atlases mAbAtlases = null;
	private static s_ab_voices mAbVoices = null;
	private static s_ab_cookwares mAbCookwares = null;
	private static s_ad_nend_data mAdNendData = null;
	private static s_reform_objects mReformObjects = null;
	private static s_event_bgm mEventBGM = null;
	private static s_voice_soy_sauce_drop mVoiceSoySauceDrop = null;
	private static s_soy_sauce_drop mSoySauceDrop = null;


	public static void SetUp ()
	{
	}

	/// <summary>
	/// Lazy loading pattern shared by the table properties. If the load returns null the field
	/// stays null, so each later read calls ABLoader.Load again instead of caching the failure.
	/// </summary>
	public static s_constants s_Constants {
		get
		{
			if (mConstants == null) {
				mConstants = ABLoader.Load<s_constants>(ASSET_BUNDLE_DEFAULT_DATA_PATH, "s_constants");
			}
			return mConstants;
		}
	}

	public static s_common_text s_CommonText
	{
		get {

			if(mCommonTextData == null)
			{
				mCommonTextData = ABLoader.Load<s_common_text>(ASSET_BUNDLE_DEFAULT_DATA_PATH  , "s_common_text");
			}
			return mCommonTextData;
		}
	}

	public static s_system_text s_SystemText
	{
		get {

			if(mSystemTextData == null)
			{
				mSystemTextData = ABLoader.Load<s_system_text>(ASSET_BUNDLE_DEFAULT_DATA_PATH  , "s_system_text");
			}	
			return mSystemTextData;
		}
	}

	public static s_agreement s_Agreement
	{
		get
		{
			if (mAgreement == null)
			{
				mAgreement = ABLoader.Load<s_agreement> (ASSET_BUNDLE_DEFAULT_DATA_PATH, "s_agreement");
			}
			return mAgreement;
		}
	}

	public static s_privacy_text s_Privacy
	{
		get
		{
			if (mPrivacy == null)
			{
				mPrivacy = ABLoader.Load<s_privacy_text> (ASSET_BUNDLE_DEFAULT_DATA_PATH, "s_privacy_text");
			}
			return mPrivacy;
		}
	}

	public static s_special_commercial_code s_SecialCommercialCode
	{
		get
		{
			if (mSpecialCommercialCode == null)
			{
				mSpecialCommercialCode = ABLoader.Load<s_special_commercial_code> (ASSET_BUNDLE_DEFAULT_DATA_PATH, "s_special_commercial_code");
			}
			return mSpecialCommercialCode;
		}
	}

	public static s_fund_suttlement_text s_FundSuttlementText
	{
		get
		{
			if (mFundSuttlementText == null)
			{
				mFundSuttlementText = ABLoader.Load<s_fund_suttlement_text> (ASSET_BUNDLE_DEFAULT_DATA_PATH, "s_fund_suttlement_text");
			}
			return mFundSuttlementText;
		}
	}

	public static s_voice_name s_VoiceName
	{
		get
		{
			if (mVoiceName == null) {
				mVoiceName = ABLoader.Load<s_voice_name> (ASSET_BUNDLE_DEFAULT_DATA_PATH, "s_voice_name");
			}
			return mVoiceName;
		}
	}

	public static s_egg_explain s_EggExplain
	{
		get
		{
			if(mEggExplainData == null)
			{
                mEggExplainData = ABLoader.Load<s_egg_explain>(ASSET_BUNDLE_DEFAULT_DATA_PATH  , "s_egg_explain");
                // The wrap runs only inside the null check, so a loaded table is wrapped once.
                // Repeated reads return the already wrapped clone and do not nest the prefix
                // again.
                if (mEggExplainData != null)
                {
                    // ダイアログのデフォルトの文字色が変わったので、指定してなかった説明にいろんな色がついてた
                    // 一律でダイアログ指定の色に
                    s_egg_explain clone = mEggExplainData.Clone();
                    // The edits go through the clone's records, and the clone then becomes the
                    // cached table that GetEggExplainById and GetEggExplainDataById read.
                    foreach (var record in clone.records)
                    {
                        // Example: a record text of Hello becomes the fixed prefix, then Hello,
                        // then [-]. The text between them is left unchanged.
                        record.Text = "[3F1D0CFF]" + record.Text + "[-]";
                    }
                    mEggExplainData = clone;
                }
            }
			return mEggExplainData;
		}
	}

	public static s_egg_category_name s_EggCategoryName
	{
		get
		{
			if (mEggCategoryName == null)
			{
				mEggCategoryName = ABLoader.Load<s_egg_category_name> (ASSET_BUNDLE_DEFAULT_DATA_PATH, "s_egg_category_name");
			}
			return mEggCategoryName;
		}
	}

	public static s_select_recipe_menu_pos s_SelectRecipeMenuPos
	{
		get
		{
			if (mSelectRecipePos == null)
			{
				mSelectRecipePos = ABLoader.Load<s_select_recipe_menu_pos> (ASSET_BUNDLE_DEFAULT_DATA_PATH, "s_select_recipe_menu_pos");
			}
			return mSelectRecipePos;
		}
	}

	public static s_select_gudetama_menu_pos s_SelectGudetamaMenuPos
	{
		get
		{
			if (mSelectGudetamaPos == null)
			{
				mSelectGudetamaPos = ABLoader.Load<s_select_gudetama_menu_pos> (ASSET_BUNDLE_DEFAULT_DATA_PATH, "s_select_gudetama_menu_pos");
			}
			return mSelectGudetamaPos;
		}
	}

	public static s_nend_pos s_Nend_pos
	{
		get
		{
			if (mNendPos == null)
			{
				mNendPos = ABLoader.Load<s_nend_pos> (ASSET_BUNDLE_DEFAULT_DATA_PATH, "s_nend_pos");
			}
			return mNendPos;
		}
	}

	public static s_select_gudetama_menu_scale s_SelectGudetamaMenuScale
	{
		get
		{
			if (mSelectGudetamaMenuScale == null)
			{
				mSelectGudetamaMenuScale = ABLoader.Load<s_select_gudetama_menu_scale> (ASSET_BUNDLE_DEFAULT_DATA_PATH, "s_select_gudetama_menu_scale");
			}
			return mSelectGudetamaMenuScale;
		}
	}

	public static s_food_stuff_positions s_FoodStuffPositions
	{
		get
		{
			if (mFoodStuffPositions == null)
			{
				mFoodStuffPositions = ABLoader.Load<s_food_stuff_positions> (ASSET_BUNDLE_DEFAULT_DATA_PATH, "s_food_stuff_positions");
			}
			return mFoodStuffPositions;
		}
	}

	public static s_cookware_zoom_pos s_CookwareZoomPos
	{
		get
		{
			if (mCookwareZoomPos == null)
			{
				mCookwareZoomPos = ABLoader.Load<s_cookware_zoom_pos> (ASSET_BUNDLE_DEFAULT_DATA_PATH, "s_cookware_zoom_pos");
			}
			return mCookwareZoomPos;
		}
	}

	public static s_cookware_name s_CookwareName
	{
		get
		{
			if(mCookwareName == null)
			{
				mCookwareName = ABLoader.Load<s_cookware_name>(ASSET_BUNDLE_DEFAULT_DATA_PATH  , "s_cookware_name");
			}
			return mCookwareName;
		}
	}

	public static s_item_text s_ItemText
	{
		get
		{
			if(mItemText == null)
			{
				mItemText = ABLoader.Load<s_item_text>(ASSET_BUNDLE_DEFAULT_DATA_PATH  , "s_item_text");
                // Same load-time wrap as s_EggExplain, applied to the item table's lowercase text
                // field. GetItemTextDataById returns these wrapped records.
                if (mItemText != null)
                {
                    // ダイアログの標準が黒色から茶色に変更になったので、指定してなかった箇所のみ書き換える
                    s_item_text clone = mItemText.Clone();
                    foreach (var rec in clone.records)
                    {
                        rec.text = "[3F1D0CFF]" + rec.text + "[-]";
                    }
                    mItemText = clone;
                }

            }
            return mItemText;
		}
	}

	public static s_recipe_text s_RecipeText
	{
		get
		{
			if(mRecipeText == null)
			{
				mRecipeText = ABLoader.Load<s_recipe_text>(ASSET_BUNDLE_DEFAULT_DATA_PATH  , "s_recipe_text");
                // Same load-time wrap as s_ItemText, applied once per load of the recipe table.
                if (mRecipeText != null)
                {
                    // ダイアログの標準が黒色から茶色に変更になったので、指定してなかった箇所のみ書き換える
                    s_recipe_text clone = mRecipeText.Clone();
                    foreach (var rec in clone.records)
                    {
                        rec.text = "[3F1D0CFF]" + rec.text + "[-]";
                    }
                    mRecipeText = clone;
                }


            }
			return mRecipeText;
		}
	}

	public static s_shop_text s_ShopText
	{
		get
		{
			if(mShopText == null)
			{
				mShopText = ABLoader.Load<s_shop_text>(ASSET_BUNDLE_DEFAULT_DATA_PATH  , "s_shop_text");
                // Same load-time wrap as s_ItemText, applied once per load of the shop table.
                if (mShopText != null)
                {
                    // ダイアログの標準が黒色から茶色に変更になったので、指定してなかった箇所のみ書き換える
                    s_shop_text clone = mShopText.Clone();
                    foreach (var rec in clone.records)
                    {
                        rec.text = "[3F1D0CFF]" + rec.text + "[-]";
                    }
                    mShopText = clone;
                }
			}
			return mShopText;
		}
	}

	public static s_lunchbox_text s_LunchboxText
	{
		get
		{
			if(mLunchboxText == null)
			{
				mLunchboxText = ABLoader.Load<s_lunchbox_text>(ASSET_BUNDLE_DEFAULT_DATA_PATH  , "s_lunchbox_text");
                // Same load-time wrap as s_ItemText, applied once per load of the lunchbox table.
                if (mLunchboxText != null)
                {
                    // ダイアログの標準が黒色から茶色に変更になったので、指定してなかった箇所のみ書き換える
                    s_lunchbox_text clone = mLunchboxText.Clone();
                    foreach (var rec in clone.records)
                    {
                        rec.text = "[3F1D0CFF]" + rec.text + "[-]";
                    }
                    mLunchboxText = clone;
                }
			}
			return mLunchboxText;
		}
	}

	public static s_voice_rate s_VoiceRate
	{
		get
		{
			if(mVoiceRate == null)
			{
				mVoiceRate = ABLoader.Load<s_voice_rate>(ASSET_BUNDLE_DEFAULT_DATA_PATH  , "s_voice_rate");
			}
			return mVoiceRate;
		}
	}

	public static s_voice_table s_VoiceTable
	{
		get
		{
			if(mVoiceTable == null)
			{
				mVoiceTable = ABLoader.Load<s_voice_table>(ASSET_BUNDLE_DEFAULT_DATA_PATH  , "s_voice_table");
			}
			return mVoiceTable;
		}
	}

	public static s_timezone_voice s_TimezoneVoice
	{
		get
		{
			if(mTimezoneVoice == null)
			{
				mTimezoneVoice = ABLoader.Load<s_timezone_voice>(ASSET_BUNDLE_DEFAULT_DATA_PATH  , "s_timezone_voice");
			}
			return mTimezoneVoice;
		}
	}

	public static s_tap_voice_second s_TapVoiceSecond
	{
		get
		{
			if(mTapVoiceSecond == null)
			{
				mTapVoiceSecond = ABLoader.Load<s_tap_voice_second>(ASSET_BUNDLE_DEFAULT_DATA_PATH  , "s_tap_voice_second");
			}
			return mTapVoiceSecond;
		}
	}

	public static s_smoke_voice_time s_SmokeVoiceTime
	{
		get
		{
			if(mSmokeVoiceTime == null)
			{
				mSmokeVoiceTime = ABLoader.Load<s_smoke_voice_time>(ASSET_BUNDLE_DEFAULT_DATA_PATH  , "s_smoke_voice_time");
			}
			return mSmokeVoiceTime;
		}
	}

	public static s_lunchbox_colliders s_LunchBoxColliders
	{
		get
		{
			if(mLunchBoxColliders == null)
			{
				mLunchBoxColliders = ABLoader.Load<s_lunchbox_colliders>(ASSET_BUNDLE_DEFAULT_DATA_PATH  , "s_lunchbox_colliders");
			}
			return mLunchBoxColliders;
		}
	}

	public static s_diagnostication_text s_DiagnosticationText
	{
		get
		{
			if(mDiagnosticationText == null)
			{
				mDiagnosticationText = ABLoader.Load<s_diagnostication_text>(ASSET_BUNDLE_DEFAULT_DATA_PATH  , "s_diagnostication_text");
			}
			return mDiagnosticationText;
		}
	}

	public static s_tutorial s_Tutorial
	{
		get
		{
			if(mTutorial == null)
			{
				mTutorial = ABLoader.Load<s_tutorial>(ASSET_BUNDLE_DEFAULT_DATA_PATH  , "s_tutorial");
			}
			return mTutorial;
		}
	}

	public static s_tutorial_flag s_TutorialFlag
	{
		get
		{
			if(mTutorialFlag == null)
			{
				mTutorialFlag = ABLoader.Load<s_tutorial_flag>(ASSET_BUNDLE_DEFAULT_DATA_PATH  , "s_tutorial_flag");
			}
			return mTutorialFlag;
		}
	}

	public static s_announce s_Announce
	{
		get
		{
			if(mAnnounce == null)
			{
				mAnnounce = ABLoader.Load<s_announce>(ASSET_BUNDLE_DEFAULT_DATA_PATH  , "s_announce");
			}
			return mAnnounce;
		}
	}

	public static s_announce_text s_AnnounceTexts
	{
		get
		{
			if(mAnnounceTexts == null)
			{
				mAnnounceTexts = ABLoader.Load<s_announce_text>(ASSET_BUNDLE_DEFAULT_DATA_PATH  , "s_announce_text");
			}
			return mAnnounceTexts;
		}
	}

	public static s_notification_text s_notificationTexts
	{
		get
		{
			if(mNotificationTexts == null)
			{
				mNotificationTexts = ABLoader.Load<s_notification_text>(ASSET_BUNDLE_DEFAULT_DATA_PATH  , "s_notification_text");
			}
			return mNotificationTexts;
		}
	}

	public static s_scroll_text s_scrollText
	{
		get
		{
			if(mScrollText == null)
			{
				mScrollText = ABLoader.Load<s_scroll_text>(ASSET_BUNDLE_DEFAULT_DATA_PATH  , "s_scroll_text");
			}
			return mScrollText;
		}
	}

	public static s_licence_text s_LicenceText
	{
		get
		{
			if (mLicenceText == null)
			{
				mLicenceText = ABLoader.Load<s_licence_text> (ASSET_BUNDLE_DEFAULT_DATA_PATH, "s_licence_text");
			}
			return mLicenceText;
		}
	}

	public static s_ab_atlases s_AbAtlases
	{
		get {
			if (mAbAtlases == null)
			{
				mAbAtlases = ABLoader.Load<s_ab_atlases> (ASSET_BUNDLE_DEFAULT_DATA_PATH, "s_ab_atlases");
			}
			return mAbAtlases;
		}
	}

	public static s_ab_voices s_AbVoices
	{
		get {
			if (mAbVoices == null)
			{
				mAbVoices = ABLoader.Load<s_ab_voices> (ASSET_BUNDLE_DEFAULT_DATA_PATH, "s_ab_voices");
			}
			return mAbVoices;
		}
	}

	public static s_ab_cookwares s_AbCookwares
	{
		get
		{
			if (mAbCookwares == null)
			{
				mAbCookwares = ABLoader.Load<s_ab_cookwares> (ASSET_BUNDLE_DEFAULT_DATA_PATH, "s_ab_cookwares");
			}
			return mAbCookwares;
		}
	}

	public static s_ad_nend_data s_AdNendData
	{
		get
		{
			if (mAdNendData == null)
			{
				mAdNendData = ABLoader.Load<s_ad_nend_data> (ASSET_BUNDLE_DEFAULT_DATA_PATH, "s_ad_nend_data");
			}
			return mAdNendData;
		}
	}

	public static s_reform_objects s_ReformObjects
	{
		get
		{
			if (mReformObjects == null)
			{
				mReformObjects = ABLoader.Load<s_reform_objects> (ASSET_BUNDLE_DEFAULT_DATA_PATH, "s_reform_objects");
			}
			return mReformObjects;
		}
	}

	public static s_event_bgm s_EventBGM
	{
		get
		{
			if (mEventBGM == null)
			{
				mEventBGM = ABLoader.Load<s_event_bgm> (ASSET_BUNDLE_DEFAULT_DATA_PATH, "s_event_bgm");
			}
			return mEventBGM;
		}
	}

	public static s_voice_soy_sauce_drop s_VoiceSoySauceDrop
	{
		get
		{
			if (mVoiceSoySauceDrop == null)
			{
				mVoiceSoySauceDrop = ABLoader.Load<s_voice_soy_sauce_drop> (ASSET_BUNDLE_DEFAULT_DATA_PATH, "s_voice_soy_sauce_drop");
			}
			return mVoiceSoySauceDrop;
		}
	}

	public static s_soy_sauce_drop s_SoySauceDrop
	{
		get
		{
			if (mSoySauceDrop == null)
			{
				mSoySauceDrop = ABLoader.Load<s_soy_sauce_drop> (ASSET_BUNDLE_DEFAULT_DATA_PATH, "s_soy_sauce_drop");
			}
			return mSoySauceDrop;
		}
	}



	/// <summary>
	/// Logs the argument even when it is null, and calls Resources.UnloadAsset only for a non-null
	/// object. Cache fields are left as they are.
	/// </summary>
	public static void UnloadObject(Object _object){
		Debug.Log (_object);
			if(_object != null){
				Resources.UnloadAsset(_object);
			}
			}
	/// <summary>
	/// Sets the listed cache fields to null so the matching properties reload from the bundle on
	/// their next read. The wrapped text tables are cloned and wrapped again from the freshly
	/// loaded data.
	/// </summary>
	public static void StaticDataUnload(){

		mConstants = null;
		mCommonTextData = null;
		mSystemTextData = null;
		mSpecialCommercialCode = null;
		mFundSuttlementText = null;
		mAgreement = null;
		mPrivacy = null;

		mEggExplainData = null;
		mEggCategoryName = null;
		mSelectRecipePos = null;
		mSelectGudetamaPos = null;
		mSelectGudetamaMenuScale = null;
		mFoodStuffPositions = null;
		mCookwareName = null;
		mItemText = null;
		mShopText = null;
		mRecipeText = null;
		mLunchboxText = null;
		mVoiceRate = null;
		mVoiceTable = null;
		mTimezoneVoice = null;
		mSmokeVoiceTime = null;
		mCookwareZoomPos = null;

		mDiagnosticationText = null;
		mTutorial = null;
		mTutorialFlag = null;
		mAnnounce = null;
		mAnnounceTexts = null;
		mVoiceName = null;
		mScrollText = null;
		mLicenceText = null;

		mAdNendData = null;
		mReformObjects = null;
		mEventBGM = null;

		mAbVoices = null;
		mAbAtlases = null;
		mAbCookwares = null;

		mVoiceSoySauceDrop = null;
		mSoySauceDrop = null;
	}

	/// <summary>
	/// Linear search for the first constants record with this id. It returns -1 when none matches,
	/// so a stored value of -1 and a missing id give the same result.
	/// </summary>
	public static int GetConstantById(int id){
		s_constants.Record rec = s_Constants.records.Find(x => x.id == id);
		if (rec != null) {
			return rec.value;
		}
		return -1;
	}

	/// <summary>
	/// Builds today's date from GameCtrl.GetNowDateTime at the day-change hour, minute and second
	/// held in the constants table. Example: at 14:05 with constants 4, 0, 0 the result is 04:00:00
	/// of the same day, which is earlier than now. A missing constant becomes -1, and the DateTime
	/// constructor throws ArgumentOutOfRangeException for a negative hour, minute or second.
	/// </summary>
	public static System.DateTime GetChangeDateTime()
	{
		System.DateTime now = GameCtrl.GetNowDateTime();
		System.DateTime t = new System.DateTime (now.Year, now.Month, now.Day, GetConstantById ((int)Constants.eConstants.CHANGE_DATE_HOUR), GetConstantById ((int)Constants.eConstants.CHANGE_DATE_MINUTE), GetConstantById ((int)Constants.eConstants.CHANGE_DATE_SEC));
		return t;
	}

	/// <summary>
	/// Returns empty when the table did not load or the key is absent. Otherwise it trims trailing
	/// whitespace and turns each two-character backslash-n sequence into a real newline. Example: a
	/// stored A\nB followed by spaces becomes A, a line break, then B.
	/// </summary>
	public static string GetCommonTextByKey(string _key)
	{
		if(s_CommonText == null)
		{
			return string.Empty;
		}
		s_common_text.Record rec = s_CommonText.records.Find(x => x.key == _key);
		if(rec != null)
		{
			return rec.Text.TrimEnd().Replace("\\n" , "\n");
		}
		return string.Empty;
	}

	/// <summary>
	/// Same lookup, fallback and newline handling as GetCommonTextByKey, run against the system
	/// text table.
	/// </summary>
	public static string GetSystemTextByKey(string _key)
	{
		if(s_SystemText == null)
		{
			return string.Empty;
		}
		s_system_text.Record rec = s_SystemText.records.Find(x => x.key == _key);
		if(rec != null)
		{
			return rec.Text.TrimEnd().Replace("\\n" , "\n");
		}
		return string.Empty;
	}


	/// <summary>
	/// Returns the first record whose egg_explain_id matches, or null. Reading s_EggExplain loads
	/// and wraps the table on first use, so the record's Text already carries the markup.
	/// </summary>
	public static s_egg_explain.Record GetEggExplainDataById(int egg_id)
	{
		foreach (s_egg_explain.Record rec in s_EggExplain.records)
		{
			if (egg_id == rec.egg_explain_id)
			{
				return rec;
			}
		}
		return null;
	}

	/// <summary>
	/// Uses the same match as GetEggExplainDataById but returns only the wrapped Text, or null when
	/// no record matches.
	/// </summary>
	public static string GetEggExplainById(int egg_id)
	{
		s_egg_explain.Record rec = s_EggExplain.records.Find(x => x.egg_explain_id == egg_id);
		if(rec != null)
		{
			return rec.Text;
		}
		return null;
	}

	/// <summary>
	/// The first record with a matching id supplies the name. It returns null when none matches,
	/// whereas GetCookwareNameById returns an empty string.
	/// </summary>
	public static string GetEggCategoryNameById(int category_id)
	{
		s_egg_category_name.Record rec = s_EggCategoryName.records.Find(x => x.id == category_id);
		if(rec != null)
		{
			return rec.Text;
		}
		return null;
	}

	/// <summary>
	/// Layout rows are stored by zero-based index, so the count is shifted down by one. With 3
	/// recipes, every record whose index is 2 is returned. A count of 0 looks for index -1.
	/// </summary>
	public static List<s_select_recipe_menu_pos.Record> GetReipePlacementDatasByRecipeNum(int recipe_count)
	{
		List<s_select_recipe_menu_pos.Record> rec = s_SelectRecipeMenuPos.records.FindAll(x => (recipe_count - 1) == x.index);
		return rec;
	}

	/// <summary>
	/// Same count-minus-one lookup as GetReipePlacementDatasByRecipeNum, run against the gudetama
	/// menu layout table.
	/// </summary>
	public static List<s_select_gudetama_menu_pos.Record> GetReipePlacementDatasByGudetamaNum(int gudetama_count)
	{
		List<s_select_gudetama_menu_pos.Record> rec = s_SelectGudetamaMenuPos.records.FindAll(x => (gudetama_count - 1) == x.index);
		return rec;
	}

	/// <summary>
	/// The scale is stored as a percentage and converted to a factor, so a stored 80 returns 0.8. A
	/// missing egg id returns 0.
	/// </summary>
	public static float GetReipeGudetamaScaleDataById(int egg_id)
	{
		s_select_gudetama_menu_scale.Record rec = s_SelectGudetamaMenuScale.records.Find(x => x.egg_id == egg_id);
		if (rec != null)
		{
			return (float)rec.scale/100.0f;
		}
		return 0;
	}

	/// <summary>
	/// Returns the first matching record's Text, or an empty string when the cooking place id is
	/// absent.
	/// </summary>
	public static string GetCookwareNameById(int cooking_place_id)
	{
		s_cookware_name.Record rec = s_CookwareName.records.Find(x => x.cooking_place_id == cooking_place_id);
		if(rec != null)
		{
			return rec.Text;
		}
		return string.Empty;
	}

	/// <summary>
	/// Scans for the first record with this id. When none matches it returns a new Record instead
	/// of null, so callers get an object either way. The shop and item lookups below follow the
	/// same rule; the lunchbox lookup returns null instead.
	/// </summary>
	public static s_recipe_text.Record GetRecipeTextDataById(int recipe_id)
	{
		foreach (s_recipe_text.Record rec in s_RecipeText.records) {
			if (recipe_id == rec.id) {
				return rec;
			}
		}
		return new s_recipe_text.Record();
	}

	public static s_shop_text.Record GetShopTextDataById(int shop_id)
	{
		foreach (s_shop_text.Record rec in s_ShopText.records) {
			if (shop_id == rec.id) {
				return rec;
			}
		}
		return new s_shop_text.Record();
	}
		
	/// <summary>
	/// Returns the first record with this id, already wrapped by s_LunchboxText, or null when none
	/// matches.
	/// </summary>
	public static s_lunchbox_text.Record GetLunchboxTextDataById(int lunchbox_object_id)
	{
		foreach (s_lunchbox_text.Record rec in s_LunchboxText.records) {
			if (lunchbox_object_id == rec.id) {
				return rec;
			}
		}
		return null;
	}

	/// <summary>
	/// Matches on item_id rather than id; the returned text is already wrapped by s_ItemText.
	/// </summary>
	public static s_item_text.Record GetItemTextDataById(int item_id)
	{
		foreach (s_item_text.Record rec in s_ItemText.records) {
			if (item_id == rec.item_id) {
				return rec;
			}
		}
		return new s_item_text.Record ();
	}

	/// <summary>
	/// Returns the first record whose timezone_voice_id matches, or null. Both voice helpers below
	/// start from this record.
	/// </summary>
	public static s_timezone_voice.Record GetTimeZoneVoiceDataByEgg(int timezone_voice_id)
	{
		return s_TimezoneVoice.records.Find(x => x.timezone_voice_id == timezone_voice_id);
	}

	/// <summary>
	/// Collects voice ids from the voice table rows referenced by the record's morning, day and
	/// night table ids, in table order, skipping duplicates. Example: if voice 5 appears in both
	/// the day and night tables, it is added once. An unknown timezone_voice_id gives an empty
	/// list.
	/// </summary>
	public static List<int> GetNormalVoiceListByEgg(int timezone_voice_id)
	{
		List<int> ret = new List<int>();

		s_timezone_voice.Record voiceData = GetTimeZoneVoiceDataByEgg (timezone_voice_id);
		if (voiceData == null)
		{
			return ret;
		}

		List<s_voice_table.Record> forEgg = s_VoiceTable.records.FindAll (x => x.voice_table_id == voiceData.morning || x.voice_table_id == voiceData.day || x.voice_table_id == voiceData.night);
		if(forEgg == null)
		{
			return ret;
		}

		foreach (s_voice_table.Record rec in forEgg)
		{
			if (ret.Contains (rec.voice_id) == false)
			{
				ret.Add (rec.voice_id);
			}
		}
		return ret;
	}

	/// <summary>
	/// Uses egg.mVoiceTableId as the timezone voice key, picks the voice table for the time zone
	/// from GDUtillity.GetTimeZone, and returns every row with that table id in table order. An
	/// unknown key returns an empty list.
	/// </summary>
	public static List<s_voice_table.Record> GetTimeZoneSerifByEgg(DataEgg.Data egg)
	{
		GDUtillity.eTimeZone timeZone = GDUtillity.GetTimeZone ();

		s_timezone_voice.Record timezone_voice_data = GetTimeZoneVoiceDataByEgg (egg.mVoiceTableId);
		if (timezone_voice_data == null)
		{
			return new List<s_voice_table.Record>();
		}

		// Morning is the fallback, so a time zone value outside the three cases still gets the
		// morning table.
		int voice_table_id = timezone_voice_data.morning;
		switch (timeZone) {
		case GDUtillity.eTimeZone.MORNING:
			voice_table_id = timezone_voice_data.morning;
			break;
		case GDUtillity.eTimeZone.DAYTIME:
			voice_table_id = timezone_voice_data.day;
			break;
		case GDUtillity.eTimeZone.NIGHT:
			voice_table_id = timezone_voice_data.night;
			break;
		}

		List<s_voice_table.Record> serifs = new List<s_voice_table.Record>();

		foreach (s_voice_table.Record voice in s_VoiceTable.records)
		{
			if(voice_table_id == voice.voice_table_id)
			{
				serifs.Add (voice);
			}
		}

		return serifs;
	}

	/// <summary>
	/// Returns the smoke voice table's records as read from s_SmokeVoiceTime; the first call loads
	/// the table.
	/// </summary>
	public static List<s_smoke_voice_time.Record> GetSmokeVoiceTimeDatas()
	{
		return s_SmokeVoiceTime.records;
	}

	/// <summary>
	/// An empty table only logs a warning. The loop then finds nothing and 0 is returned, which is
	/// the same result as a type with no matching record.
	/// </summary>
	public static int GetVoiceRateByType(Constants.eVoiceRateType  type)
	{
		if(s_VoiceRate.records.Count <= 0)
		{
			Debug.LogWarning ("セリフ確率情報が見つかりません");
		}

		foreach (s_voice_rate.Record rec in s_VoiceRate.records) {
			if (rec.id == (int)type) {
				return rec.rate;
			}
		}
		return 0;
	}

	public static string GetAchievementExplainById(int explain_id)
	{
		return null;
	}

	/// <summary>
	/// Gathers every collider record for the object id, in table order. An unmatched id gives an
	/// empty array, not null.
	/// </summary>
	public static s_lunchbox_colliders.Record[] GetLunchBoxCollidersByID(int lunchbox_object_id)
	{
		List<s_lunchbox_colliders.Record> temp = new List<s_lunchbox_colliders.Record>();
		foreach(s_lunchbox_colliders.Record rec in s_LunchBoxColliders.records)
		{
			if(lunchbox_object_id == rec.id)
			{
				temp.Add (rec);
			}
		}
		return temp.ToArray ();
	}

	/// <summary>
	/// Returns the text of the first record with this id, or null.
	/// </summary>
	public static string GetDiagnosticationTextById(int diagnostication_id)
	{
		foreach(s_diagnostication_text.Record rec in s_DiagnosticationText.records)
		{
			if(diagnostication_id != rec.id)
			{
				continue;
			}

			return rec.text;
		}
		return null;
	}

	/// <summary>
	/// Returns the flag name of the first record with this id, or null.
	/// </summary>
	public static string GetTutorialFlagNameById(int flag_id)
	{
		foreach(s_tutorial_flag.Record rec in s_TutorialFlag.records)
		{
			if(flag_id == rec.id)
			{
				return rec.flag_name;
			}
		}
		return null;
	}

	/// <summary>
	/// Returns the first tutorial record with this id, or null.
	/// </summary>
	public static s_tutorial.Record GetTutorialById(int id)
	{
		foreach (s_tutorial.Record rec in s_Tutorial.records)
		{
			if (id == rec.id)
			{
				return rec;
			}
		}
		return null;
	}

	/// <summary>
	/// Matches the record's announce_id against the given text id. The id usually comes from one of
	/// the two announce lookups below. Returns null when nothing matches.
	/// </summary>
	public static s_announce_text.Record GetAnnounceText(int _text_id)
	{
		foreach (s_announce_text.Record rec in s_AnnounceTexts.records)
		{
			if (rec.announce_id == _text_id)
			{
				return rec;
			}
		}
		return null;
	}

	/// <summary>
	/// Matches the record's union field against the effect id and returns its announce_text id,
	/// which GetAnnounceText then resolves. Returns -1 when none matches.
	/// </summary>
	public static int GetAnnounceTextIdByItemEffectId(int _effect_id)
	{
		foreach (s_announce.Record rec in s_Announce.records)
		{
			if (rec.union == _effect_id)
			{
				return rec.announce_text;
			}
		}
		return -1;
	}

	/// <summary>
	/// Same as GetAnnounceTextIdByItemEffectId, but matches on announce_category.
	/// </summary>
	public static int GetAnnounceTextIdByCategoryId(int _announce_category_id)
	{
		foreach (s_announce.Record rec in s_Announce.records)
		{
			if (rec.announce_category == _announce_category_id)
			{
				return rec.announce_text;
			}
		}
		return -1;
	}

	/// <summary>
	/// Returns the first record whose notification_id matches, or null.
	/// </summary>
	public static s_notification_text.Record GetNotificationText(int _notification_id)
	{
		foreach (s_notification_text.Record rec in s_notificationTexts.records)
		{
			if (rec.notification_id == _notification_id)
			{
				return rec;
			}
		}
		return null;
	}

	/// <summary>
	/// Both the place and the notification type must match. The first such record is returned,
	/// otherwise null.
	/// </summary>
	public static s_notification_text.Record GetNotificationTextByCookWareId(int _cookwareId , Constants.eNotificationType type)
	{
		foreach (s_notification_text.Record rec in s_notificationTexts.records)
		{
			if (rec.place == _cookwareId && rec.notification_type == (int)type)
			{
				return rec;
			}
		}
		return null;
	}

	/// <summary>
	/// Returns the Text of the first record with this id, or null.
	/// </summary>
	public static string GetScrollText(int _scroll_text_id)
	{
		foreach (s_scroll_text.Record rec in s_scrollText.records)
		{
			if (rec.id == _scroll_text_id)
			{
				return rec.Text;
			}
		}
		return null;
	}

	/// <summary>
	/// An atlas id can map to several records. All of them are returned in table order, or an empty
	/// list when none match.
	/// </summary>
	public static List<s_ab_atlases.Record> GetABAtlasNamesById(Atlases.eAssetBundleAtlas atlasId)
	{
		List<s_ab_atlases.Record> temp = new List<s_ab_atlases.Record>();
		int id = (int)atlasId;

		foreach (s_ab_atlases.Record rec in s_AbAtlases.records)
		{
			if (rec.id == id)
			{
				temp.Add (rec);
			}
		}
		return temp;
	}

	/// <summary>
	/// Returns the first matching record's ab_file converted with ToString, or null when the voice
	/// id is absent.
	/// </summary>
	public static string GetABVoiceFileNameById(int voice_id)
	{
		foreach (s_ab_voices.Record rec in s_AbVoices.records)
		{
			if(rec.voice_id == voice_id)
			{
				return rec.ab_file.ToString();
			}
		}
		return null;
	}

	/// <summary>
	/// Returns the name of the first cookware record with this id, or null.
	/// </summary>
	public static string GetABCookwareNameById(int cookware_id)
	{
		foreach (s_ab_cookwares.Record rec in s_AbCookwares.records)
		{
			if (rec.id == cookware_id)
			{
				return rec.name;
			}
		}
		return null;
	}


	/// <summary>
	/// Returns the first record with this id, or null through List.Find when none matches.
	/// </summary>
	public static s_ad_nend_data.Record GetAdNendDataById(int nend_id)
	{
		s_ad_nend_data.Record rec = s_AdNendData.records.Find (
			delegate(s_ad_nend_data.Record obj) {
				return obj.id == nend_id;
			}
		);
		
		return rec;
	}

	// NEND広告の間隔を取得
	public static double GetAdNendIntervalByPopupBannerId(Constants.ePopupBannerId popupBannerId)
	{
		int id = (int)popupBannerId;

		// The interval is read by position, not by id: it is held by the record eleven places past
		// the banner id. Example: banner id 2 reads records[13].union_int, and with only 13
		// records the method returns -1 instead. The int value is returned widened to double.
		int nextIndex = id + 10 + 1;

		if (nextIndex >= s_AdNendData.records.Count) {
			return -1;
		}

		int value = s_AdNendData.records [nextIndex].union_int;

		return value;
	}

	// バナーYポジを取得
	public static float GetBannerPosYRate(int bannerId)
	{
		s_nend_pos.Record rec = s_Nend_pos.records.Find (
			delegate(s_nend_pos.Record obj) {
				return obj.pos_id == bannerId;
			}
		);
		if (rec == null) {
			return 0;
		}
		// float.Parse reads the stored text with the current culture and throws FormatException
		// for text it cannot parse. A missing banner id returns 0 before this line is reached.
		float pos_y = float.Parse (rec.pos_y_rate);
		return pos_y;
	}


	//3DSから新規で調理中のパッケージを配置できるよう
	public static s_food_stuff_positions.Record[] GetFoodStuffPositionByID(int cookwareId)
	{
		// Collects every position record whose place_id equals the cookware id, in table order. An
		// unmatched id gives an empty array.
		List<s_food_stuff_positions.Record> list = new List<s_food_stuff_positions.Record>();

		foreach (s_food_stuff_positions.Record rec in s_FoodStuffPositions.records)
		{
			if(rec.place_id == cookwareId)
			{
				list.Add (rec);
			}
		}
		return list.ToArray ();
	}

	/// <summary>
	/// Packs the first matching record into one Vector3: x and y as stored, and z holding the zoom
	/// scale converted from percent. Example: x 10, y -20, scale 150 gives (10, -20, 1.5). With no
	/// match the result stays Vector3.zero.
	/// </summary>
	public static UnityEngine.Vector3 GetCookwareZoomPosByID(int cookwareId)
	{
		UnityEngine.Vector3 zoom = UnityEngine.Vector3.zero;

		foreach (s_cookware_zoom_pos.Record rec in s_CookwareZoomPos.records)
		{
			if(rec.cookware_id == cookwareId)
			{
				zoom.x = rec.x;
				zoom.y = rec.y;
				zoom.z = rec.scale / 100.0f;
				break;
			}
		}
		return zoom;
	}

	/// <summary>
	/// Returns every record with this reform id, in table order, or an empty list.
	/// </summary>
	public static List<s_reform_objects.Record> GetReformObjectsByID(int reform_id)
	{
		List<s_reform_objects.Record> reform_objects = new List<s_reform_objects.Record> ();

		foreach (s_reform_objects.Record rec in s_ReformObjects.records)
		{
			if(rec.id != reform_id)
			{
				continue;
			}
			reform_objects.Add (rec);
		}
		return reform_objects;
	}

	/// <summary>
	/// Returns the first event BGM record whose id equals reform_id, or null.
	/// </summary>
	public static s_event_bgm.Record GetEventBgmByID( int reform_id )
	{
		s_event_bgm.Record rec = s_EventBGM.records.Find( data => data.id == reform_id );

		if( rec != null ) {
			return rec;
		}
			
		return null;
	}

	/// <summary>
	/// Falls back to the name BGM_Default when no record exists for the reform id. A time zone
	/// outside the three cases uses the morning track.
	/// </summary>
	public static string GetBgmNameByTimeZone( int reform_id, GDUtillity.eTimeZone timeZone )
	{
		s_event_bgm.Record bgmData = GetEventBgmByID( reform_id );

		if( bgmData == null ) {
			return "BGM_Default";
		}

		switch ( timeZone ) {
			case GDUtillity.eTimeZone.MORNING:
				return bgmData.morning;

			case GDUtillity.eTimeZone.DAYTIME:
				return bgmData.daytime;
			
			case GDUtillity.eTimeZone.NIGHT:
				return bgmData.night;

			default:
				return bgmData.morning;
		}
	}

	/// <summary>
	/// Returns the first voice name record with this id, or null.
	/// </summary>
	public static s_voice_name.Record GetVoiceNameById( int id )
	{
		foreach( s_voice_name.Record rec in s_VoiceName.records )
		{
			if( id != rec.id )
			{
				continue;
			}

			return rec;
		}
		return null;
	}

	/// <summary>
	/// Returns the soy sauce drop voice records as read from s_VoiceSoySauceDrop; the first call
	/// loads the table.
	/// </summary>
	public static List<s_voice_soy_sauce_drop.Record> GetVoiceSoySauceDropDatas(){
		return s_VoiceSoySauceDrop.records;
	}

	/// <summary>
	/// Returns the first record whose voice_id matches, or null.
	/// </summary>
	public static s_voice_soy_sauce_drop.Record GetVoiceSoySauceDropById(int voice_id){

		foreach(s_voice_soy_sauce_drop.Record rec in s_VoiceSoySauceDrop.records)
		{
			if(voice_id != rec.voice_id)
			{
				continue;
			}
		
			return rec;
		}
		return null;
	}

	/// <summary>
	/// Returns the soy sauce drop records as read from s_SoySauceDrop; the first call loads the
	/// table.
	/// </summary>
	public static List<s_soy_sauce_drop.Record> GetSoySauceDropDatas(){
		return s_SoySauceDrop.records;
	}
}
