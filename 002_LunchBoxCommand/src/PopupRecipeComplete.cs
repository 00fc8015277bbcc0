/*
 * Notification popup for a completed recipe; it picks its icon sprite from the cookware kind and
 * the recipe number.
 */
using UnityEngine;

//レシピ制覇通知
public class PopupRecipeComplete : PopupController
{
	//初期化
	public void Init(int cookware_id, int recipe_id)
	{
		UISprite recipe_icon = transform.FindChild("TransformObject/RecipeIcon").GetComponent<UISprite>();

		// The sprite name is a per-cookware prefix plus the recipe id, so cookware 2 with recipe 5
		// gives "RankFryPan5". An unknown cookware only logs an error and leaves the sprite
		// unchanged.
		switch(cookware_id)
		{
		case 1:	// まな板
			recipe_icon.spriteName = "RankChopBoard" + recipe_id;
			break;
		case 2:	// フライパン
			recipe_icon.spriteName = "RankFryPan" + recipe_id;
			break;
		case 3:	// 鍋
			recipe_icon.spriteName = "RankPot" 	  + recipe_id;
			break;
		default:
			Debug.LogError("知らない調理器具がきた = " + cookware_id);
			break;
		}
	}
}
