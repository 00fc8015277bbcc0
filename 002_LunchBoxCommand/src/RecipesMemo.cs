/*
 * Tints and enables or disables the recipe icons under the "TransformObject" child. Each icon's
 * BoxCollider is switched on or off, and the icon is colored white or gray.
 */
using UnityEngine;
using System.Collections.Generic;

public class RecipesMemo : GMonoBehaviour
{
    private const string PATH_RECIPE_ICON_PREFAB = "Scenes/Home/RecipesMemoIcon";
    private const float ICON_DISTANCE_X = 180.0f;
    private const float ICON_DISTANCE_Y = -120.0f;
    private const int COL_COUNT_MAX = 3;

    public void Init(CookWareKitchenData cookWareKitchenData)
    {
        Debug.LogError("使わなくなった。");
    }

    //ボタンの有効・無効を切り替える.
    public void SetActiveButtons(bool isActive, int[] targets = null)
    {
        Color color = isActive ? Color.white : Color.gray;
        List<int> targetList = (targets != null) ? new List<int>(targets) : new List<int>();

        Transform root = transform.Find("TransformObject");
        if (root)
        {
            for (int i = 0; i < root.childCount; i++)
            {
                // A null or empty targets array means every child; otherwise only listed indices
                // are touched. For example, targets {0, 2} leaves child 1 unchanged.
                if (targetList.Count > 0 && !targetList.Contains(i))
                {
                    continue;
                }

                Transform icon = root.GetChild(i);
                // Children whose name lacks "RecipesMemoIcon" are skipped, even when their index
                // is targeted.
                if (icon.name.Contains("RecipesMemoIcon"))
                {
                    icon.GetComponent<BoxCollider>().enabled = isActive;
                    icon.GetComponent<UISprite>().color = color;
                }
            }
        }
    }
}
