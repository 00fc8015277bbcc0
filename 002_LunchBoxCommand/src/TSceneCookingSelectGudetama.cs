/*
 * Shows the guide arrow from Start and waits in SELECT_GUDETAMA2 until HomeStateCooking reaches
 * GUDETAMA_CONFIRM before moving to the next step. Closing opens the tutorial scene named
 * TSceneCookingCookStart.
 */
using UnityEngine;
public class TSceneCookingSelectGudetama : TSceneBase
{
	HomeStateCooking homeStateCooking;
	
	public override void Start()
	{
		base.Start();
		// Steps other than SELECT_GUDETAMA2 have no case in Update, so this class adds no extra
		// condition for them.
		nextScene = TSceneIds.eTutorialScene.COOKING_SELECT_GUDETAMA1;
		homeStateCooking = HomeStateManagement.GetHomeStateManagement().gameObject.GetComponentInChildren<HomeStateCooking>();

		GuideArrow.SetActive( true );
	}
	
	public override void Update()
	{
		base.Update();
		switch( currScene )
		{
		case TSceneIds.eTutorialScene.COOKING_SELECT_GUDETAMA2:
			if( homeStateCooking.GetCurrentState() == HomeStateCooking.eCOOKING_STATE.GUDETAMA_CONFIRM )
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
		SceneManager.Search().OpenTScene("TSceneCookingCookStart");
	}
}
