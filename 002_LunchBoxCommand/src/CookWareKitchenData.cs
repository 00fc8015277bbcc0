/*
 * Builds and holds the kitchen state of one cookware from a UserCookware.Data record. Init copies
 * the ids and finish time and turns the stored cookware status into the screen state to resume. It
 * also collects the recipes that the current grade allows and that are not invisible. For cookware
 * 1 it also queues announcements and may request a local save. SetFinishProcessingTime later sets
 * the finish time from the game clock, and IsCooking reports whether cooking_state lies in the
 * in-progress group of states. The globalObject lookup is cached in a static field shared by every
 * instance.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// キッチン情報格納用クラス
/// 料理の状態や調理時間管理を行う.
/// </summary>
[Serializable]
public class CookWareKitchenData {
	private const string FinishProcessingTime = "finish_processing_time";
	private const string CookingRecipeId = "cooking_recipe_id";
	private const string FailureItemId = "failure_item_id";
	private const string CookWareId = "cookWareId";
	private const string CookingState = "cooking_state";
	private const string CookingEggId = "cookingEggId";
	private const string CompleteEggId = "completeEggId";
	private const string CookingResult = "cooking_result";
	private const string UnlockRecipeId = "unlock_recipe_ids";
	private const string IsCompleteFlag = "is_complete_flag";
	private const string AdRetryFlag = "ad_retry_flag";
	private const string CookWarePrefabPath = "/CookWare/CookWare";

	private const int HISTORY_MAX = 3;

	/// <summary> 調理器具ID </summary>
	public int cookWareId;
	/// <summary> 調理完了時間 </summary>
	public DateTime finishProcessingTime = DateTime.MinValue;
	/// <summary> 調理中のレシピID </summary>
	public int cookingRecipeId = -1;
	/// <summary> 失敗時のアイテムID </summary>
	public int	failure_item_id;
	/// <summary> eCOOKING_STATE </summary>
	public HomeStateCooking.eCOOKING_STATE cooking_state;
	/// <summary> 調理中のタマゴID (出現確率の高い) </summary>
	public int	cookingEggId = -1;
	/// <summary> 調理結果ID (実際に手に入ったの) </summary>
	public int	completeEggId = -1;
	/// <summary> eROULLETE_TYPE </summary>
	public DataRecipeEgg.eROULLETE_TYPE cooking_result;
	/// <summary> 解放レシピ </summary>
	public List<int> unlock_recipe_ids = new List<int>();
	/// <summary> 完了フラグ 2013/01/09 Add </summary>
	public bool is_complete_flag;
	/// <summary> 広告から戻ってきたフラグ </summary>
	public bool is_ad_retry_flag;

	/// <summary> clickIdle()で一括処理するとロジックがフリーズしてしなうため、調理完了時刻を消去して待機処理する. Debugのパラメータ</summary>
	public string viewFinishProcessingTime;

	/// <summary>
	/// Static cache filled on first use of globalObject, so the scene search for the object named
	/// "Global" runs only while this field is null.
	/// </summary>
	private static GlobalObject mGlobalObject = null;

	/// <summary>
	/// GlobalObjectの名前短縮
	/// </summary>
	/// <value>The global object.</value>
	protected static GlobalObject globalObject {
		get {
			if( mGlobalObject == null ) {
				mGlobalObject = UnityEngine.GameObject.Find("Global").GetComponent<GlobalObject>();
			}
			return mGlobalObject;
		}
	}

	/// <summary>
	/// 初期化
	/// </summary>
	/// <param name="cookwareData">Cookware data.</param>
	public void Init(UserCookware.Data cookwareData) {

		cookWareId				= cookwareData.mCookwareId;
		// Converted from the stored record; SetFinishProcessingTime replaces this value with the
		// game clock plus the cooking time.
		finishProcessingTime	= Common.GetDateTime(cookwareData.mFinishTime);
		cookingRecipeId			= cookwareData.mRecipeId;
		cookingEggId			= cookwareData.mEggId;
		// Only cookware 1 raises announcements: first the unlock of its grade-1 item, then recipe
		// unlocks.
		if(cookWareId == 1) {
			// クックウェアオーブンをアンロックしたことをお知らせする
			bool result = globalObject.cacheSave.AddAnnounce( CacheSave.eAnnounceType.COOK_WARE, CookwareWrapper.GetItemIdByCookwareInfo(1, 1));

			// レシピ配列を探索
			List<DataRecipe.Data> datas = DataRecipe.GetRecipeDatasByCookwareId( cookWareId, -1 );
			foreach(DataRecipe.Data data in datas) {
				//解放条件が指定のものは表示
				if( data.mGrade == 1 ) {
					if(data.mCondition.mOpenCondition == (int)DataRecipe.eOPEN_CONDITION.DEFAULT_OPEN && data.mCondition.mCookingCondition == (int)DataRecipe.eCOOKING_CONDITION.DEFAULT_OPEN) {
						// A recipe announcement is tried only while no AddAnnounce call has
						// returned true, so at most one true result is recorded per Init. For
						// example, if the cookware announcement returns true, no recipe
						// announcement is tried.
						if( result == false ) {
							// レシピアンロックしたことをお知らせする
							result = globalObject.cacheSave.AddAnnounce( CacheSave.eAnnounceType.GET_RECIPE, data.mId);
						}
					}
				}
			}

			// 何らかのおしらせが発生した場合はローカルセーブする
			if( result )
			{
				// The local save is requested only when an announcement call returned true.
				globalObject.cacheSave.ReqSaveLocal();
			}
		}

		// Stored status becomes the screen to resume. Cooking and both retry statuses resume as
		// cooking. Finish and free double-up go to the GP result, the result status goes to the
		// discover popup, and paid double-up goes to the double-up screen. COOK_WAIT and any
		// unlisted value fall back to recipe selection.
		switch((UserCookware.eCOOKWARE_STATE) cookwareData.mStatus) {
		case UserCookware.eCOOKWARE_STATE.COOKING:
		case UserCookware.eCOOKWARE_STATE.COOKED_RETEY:
		case UserCookware.eCOOKWARE_STATE.COOKED_RETEY_MOVIE:
			cooking_state = HomeStateCooking.eCOOKING_STATE.COOKING_GUDETAMA;
			break;
		case UserCookware.eCOOKWARE_STATE.COOKING_FINISH:
		case UserCookware.eCOOKWARE_STATE.ROULETTE_DOUBLE_UP_FREE:
			cooking_state = HomeStateCooking.eCOOKING_STATE.RESULT_GP;
			break;
		case UserCookware.eCOOKWARE_STATE.COOKING_RESULT:
			cooking_state = HomeStateCooking.eCOOKING_STATE.POPUP_DICSCOVER;
			break;
		case UserCookware.eCOOKWARE_STATE.ROULETTE_DOUBLE_UP:
			cooking_state = HomeStateCooking.eCOOKING_STATE.DOUBLEUP;
			break;
		case UserCookware.eCOOKWARE_STATE.COOK_WAIT:
		default:
			cooking_state = HomeStateCooking.eCOOKING_STATE.SELECT_RECIPE;
			break;
		}
		// The completed egg starts as the stored egg id, the roulette result is reset to UNKNOWN
		// and the completion flag is cleared, whatever their earlier values were.
		completeEggId = cookwareData.mEggId;
		cooking_result = DataRecipeEgg.eROULLETE_TYPE.UNKNOWN;
		is_complete_flag = false;
		// 解放レシピ群の解析
		unlock_recipe_ids = new List<int>();
		// The list is replaced on every Init, so calling Init again does not add duplicates. A
		// null recipe list leaves it empty.
		List<DataRecipe.Data> recipe_datas = DataRecipe.GetRecipeDatasByCookwareId( cookWareId, -1 );
		if(null != recipe_datas) {
			// Recipes above the cookware's grade are skipped. With grade 2, recipes of grade 1 and
			// 2 are kept and grade 3 is dropped.
			foreach( DataRecipe.Data data in recipe_datas ) {
				// 今使っているクックウェアのグレード以下しか解放レシピ見れないよ					
				if(data.mGrade > cookwareData.mGrade) {
					continue;
				}

				// Recipes whose user status is INVISIBLE are left out even when the grade allows
				// them.
				if(UserRecipe.GetRecipeStatus(data.mId) == UserRecipe.eRecipeStatus.INVISIBLE ) continue;
				unlock_recipe_ids.Add(data.mId);
			}
		}


		// Text copy of the finish time, kept in step with finishProcessingTime.
		viewFinishProcessingTime = finishProcessingTime.ToString();	// Debug
	}

	/// <summary>
	/// 調理完了をいつに設定するか.
	/// </summary>
	public void SetFinishProcessingTime(double needSecondDirect = 0) {
		// 調理時間を取得.
		double needSec;
		// Any nonzero argument, negative included, replaces the recipe time. Zero, the default,
		// reads mNeedSeconds of the recipe in cookingRecipeId; a recipe of 90 seconds finishes at
		// the game clock now plus 90 s.
		if(needSecondDirect != 0)
		{
			needSec = needSecondDirect;
		}
		else
		{
			DataRecipe.Data dataRecipe = DataRecipe.GetRecipeDataById(cookingRecipeId);
			needSec = dataRecipe.mNeedSeconds;
		}
		// Time is measured from GameCtrl's clock, not from the device clock.
		finishProcessingTime = GameCtrl.GetNowDateTime().AddSeconds(needSec);
		viewFinishProcessingTime = finishProcessingTime.ToString();	// Debug
	}

	public bool IsCooking()
	{
		// True only for the nine listed states, from the start effect through roulette start.
		// SELECT_RECIPE, RESULT_GP, DOUBLEUP, POPUP_DICSCOVER and any other state count as not
		// cooking.
		if( cooking_state == HomeStateCooking.eCOOKING_STATE.START_GUDETAMA_EFF
		|| cooking_state == HomeStateCooking.eCOOKING_STATE.COOKING_GUDETAMA 
		|| cooking_state == HomeStateCooking.eCOOKING_STATE.COOKING_END_GUDETAMA 
		|| cooking_state == HomeStateCooking.eCOOKING_STATE.CURTAIN_IN 
		|| cooking_state == HomeStateCooking.eCOOKING_STATE.COOKED_CHECK_EFFECT 
		|| cooking_state == HomeStateCooking.eCOOKING_STATE.CURTAIN_OUT 
		|| cooking_state == HomeStateCooking.eCOOKING_STATE.ROULETTE_INIT 
		|| cooking_state == HomeStateCooking.eCOOKING_STATE.ROULETTE 
		|| cooking_state == HomeStateCooking.eCOOKING_STATE.ROULETTE_START 
		)
		{
			return true;
		}
		
		return false;
	}
}
