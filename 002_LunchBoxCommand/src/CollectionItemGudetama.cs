/*
 * Backs one entry of the egg dictionary. Init takes a DictionaryData and fills either a list-row
 * layout or an icon-cell layout of the same GameObject. It also decides whether the entry is shown
 * locked, and records in mIsOpenDetail whether a click may open the parent tab's detail popup. The
 * recipe-derived properties check the egg's roulette type and treat a FAILURE egg as having no
 * recipe or cookware. The static Compare methods are Comparison delegates for List.Sort, and all
 * but CompareByName fall back on CompareByNumber for ties. Init must run before any property or
 * comparer, since they all read mDictionaryData.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CollectionItemGudetama : GMonoBehaviour {
  /// <summary>
  /// Cookware icon id used in list mode until a usable recipe overrides it. The entry with
  /// dictionary id 1 overrides it with 0 instead.
  /// </summary>
  private const int UNKNOWN_COOKWARE_ICON_ID = 9999;
  
  private DictionaryTabGudetama mParent;
  private DictionaryManager.DictionaryData mDictionaryData;
  private DictionaryTabGudetama.eDisplaytype mDisplayType;
  private string mName;
  /// <summary>
  /// Set by Init to true when the egg has been made, or when it is unmade but has no recipe or a
  /// bought one. OnClickButton opens the detail popup only while this is true.
  /// </summary>
  private bool mIsOpenDetail;

  /// <summary>
  /// Returns 0 for a FAILURE-roulette egg or when there is no recipe egg. Callers treat RecipeId
  /// &gt; 0 as a recipe that may still need buying.
  /// </summary>
  public int RecipeId {
    get {
      var recipe_id = 0;

      var recipeEggData = DataRecipeEgg.GetRecipeEggDataById(mDictionaryData.mEgg.mId);
      if(recipeEggData != null){
        if(recipeEggData.mRouletteType == (int)DataRecipeEgg.eROULLETE_TYPE.FAILURE){
          return recipe_id;
        }
      }
      
      if (mDictionaryData.mRecipeEgg != null) {
        recipe_id = mDictionaryData.mRecipeEgg.mRecipeId;
      }

      return recipe_id;
    }
  }
  /// <summary>
  /// Falls back to the common 'etc' text when there is no recipe egg or its recipe id has no
  /// DataRecipe entry. Unlike RecipeId, it does not check the roulette type, so a FAILURE egg that
  /// has a recipe egg still gets that recipe's name.
  /// </summary>
  public string RecipeName{
    get{
      var recipe_name = StaticDataLoader.GetCommonTextByKey("dictionary_recipe_name_etc");
      if (mDictionaryData.mRecipeEgg != null) {
        var recipe_data = DataRecipe.GetRecipeDataById(mDictionaryData.mRecipeEgg.mRecipeId);
        if (recipe_data != null) {
          recipe_name = recipe_data.mName;
        }
      }
      return recipe_name;
    }
  }
  /// <summary>
  /// Same lookup as RecipeName but returns mShortName. List mode in Init does its own short-name
  /// lookup instead of using this property.
  /// </summary>
  public string RecipeShortName{
    get{
      var recipe_name = StaticDataLoader.GetCommonTextByKey("dictionary_recipe_name_etc");
      if (mDictionaryData.mRecipeEgg != null) {
        var recipe_data = DataRecipe.GetRecipeDataById(mDictionaryData.mRecipeEgg.mRecipeId);
        if (recipe_data != null) {
          recipe_name = recipe_data.mShortName;
        }
      }
      return recipe_name;
    }
  }
  /// <summary>
  /// Reads mCookWareId, the field used for recipe sorting and page grouping. This differs from the
  /// mCookwareIcon field that draws the list icon. A result of 0 means a FAILURE egg or no usable
  /// recipe.
  /// </summary>
  public int CookwareId{
    get{
      var cookware_id = 0;
      
      var recipeEggData = DataRecipeEgg.GetRecipeEggDataById(mDictionaryData.mEgg.mId);
      if(recipeEggData != null){
        if(recipeEggData.mRouletteType == (int)DataRecipeEgg.eROULLETE_TYPE.FAILURE){
          return cookware_id;
        }
      }
      // タップ・トレイ判定のレシピからタップ・トレイのクックウェアID取得.
      if (mDictionaryData.mRecipeEgg != null) {
        var recipe_data = DataRecipe.GetRecipeDataById(mDictionaryData.mRecipeEgg.mRecipeId);
        if (recipe_data != null) {
          cookware_id = recipe_data.mCookWareId;
        }
      }
      
      return cookware_id;
    }
  }
  /// <summary>
  /// Separator title for recipe sort. It is empty for a FAILURE egg. Otherwise it is the default
  /// format filled with the cookware name and RecipeName, using cookware id 0 when there is no
  /// recipe.
  /// </summary>
  public string SortRecipeTitle{
    get{
      var cookware_id = 0;
      
      var recipeEggData = DataRecipeEgg.GetRecipeEggDataById(mDictionaryData.mEgg.mId);
      if(recipeEggData != null){
        if(recipeEggData.mRouletteType == (int)DataRecipeEgg.eROULLETE_TYPE.FAILURE){
          return string.Empty;
        }
      }
      // タップ・トレイ判定のレシピからタップ・トレイのクックウェアID取得.
      if (mDictionaryData.mRecipeEgg != null) {
        var recipe_data = DataRecipe.GetRecipeDataById(mDictionaryData.mRecipeEgg.mRecipeId);
        if (recipe_data != null) {
          cookware_id = recipe_data.mCookWareId;
        }
      }
      
      return string.Format(StaticDataLoader.GetCommonTextByKey("dictionary_recipe_name_default_fmt"),
                StaticDataLoader.GetCookwareNameById(cookware_id),
                RecipeName);
    }
  }
  public int EggId{
    get{ return mDictionaryData.mEgg.mId; }
  }
  public int Category{
    get{ return mDictionaryData.mEgg.mCategory; }
  }
  public string CategoryName{
    get{ return StaticDataLoader.GetEggCategoryNameById(mDictionaryData.mEgg.mCategory); }
  }
  public bool IsOpenDetail{
    get{ return mIsOpenDetail; }
  }
  /// <summary>
  /// Call once after the prefab is instantiated and before the item is sorted or clicked. The
  /// display type decides which set of child paths is written, so the prefab must have those
  /// children.
  /// </summary>
  public void Init(DictionaryTabGudetama parent, DictionaryManager.DictionaryData dictionaryData, DictionaryTabGudetama.eDisplaytype display_type){
    mParent = parent;
    mDictionaryData = dictionaryData;
    mDisplayType = display_type;
    mName = mDictionaryData.mEgg.mName;
    mIsOpenDetail = false;

    // In list mode, a FAILURE roulette egg shows the failure recipe text and the unknown cookware
    // icon, even if it has a recipe egg.
    var isTapOrTray = false;
    var recipeEggData = DataRecipeEgg.GetRecipeEggDataById(mDictionaryData.mEgg.mId);
    if(recipeEggData != null){
      if(recipeEggData.mRouletteType == (int)DataRecipeEgg.eROULLETE_TYPE.FAILURE){
        isTapOrTray = true;
      }
    }

    if(mDisplayType == DictionaryTabGudetama.eDisplaytype.List){
      // D4 pads the dictionary id to four digits, so 7 becomes 0007.
      Common.ComponentFindChild<UILabel>(gameObject, "Button/Number/Value").text = mDictionaryData.mEgg.mDictionaryId.ToString("D4");
      Common.ComponentFindChild<UILabel>(gameObject, "Button/Category/Value").text = StaticDataLoader.GetEggCategoryNameById(mDictionaryData.mEgg.mCategory);
      globalObject.atlases.SetSpriteByEggId(Common.ComponentFindChild<UISprite>(gameObject, "Button/Icons/Icon"), mDictionaryData.mEgg.mId, Atlases.eCharaSpriteType.ICON);
    
      // タップ・トレイ判定.
      var recipe_name = StaticDataLoader.GetCommonTextByKey("dictionary_recipe_name_failure");
      var cookware_id = UNKNOWN_COOKWARE_ICON_ID;
      if (mDictionaryData.mRecipeEgg != null && isTapOrTray == false) {
        var recipe_data = DataRecipe.GetRecipeDataById(mDictionaryData.mRecipeEgg.mRecipeId);
        if (recipe_data != null) {
          recipe_name = recipe_data.mShortName;
          cookware_id = recipe_data.mCookwareIcon;
        }
      }

      // The entry with dictionary id 1 gets the 'none' recipe text and cookware id 0, whatever the
      // checks above chose.
      if(mDictionaryData.mEgg.mDictionaryId == 1){
        recipe_name = StaticDataLoader.GetCommonTextByKey("dictionary_recipe_name_none");
        cookware_id = 0;
      }

      Common.ComponentFindChild<UILabel>(gameObject, "Button/Recipe/Value").text = recipe_name;
      Common.ComponentFindChild<UILabel>(gameObject, "Button/Serif/Value").text = mDictionaryData.mSerifCount.ToString();
      var cookware_icon = Common.ComponentFindChild<UISprite>(gameObject, "Button/Recipe/Icons/Icon");
      // The cookware icon child may be absent in this layout; in that case the icon step is
      // skipped.
      if(cookware_icon){
        globalObject.atlases.SetCookwareIconSprite(cookware_icon, cookware_id);
        cookware_icon.MakePixelPerfect();
      }
      // Unmade egg: the name is hidden. Chain marks a recipe that exists but is not bought. With
      // no recipe, or once it is bought, the detail popup may still open.
      if (UserEgg.GetMadeCount(mDictionaryData.mEgg.mId) == 0) {
        Common.GoFindChild(gameObject, "Button/NotGet").SetActive(true);
        Common.ComponentFindChild<UILabel>(gameObject, "Button/Name/Value").text = "？？？";
        if (RecipeId > 0 && !UserRecipe.IsBuyRecipe(RecipeId)) {
          Common.GoFindChild(gameObject, "Button/NotGet/Chain").SetActive(true);
        }
        else {
          Common.GoFindChild(gameObject, "Button/NotGet/Chain").SetActive(false);
          mIsOpenDetail = true;
        }
      }
      else {
        Common.GoFindChild(gameObject, "Button/NotGet").SetActive(false);
        Common.ComponentFindChild<UILabel>(gameObject, "Button/Name/Value").text = mName;
        mIsOpenDetail = true;
      }
    }
    else {
      Common.ComponentFindChild<UILabel>(gameObject, "LabelNumber").text = mDictionaryData.mEgg.mDictionaryId.ToString("D4");
      globalObject.atlases.SetSpriteByEggId(Common.ComponentFindChild<UISprite>(gameObject, "Chara"), mDictionaryData.mEgg.mId, Atlases.eCharaSpriteType.ICON);
      Common.ComponentFindChild<UILabel>(gameObject, "Serif/Label").text = mDictionaryData.mSerifCount.ToString();
      // Only the icon layout wires its click to OnClickButton here.
      Common.GoSetCallBackButtonOnClickEvent(gameObject, this, "OnClickButton");
      // Same lock rules as the list layout, applied under Lock instead of Button/NotGet.
      if (UserEgg.GetMadeCount(mDictionaryData.mEgg.mId) == 0) {
        Common.GoFindChild(gameObject, "Lock").SetActive(true);
        if (RecipeId > 0 && !UserRecipe.IsBuyRecipe(RecipeId)) {
          Common.GoFindChild(gameObject, "Lock/Chain").SetActive(true);
        }
        else {
          Common.GoFindChild(gameObject, "Lock/Chain").SetActive(false);
          mIsOpenDetail = true;
        }
        Common.ComponentFindChild<UILabel>(gameObject, "LabelName").text = "？？？";
      }
      else {
        Common.GoFindChild(gameObject, "Lock").SetActive(false);
        Common.ComponentFindChild<UILabel>(gameObject, "LabelName").text = mName;
        mIsOpenDetail = true;
      }
    }
  }
  
  /// <summary>
  /// Clicks on entries that Init left locked do nothing.
  /// </summary>
  public void OnClickButton() {
    if (!mIsOpenDetail) {
      return;
    }
    mParent.OpenPopupEggDetail(mDictionaryData);
  }

  /// <summary>
  /// Orders by ascending dictionary id; a negative result puts a first.
  /// </summary>
  public static int CompareByNumber(CollectionItemGudetama a, CollectionItemGudetama b) {
    return a.mDictionaryData.mEgg.mDictionaryId - b.mDictionaryData.mEgg.mDictionaryId;
  }
  
  public static int CompareByName(CollectionItemGudetama a, CollectionItemGudetama b) {
    // Case-insensitive comparison of egg names under ja-JP culture rules. Equal names get no
    // further tie-break.
    return string.Compare(a.mName, b.mName, true, new System.Globalization.CultureInfo("ja-JP"));
  }

  /// <summary>
  /// Orders by ascending category, then by dictionary number within a category.
  /// </summary>
  public static int CompareByCategory(CollectionItemGudetama a, CollectionItemGudetama b) {
    if (a.mDictionaryData.mEgg.mCategory == b.mDictionaryData.mEgg.mCategory) {
      return CompareByNumber(a, b);
    }
    return a.mDictionaryData.mEgg.mCategory - b.mDictionaryData.mEgg.mCategory;
  }

  /// <summary>
  /// Orders by cookware id, then recipe grade, then recipe id, then number. A FAILURE egg, or one
  /// without a usable recipe, keeps cookware Int32.MaxValue, grade 0 and recipe 0. Such eggs sort
  /// after those with non-negative cookware ids, where their CookwareId of 0 forms one run for
  /// makePageCtrlTbl.
  /// </summary>
  public static int CompareByRecipe(CollectionItemGudetama a, CollectionItemGudetama b) {
    var a_cookware_id = Int32.MaxValue;
    var a_rarity = 0;
    var a_recipe_id = 0;
    var recipeEggData1 = DataRecipeEgg.GetRecipeEggDataById(a.mDictionaryData.mEgg.mId);
    if(recipeEggData1 == null || recipeEggData1.mRouletteType != (int)DataRecipeEgg.eROULLETE_TYPE.FAILURE){
      if (a.mDictionaryData.mRecipeEgg != null) {
        a_recipe_id = a.mDictionaryData.mRecipeEgg.mRecipeId;
        var recipe_data = DataRecipe.GetRecipeDataById(a_recipe_id);
        if (recipe_data != null) {
          a_cookware_id = recipe_data.mCookWareId;
          a_rarity = recipe_data.mGrade;
        }
      }
    }

    var b_cookware_id = Int32.MaxValue;
    var b_rarity = 0;
    var b_recipe_id = 0;
    var recipeEggData2 = DataRecipeEgg.GetRecipeEggDataById(b.mDictionaryData.mEgg.mId);
    if(recipeEggData2 == null || recipeEggData2.mRouletteType != (int)DataRecipeEgg.eROULLETE_TYPE.FAILURE){
      if (b.mDictionaryData.mRecipeEgg != null) {
        b_recipe_id = b.mDictionaryData.mRecipeEgg.mRecipeId;
        var recipe_data = DataRecipe.GetRecipeDataById(b_recipe_id);
        if (recipe_data != null) {
          b_cookware_id = recipe_data.mCookWareId;
          b_rarity = recipe_data.mGrade;
        }
      }
    }
    
    // For example, cookware 2 against 5 gives -3, so a comes first. Grade is compared only when
    // the cookware ids are equal.
    var cookware_diff = a_cookware_id - b_cookware_id;
    if (cookware_diff != 0) {
      return cookware_diff;
    }
    var rarity_diff = a_rarity - b_rarity;
    if (rarity_diff != 0) {
      return rarity_diff;
    }
    var recipe_diff = a_recipe_id - b_recipe_id;
    if (recipe_diff != 0) {
      return recipe_diff;
    }
    return CompareByNumber(a, b);
  }

  /// <summary>
  /// Supplies the serif count that is the primary key of both serif comparers.
  /// </summary>
  private static int getVoiceCount(DictionaryManager.DictionaryData dictionary_data) {
    return dictionary_data.mSerifCount;
  }
  /// <summary>
  /// Orders by ascending serif count. On a tie, made eggs come before unmade ones, then unlocked
  /// (no recipe, or recipe bought) before locked, then by dictionary number.
  /// </summary>
  public static int CompareBySerifUpper(CollectionItemGudetama a, CollectionItemGudetama b) {
    var a_seriif_count = getVoiceCount(a.mDictionaryData);
    var b_seriif_count = getVoiceCount(b.mDictionaryData);
    if (a_seriif_count == b_seriif_count) {
      // 得したエピソードを優先
      var a_have = UserEgg.GetMadeCount(a.EggId) > 0;
      var b_have = UserEgg.GetMadeCount(b.EggId) > 0;
      if (a_have == b_have) {
        // アンロック済みを優先
        var a_unlock = a.RecipeId <= 0 || UserRecipe.IsBuyRecipe(a.RecipeId);
        var b_unlock = b.RecipeId <= 0 || UserRecipe.IsBuyRecipe(b.RecipeId);
        if (a_unlock == b_unlock) {
          return CompareByNumber(a, b);
        }
        return a_unlock ? -1 : 1;
      }
      return a_have ? -1 : 1;
    }
    return a_seriif_count - b_seriif_count;
  }

  /// <summary>
  /// Swapping the arguments reverses every key, not just the count: descending count, unmade before
  /// made, locked before unlocked, and higher number first.
  /// </summary>
  public static int CompareBySerifLower(CollectionItemGudetama a, CollectionItemGudetama b) {
    return CompareBySerifUpper(b, a);
  }
}
