using UnityEngine;

//レシピ詳細ポップアップ
public class PopupRecipeDetail : PopupController
{

}
