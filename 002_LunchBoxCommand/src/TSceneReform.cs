using UnityEngine;

/// <summary>
/// Reform tutorial with no step-specific behavior of its own.
/// </summary>
public class TSceneReform : TSceneBase
{
	// Use this for initialization
	public override void Start () 
	{
		base.Start();
	}
	
	// Update is called once per frame
	public override void Update () 
	{
		base.Update();
		switch(currScene)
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
