/*
 * Holds the player's recipe records, each a recipe id and a bought flag, in a static list that
 * SetUserReceipeData fills or updates. Its status queries combine these records with the
 * DataRecipe master data, the player's cookware grade from UserCookware, and egg and item
 * ownership from UserEgg and UserItem. GetRecipeStatus checks them in a fixed order: IsVisible,
 * then IsHaveRecipe, then IsBuyRecipe. SetUserReceipeData with a list must run first; until then
 * the lookups return null or false, and the single-record overload cannot be used.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// ユーザー別の料理状態取得用クラス名
/// </summary>
public class UserRecipe
{
    /// <summary>
    /// レシピステータス
    /// </summary>
    public enum eRecipeStatus
    {
        INVISIBLE = 0,      //見えない
        LOCK,               //ロック
        CAN_BUY,            //購入可能
        CAN_COOK,           //作れる
    }
    /// <summary>
    /// 内容
    /// </summary>
    public class Data
    {
        public int mId;
        public bool mIsBuy;

        public Data() //コンストラクタ
        {
        }
        /// <summary>
        /// クローンの作成
        /// </summary>
        /// <returns>このインスタンスのクローン</returns>
        public Data Clone()
        {
            return (Data)this.MemberwiseClone();
        }
    }

    /// <summary>
    /// レシピユーザーデータ
    /// </summary>
    private static List<Data> mUserRecipes = null;

    #region Public interface

    /// <summary>
    /// レシピユーザーデータの取得
    /// </summary>
    /// <returns>レシピユーザーデータ</returns>
    public static List<Data> GetUserRecipeDatas()
    {
        // Returns the stored list itself, so callers that change it change the player's records.
        if (mUserRecipes == null) { return null; }
        return mUserRecipes;
    }

    /// <summary>
    /// IDからレシピユーザーデータの取得
    /// </summary>
    /// <param name='recipe_id'>レシピID</param>
    /// <returns>レシピユーザーデータ</returns>
    public static Data GetUserRecipeDataById(int recipe_id)
    {
        if (mUserRecipes == null) { return null; }

        // Returns the stored record, not a clone, or null when the player has no record for that
        // id.
        Data data = mUserRecipes.Find(x => x.mId == recipe_id);
        return data;
    }

    /// <summary>
    /// IDから調理機で作れるレシピユーザーデータの取得
    /// </summary>
    /// <param name='cookware_id'>調理器ID</param>
    /// <returns>レシピユーザーデータ、無ければnull</returns>
    public static List<Data> GetUserRecipeDatasByCookwareID(int cookware_id)
    {
        if (mUserRecipes == null) { return null; }

        List<Data> datas = new List<Data>();
        
        // The master data decides which recipe ids belong to this cookware; the player's records
        // are then matched against those ids.
        List<DataRecipe.Data> master_datas = DataRecipe.GetRecipeDatasByCookwareId (cookware_id);
        if (master_datas == null) { return null; }
        foreach (DataRecipe.Data recipe in master_datas)
        {
            // Only recipes the player has a record for are added, so the result can be empty even
            // when the cookware has recipes.
            List<Data> user_recipes = mUserRecipes.FindAll(x => x.mId == recipe.mId);
            if (user_recipes != null)
            {
                datas.AddRange(user_recipes);
            }
        }
        return datas;
    }
    /// <summary>
    /// レシピを持っているか
    /// </summary>
    /// <param name='id'>レシピID</param>
    /// <returns>true:レシピを持っている</returns>
    public static bool IsHaveRecipe(int id)
    {
        if (mUserRecipes == null) { return false; }

        // Unknown recipe ids are reported as not owned.
        DataRecipe.Data data_recipe = DataRecipe.GetRecipeDataById(id);
        if (data_recipe == null) { return false; }

        // The recipe's cookware must be owned before any open condition is checked.
        UserCookware.Data user_cookware = UserCookware.GetUserCookWareDataById(data_recipe.mCookWareId);
        if (user_cookware == null) { return false; }

        // For example, a recipe of grade 3 on cookware of grade 2 is not owned, whatever its open
        // condition.
        if (data_recipe.mGrade > user_cookware.mGrade) { return false; }    // 調理器の特殊卵レベルが足りない


        // 料理一覧後の開放条件チェック
		if (data_recipe.mCondition.mOpenCondition == (int)DataRecipe.eOPEN_CONDITION.DEFAULT_OPEN)
		{ //1:アプリ初期起動時
			return true;
		}
		else if (data_recipe.mCondition.mOpenCondition == (int)DataRecipe.eOPEN_CONDITION.HAVE_GUDETAMA)
		{ // 5:持っている卵による
            // The egg id to check is taken from mOpenConditionValue.
            if (!UserEgg.IsHaveEggById(data_recipe.mCondition.mOpenConditionValue))
            {
                return false;
            }
        }
		else if (data_recipe.mCondition.mOpenCondition == (int)DataRecipe.eOPEN_CONDITION.HAVE_ITEM)
		{ // 6:持っているアイテムによる
			// The item id to check is taken from mOpenConditionValue.
			if (!UserItem.IsHave (data_recipe.mCondition.mOpenConditionValue))
			{
				return false;
			}
		}
        else if (data_recipe.mCondition.mOpenCondition == (int)DataRecipe.eOPEN_CONDITION.SEL_RECIPE_COOK_COUNT)
        { // 7:卵のコンプ数
            // mOpenConditionValue names the recipe and mOpenConditionValue2 the needed make count;
            // for example, a requirement of 10 with a count of 9 fails, and a count of 10 passes.
            if (data_recipe.mCondition.mOpenConditionValue2 > UserEgg.GetMakeCountByRecipeId(data_recipe.mCondition.mOpenConditionValue))
            {
                return false;
            }
        }
		else
		{ // その他:選択したレシピによる
			// For every other condition, having a player record is enough to count as owned, and
			// the switch below is skipped.
			Data user_recipe = mUserRecipes.Find(x => x.mId == id);
            if (user_recipe == null)
            {
                switch (data_recipe.mCondition.mOpenCondition)
                {
					// Without a record, every prerequisite recipe must be complete in the
					// IsCompleteRecipe sense; an empty prerequisite list passes.
					case (int)DataRecipe.eOPEN_CONDITION.COMP_RECIPES: // 3:選択したレシピレシピによる
					foreach (int need_id in data_recipe.mNeedOpenRecipeIds)
					{
                        if (!IsCompleteRecipe(need_id))
                        {
                            return false;
                        }
                    }
                    break;

					// These two conditions can only be met by a record from the server, so with no
					// record the recipe is not owned.
					case (int)DataRecipe.eOPEN_CONDITION.HAVE_SERVER_DATA: // 4:または選択したレシピレシピによる
					case (int)DataRecipe.eOPEN_CONDITION.HAVE_RECIPE: // 2:または選択したレシピレシピにより開放。レシピコンプリート
					return false;
				}
            }
		}
        // Also reached by open conditions not handled above, which count as owned once the
        // cookware checks pass.
        return true;
    }

    /// <summary>
    /// 表示するか
    /// </summary>
    /// <param name="id">レシピID</param>
    /// <returns>true:表示する</returns>
    public static bool IsVisible(int id)
    {
        // 料理マスターデータ取得
        DataRecipe.Data data_recipe = DataRecipe.GetRecipeDataById(id);
        // Unknown ids are hidden.
        if (data_recipe == null) { return false; }

        // 条件によって、表示するか切り替える
        if (data_recipe.mCondition.mOpenCondition == (int)DataRecipe.eOPEN_CONDITION.COMP_RECIPES)
        {   // 3:// 3:選択したレシピレシピによる
            // Only recipes with the COMP_RECIPES condition can be hidden; they show only when
            // every prerequisite has been bought. All other recipes are always visible.
            foreach (int need_id in data_recipe.mNeedOpenRecipeIds)
            {
                if (!IsBuyRecipe(need_id))
                {
                    return false;
                }
            }
        }
        return true;
    }

    /// <summary>
    /// 購入しているレシピか
    /// </summary>
    /// <param name='id'>レシピID</param>
    /// <returns>true:購入している</returns>
    public static bool IsBuyRecipe(int id)
    {
        if (mUserRecipes == null) { return false; }

        // Buying requires ownership first, so every ownership rule also applies here.
        if (!IsHaveRecipe(id)) { return false; }

        DataRecipe.Data data_recipe = DataRecipe.GetRecipeDataById(id);
        if (data_recipe == null) { return false; }

        UserCookware.Data user_cookware = UserCookware.GetUserCookWareDataById(data_recipe.mCookWareId);
        if (user_cookware == null) { return false; }

        //料理条件で購入状態にする
        if (data_recipe.mCondition.mCookingCondition == (int)DataRecipe.eCOOKING_CONDITION.DEFAULT_OPEN)
        { // 1:常時
            // Recipes that can always be cooked count as bought even without a player record.
            return true;
        }
        Data user_recipe = mUserRecipes.Find(x => x.mId == id);
        if (user_recipe == null) { return false; }

        // Otherwise the server's bought flag decides.
        return user_recipe.mIsBuy;
    }

    /// <summary>
    /// レシピユーザー状態をセット
    /// </summary>
    /// <param name='user_recipes'>受取全データ</param>

    public static void SetUserReceipeData(List<Data> user_recipes)
    {
        // Null is treated as "no records", which still marks the data as loaded.
        if (user_recipes == null)
        {
            user_recipes = new List<Data>();
        }
        // The list is copied, but the Data objects in it are shared with the caller.
        mUserRecipes = new List<Data>(user_recipes);
    }

    /// <summary>
    /// レシピユーザー状態をセット
    /// </summary>
    /// <param name='user_recipe'>受取ユーザーレシピ</param>
    public static void SetUserReceipeData(Data user_recipe)
    {
        if (user_recipe == null) { return; }

        // Requires the list overload to have run, because it searches mUserRecipes directly.
        int index = mUserRecipes.FindIndex(x => x.mId == user_recipe.mId);
        if (index < 0)
        {
            // A recipe with no record yet is appended; an existing one is replaced as a whole
            // object.
            mUserRecipes.Add(user_recipe);
        }
        else {
            mUserRecipes[index] = user_recipe;
        }
    }

    /// <summary>
    /// コンプリートしているか
    /// </summary>
    /// <param name='id'>レシピID</param>
    /// <returns>true:コンプリートしている</returns>
    public static bool IsCompleteRecipe(int id)
    {
        DataRecipe.Data data_recipe = DataRecipe.GetRecipeDataById(id);
        List<DataRecipeEgg.Data> recipe_egg = DataRecipeEgg.GetRecipeEggDataByRecipeId(id);

        int num = 0;
        foreach (var data in recipe_egg)
        {
            // Eggs never made, and eggs whose roulette type is FAILURE, are not counted toward
            // completion.
            if ((UserEgg.GetMadeCount(data.mEggId) <= 0) || (data.mRouletteType == (int)DataRecipeEgg.eROULLETE_TYPE.FAILURE)) { continue; }  //持ってない、チート抽選対象外

            num++;
            // Returns true as soon as the count reaches the requirement; for example, with
            // mNeedCollectionNum 3 and eggs A, B, D made and C a FAILURE egg, it returns true at
            // D.
            if (num >= data_recipe.mNeedCollectionNum) { return true; }
        }
        // Fewer qualifying eggs than required, or no eggs at all, means the recipe is not
        // complete.
        return false;
    }

    /// <summary>
    /// Checks are ordered from the strongest state down: hidden beats everything, then cookable
    /// (owned and bought), then buyable (owned only), and LOCK is for visible recipes that are not
    /// owned.
    /// </summary>
    public static eRecipeStatus GetRecipeStatus(int recipe_id)
    {
        if(!IsVisible(recipe_id))
        { return eRecipeStatus.INVISIBLE; }

        if(IsHaveRecipe(recipe_id))
        {
            if(IsBuyRecipe(recipe_id))
            { return eRecipeStatus.CAN_COOK; }

            return eRecipeStatus.CAN_BUY;
        }

        return eRecipeStatus.LOCK;
    }
    #endregion
}
