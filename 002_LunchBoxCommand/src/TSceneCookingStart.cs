/*
 * Guides the start of cooking. In COOKSTART2 the guide arrow appears, and the step ends once
 * HomeStateCooking reaches COOKING_GUDETAMA; closing opens TSceneCookingWait.
 */
using UnityEngine;
public class TSceneCookingStart : TSceneBase
{
	HomeStateCooking homeStateCooking;
	
	public override void Start()
	{
		base.Start();
		nextScene = TSceneIds.eTutorialScene.COOKING_COOKSTART1;
		homeStateCooking = HomeStateManagement.GetHomeStateManagement().gameObject.GetComponentInChildren<HomeStateCooking>();
	}
	
	public override void Update()
	{
		base.Update();
		switch( currScene )
		{
			case TSceneIds.eTutorialScene.COOKING_COOKSTART2:
				if( homeStateCooking.GetCurrentState() == HomeStateCooking.eCOOKING_STATE.COOKING_GUDETAMA )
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
		switch( currScene )
		{
		case TSceneIds.eTutorialScene.COOKING_COOKSTART2:
			// This class only ever switches the arrow on, so it stays visible into later steps
			// unless something else hides it.
			GuideArrow.SetActive( true );
			break;
		}
	}

	protected override void CloseScene()
	{
		base.CloseScene();
		SceneManager.Search().OpenTScene("TSceneCookingWait");
	}
}
