/*
 * Fills a lock popup for either a hidden egg or a locked recipe, and lets the player close it with
 * the back key or a button. Init picks the egg or recipe filler by type; each filler writes a
 * title and a condition text, and adds a progress line when the unlock rule has a count. Init then
 * registers BackButton with BackButtonDispatcher. The three UI properties find their child
 * components on first read and cache them. OnCloseButton closes the popup and pops that dispatcher
 * entry, while BackButton only closes it.
 */
using UnityEngine;

/// <summary>
/// シークレットエッグ(謎の卵)を選択した時に表示するポップアップ
/// </summary>
public class PopupSimpleLock : PopupController {

	public enum eLockObjectType
	{
		SECRET_EGG,		// シークレット卵
		LOCK_RECIPE,	// 開放レシピ
	};

	private  UILabel mTitleLabel;
	/// <summary>
	/// Looked up under the popup's transform on first read and cached in mTitleLabel; the condition
	/// label and icon properties below work the same way.
	/// </summary>
	private UILabel titleLabel
	{
		get {
			if (mTitleLabel == null) {
				mTitleLabel = transform.FindChild("TransformObject/LabelName").GetComponent<UILabel>();
			}
			return mTitleLabel;
		}
	}

	private UILabel mConditionLabel;
	private UILabel conditionLabel
	{
		get {
			if (mConditionLabel == null) {
				mConditionLabel = transform.FindChild("TransformObject/Lock/LabelCondition").GetComponent<UILabel>();
			}
			return mConditionLabel;
		}
	}

	private UISprite mItemIcon;
	private UISprite itemIcon
	{
		get {
			if (mItemIcon == null) {
				mItemIcon = transform.FindChild("TransformObject/Item").GetComponent<UISprite>();
			}
			return mItemIcon;
		}
	}

	// 初期化
	public void Init(eLockObjectType type, int id)
	{
		switch (type) {
		case eLockObjectType.SECRET_EGG:	// 謎の卵
			InitEgg (id);
			break;
		case eLockObjectType.LOCK_RECIPE:	// 開放レシピ
			InitRecipe(id);
			break;
		default:
			// An unknown type still reaches the back-key registration below, so the popup can
			// still be dismissed.
			Debug.LogError("ありえないステート:" + type.ToString());
			break;
		}
		// バックキー
		// 開く時に追加
		BackButtonDispatcher.Add(BackButton, stopperFlag : false);
	}

	// 戻るボタン処理
	public void BackButton()
	{
		// 閉じる
		Close ();
	}

	// 卵の情報で初期化
	private void InitEgg(int eggId)
	{
		DataEgg.Data eggData = DataEgg.GetEggDataById (eggId);

		titleLabel.text = eggData.mName;

		DataRecipeEgg.Data recipeEggData = DataRecipeEgg.GetRecipeEggDataById(eggId);

		string achieveAdd = string.Empty;

		// Only eggs hidden behind an achievement get a progress line such as "\n3 / 10", built
		// from the user's current count and the count the achievement needs.
		if (recipeEggData.mHiddenType == (int)DataRecipeEgg.eHIDDEN_TYPE.ACHIEVEMENT) {
			DataAchieve.Data achieveData = DataAchieve.GetAchieveDataById(recipeEggData.mHiddenUnionInt);
			if (achieveData != null) {
				int nowAchieveCount = UserAchieve.GetAchieveCount (achieveData.mId, DataAchieve.GetNeedAchieveCount(achieveData), globalObject);
				int maxAchieveCount = DataAchieve.GetNeedAchieveCount(achieveData);
				achieveAdd = string.Format ("\n{0} / {1}", nowAchieveCount, maxAchieveCount);
			}
		}
		s_egg_explain.Record rec = StaticDataLoader.GetEggExplainDataById (eggId);
		// With no explain record, the condition label keeps its prefab text and the progress line
		// is dropped.
		if (rec != null) {
			conditionLabel.text = rec.lock_text + achieveAdd;
		}
		globalObject.atlases.SetSpriteByEggId(itemIcon, eggId, Atlases.eCharaSpriteType.SMALL);
		itemIcon.MakePixelPerfect();
		// The black tint draws the egg icon as a silhouette.
		itemIcon.color = Color.black;
	}

	// レシピの情報で初期化
	private void InitRecipe(int recipeId)
	{
		DataRecipe.Data recipeData = DataRecipe.GetRecipeDataById (recipeId);

		titleLabel.text = StaticDataLoader.GetCookwareNameById(recipeData.mCookWareId) + recipeData.mName;
		s_recipe_text.Record rec = StaticDataLoader.GetRecipeTextDataById (recipeId);
		conditionLabel.text = rec.lock_text;

		// For a cook-count condition, mOpenConditionValue is the recipe to count and
		// mOpenConditionValue2 is the count needed; the shown count is clamped, so 7 made against
		// 5 needed reads "5 / 5".
		if (recipeData.mCondition.mOpenCondition == (int)DataRecipe.eOPEN_CONDITION.SEL_RECIPE_COOK_COUNT) {
			int makeCount = UserEgg.GetMakeCountByRecipeId(recipeData.mCondition.mOpenConditionValue);
			if (makeCount > recipeData.mCondition.mOpenConditionValue2) {
				makeCount = recipeData.mCondition.mOpenConditionValue2;
			}
			conditionLabel.text += string.Format ("\n{0} / {1}", makeCount, recipeData.mCondition.mOpenConditionValue2);
		}
	}

	/// <summary>
	/// 閉じるボタン押下処理
	/// </summary>
	public void OnCloseButton()
	{
		if (popupState != ePopupState.IDLE)
		{
			return;
		}
		Close();
	      // backKeyから閉じた時に、ボタンから閉じた時(HomeState上から積まれているやつが閉じた時)
	      // 二回閉じるのを阻止するためにpopする
	      BackButtonDispatcher.Pop();
	}
}
