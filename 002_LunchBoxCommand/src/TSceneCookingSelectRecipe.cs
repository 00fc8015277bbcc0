/*
 * Begins the recipe part of the cooking tutorial. Start hides the header and footer and shows the
 * guide arrow, Update moves past SELECT_RECIPE2 once HomeStateCooking reaches SELECT_GUDETAMA, and
 * closing opens TSceneCookingSelectGudetama.
 */
using UnityEngine;

public class TSceneCookingSelectRecipe : TSceneBase
{
	HomeStateCooking homeStateCooking;
	
	public override void Start()
	{
		base.Start();
		HeaderAccessor.headerUIObject.SetActive(false);
		HeaderAccessor.footerObject.SetActive(false);
		nextScene = TSceneIds.eTutorialScene.COOKING_SELECT_RECIPE1;
		// Looked up under the HomeStateManagement object on each Start; Update reads it every
		// frame in SELECT_RECIPE2.
		homeStateCooking = HomeStateManagement.GetHomeStateManagement().gameObject.GetComponentInChildren<HomeStateCooking>();

		GuideArrow.SetActive( true );
	}

	public override void Update()
	{
		base.Update();
		switch( currScene )
		{
		case TSceneIds.eTutorialScene.COOKING_SELECT_RECIPE2:
			if( homeStateCooking.GetCurrentState() == HomeStateCooking.eCOOKING_STATE.SELECT_GUDETAMA )
			{
				nextScene = (TSceneIds.eTutorialScene)GetNextScene();
			}
			break;
		}
	}

	public override void EndText()
	{
		base.EndText();
	}

	protected override void InitScene()
	{
		base.InitScene();
	}

	protected override void CloseScene()
	{
		base.CloseScene();
		SceneManager.Search().OpenTScene("TSceneCookingSelectGudetama");
	}
}
