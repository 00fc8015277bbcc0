/*
 * Runs the trade tutorial steps shown on the home screen. Start makes sure the egg table is set up
 * with the user's table egg ID and finds the pop panel's mask collider. ITEM_TRADE_HOME_2 turns
 * that collider on. Update has no scene-specific checks, so moving between steps is left entirely
 * to TSceneBase.
 */
using UnityEngine;

public class TSceneItemTradeHome : TSceneBase
{
	private GameEggTable mGameEggTable;

	private GameObject mCollider;

	private GameEggTable gameEggTable
	{
		get
		{
			if(mGameEggTable == null)
			{
				mGameEggTable = GameObject.FindGameObjectWithTag("Gudetama").GetComponent<GameEggTable>();
			}
			return mGameEggTable;
		}
	}

	// Use this for initialization
	public override void Start () 
	{
		base.Start();
		if(!gameEggTable.IsInitialized)
		{
			gameEggTable.Init(g2User.GetUserData().mTableEggId, true, true);
		}
		mCollider = Common.GoFindChild(this.gameObject, "Camera(70)Main/2DOpacity/Panel(71)pop/MaskCollider");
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
		switch(currScene)
		{
		case TSceneIds.eTutorialScene.ITEM_TRADE_HOME_2:
			mCollider.SetActive(true);
			break;
		default:
			break;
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
