/*
 * Builds lockRecipeIds from recipe egg data: recipes whose hidden type is HAVE_DATA and that
 * GDUtillity.IsSecretOpenCheck does not report as opened. The GlobalObject is found once by tag
 * and cached in a static field shared by all instances.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class UserLockAchieveSecretGudeRecipe
{
	private static GlobalObject mGlobalObject;
	public List<int> lockRecipeIds = null;

	private static GlobalObject globalObject
	{
		get
		{
			if(mGlobalObject == null){
				mGlobalObject = GameObject.FindGameObjectWithTag("GlobalObject").GetComponent<GlobalObject>();
			}
			return mGlobalObject;
		}
	}

	public void Init()
	{
		// Each call starts a fresh list.
		lockRecipeIds = new List<int>();
		//TotalのRecipeを取得する
		List<DataRecipeEgg.Data> recipeDatas = DataRecipeEgg.GetRecipeEggDatas();
		//該当のレシピがあるかどうか
		foreach(DataRecipeEgg.Data recipeData in recipeDatas)
		{
			//「秘伝のタレ入りのレシピ」以外はチェックしない
			if(recipeData.mHiddenType != (int)DataRecipeEgg.eHIDDEN_TYPE.HAVE_DATA)
			{
				continue;
			}
			//すでに解除済みの場合は対象外
			if(GDUtillity.IsSecretOpenCheck(recipeData.mRecipeId))
			{
				continue;
			}
			//該当した場合に　解除対象LISTに追加
			lockRecipeIds.Add(recipeData.mRecipeId);
		}
	}
}
