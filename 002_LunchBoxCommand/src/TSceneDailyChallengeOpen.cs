/*
 * Opens the daily challenge tutorial. Start makes sure the egg table is set up with the user's
 * table egg id and turns on the ObjectDailyAchieve object in the kitchen. Entering
 * DAILY_CHALLENGE_OPEN_2 swaps the full tutorial collider for a MaskCollider under this tutorial
 * object.
 */
using UnityEngine;

public class TSceneDailyChallengeOpen : TSceneBase
{
	private GameEggTable mGameEggTabele;
	private GameObject mMaskCollider;


	/// <summary>
	/// Looked up once by the Gudetama tag and cached until Unity reports the component as null or
	/// destroyed.
	/// </summary>
	private GameEggTable
		gameEggTable
	{
		get
		{
			if( mGameEggTabele == null )
			{
				mGameEggTabele = GameObject.FindGameObjectWithTag("Gudetama" ).GetComponent<GameEggTable>();
			}
			return mGameEggTabele;
		}
	}

	public override void Start()
	{
		base.Start();
		nextScene = TSceneIds.eTutorialScene.DAILY_CHALLENGE_OPEN_1;

		if( !gameEggTable.IsInitialized )
		{
			gameEggTable.Init( g2User.GetUserData().mTableEggId, true, false );
		}

		GameObject daily = Common.GoFindChild( SceneManager.Search().sceneRoot.gameObject, "Kitchen/Camera(00)Main/2DOpacity/Panel(10)Main/ScreenAnimation/RootObjectHome/TransformObject/RootObjectKitchen/TransformObjectKitchen/ObjectDailyAchieve" );
		daily.SetActive( true );

	}
	
	public override void Update()
	{
		base.Update();
		switch( currScene )
		{
			case TSceneIds.eTutorialScene.DAILY_CHALLENGE_OPEN_2:
				// This step has no condition, so Update never moves it on by itself.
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
		case TSceneIds.eTutorialScene.DAILY_CHALLENGE_OPEN_2:

			SetActiveTSceneCollider( false );
			GameObject maskCollider = Common.GoFindChild( base.gameObject, "Camera(70)Main/2DOpacity/Panel(70)back/MaskCollider" );
			maskCollider.SetActive( true );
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
