/*
 * Sets the first step to DAILY_CHALLENGE_1 and otherwise leaves every step to TSceneBase, because
 * both switch statements have no cases.
 */
using UnityEngine;

public class TSceneDailyChallenge : TSceneBase
{

	
	public override void Start()
	{
		base.Start();
		nextScene = TSceneIds.eTutorialScene.DAILY_CHALLENGE_1;

	}
	
	public override void Update()
	{
		base.Update();
		switch( currScene )
		{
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
		}
	}

	protected override void EndScene()
	{
		base.EndScene();
	}

	protected override void CloseScene()
	{
		base.CloseScene();
	}
}
