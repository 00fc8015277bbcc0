/*
 * Adds no behaviour of its own: every override only forwards to TSceneBase, so this tutorial scene
 * runs on the base class logic.
 */
using UnityEngine;

public class TSceneCookingFinish : TSceneBase
{
	public override void Start()
	{
		base.Start();
	}
	
	public override void Update()
	{
		base.Update();
	}

	public override void EndText()
	{
		base.EndText();
	}

	protected override void InitScene()
	{
		base.InitScene();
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
