/*
 * Covers the roulette tutorial steps by watching HomeStateCooking. It moves past ROULETTE1 once
 * the roulette starts, and during ROULETTE2 or ROULETTE3 it closes the scene once the roulette
 * stops; closing then opens TSceneCookingSuccess.
 */
using UnityEngine;
public class TSceneCookingRoulette : TSceneBase
{
	
	private HomeStateCooking homeStateCooking;

	
	public override void Start()
	{
		base.Start();
		nextScene = TSceneIds.eTutorialScene.COOKING_ROULETTE1;
		homeStateCooking = HomeStateManagement.GetHomeStateManagement().gameObject.GetComponentInChildren<HomeStateCooking>();

		GuideArrow.SetActive( false );
	}
	
	public override void Update()
	{
		base.Update();
		switch( currScene )
		{
			case TSceneIds.eTutorialScene.COOKING_ROULETTE1:
				if( homeStateCooking.GetCurrentState() == HomeStateCooking.eCOOKING_STATE.ROULETTE_START )
				{
					nextScene = (TSceneIds.eTutorialScene)GetNextScene();
				}
				break;
			case TSceneIds.eTutorialScene.COOKING_ROULETTE2:
			case TSceneIds.eTutorialScene.COOKING_ROULETTE3:
				if( homeStateCooking.GetCurrentState() == HomeStateCooking.eCOOKING_STATE.ROULETTE_STOP )
				{
					// CloseScene is called here directly rather than through nextScene, so the
					// success tutorial opens as soon as the roulette stops.
					CloseScene();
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

	/// <summary>
	/// Leaves out the base.EndScene call that the other overrides make.
	/// </summary>
	protected override void EndScene()
	{
	}

	protected override void CloseScene()
	{
		base.CloseScene();
		SceneManager.Search().OpenTScene("TSceneCookingSuccess");
	}
}
