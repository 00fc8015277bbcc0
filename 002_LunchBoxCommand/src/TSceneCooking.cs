/*
 * Drives the first cooking tutorial steps in the home scene. Start prepares the egg table and
 * hides the header, the tutorial collider and HomeColliderOverride. InitScene sets up each step,
 * and Update decides when to move on: COOKING_1 moves on at once, while COOKING_4 waits for the
 * cooking scene with cookware 1.
 */
using UnityEngine;

public class TSceneCooking : TSceneBase
{
	private HomeMoveController moveController = null;
	private SceneHome mSceneHome = null;
	private HomeStateCooking mStateCooking = null;
	private GameEggTable mGameEggTabele;

	/// <summary>
	/// Found once by the SceneRoot tag and cached. Unity's == also treats a destroyed component as
	/// null, so the lookup runs again after that.
	/// </summary>
	private SceneHome
		sceneHome
	{
		get
		{
			if( mSceneHome == null )
			{
				mSceneHome = GameObject.FindGameObjectWithTag( "SceneRoot" ).GetComponent<SceneHome>();
			}
			return mSceneHome;
		}
	}

	private HomeStateCooking
		stateCooking
	{
		get
		{
			// The implicit bool check is false for a null or destroyed component, which triggers a
			// fresh search under the home scene.
			if( !mStateCooking )
			{
				mStateCooking = sceneHome.GetComponentInChildren<HomeStateCooking>();
			}
			return mStateCooking;
		}
	}

	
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
		moveController = SceneManager.Search().sceneRoot.GetComponentInChildren<HomeMoveController>();

		nextScene = TSceneIds.eTutorialScene.COOKING_1;

		if( !gameEggTable.IsInitialized )
		{
			gameEggTable.Init( Constants.DEFAULT_EGG_ID, true, true );
		}

		HeaderAccessor.headerUIObject.SetActive(false);
		SetActiveTSceneCollider( false );
		// GameObject.Find only returns active objects, so this lookup works only while
		// HomeColliderOverride is still active.
		GameObject.Find( "HomeColliderOverride" ).SetActive( false );
	}
	
	public override void Update()
	{
		base.Update();
		switch( currScene )
		{
		case TSceneIds.eTutorialScene.COOKING_1:
			// This step has no condition, so every frame in COOKING_1 requests the following step.
			nextScene = (TSceneIds.eTutorialScene)GetNextScene();
			break;
		case TSceneIds.eTutorialScene.COOKING_4:
			if ( HomeStateManagement.GetHomeStateManagement().GetCurrentState() == eHOME_STATE.COOKING_SCENE
				 && stateCooking.CurrentCookWareId == 1 )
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
		switch ( currScene )
		{
		case TSceneIds.eTutorialScene.COOKING_1:
			SetActiveTSceneCollider( true );
			moveController.TMoveLeft();
			break;

		case TSceneIds.eTutorialScene.COOKING_4:
			SetActiveTSceneCollider( false );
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
