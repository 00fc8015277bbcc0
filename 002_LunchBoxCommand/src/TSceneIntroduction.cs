/*
 * Runs the opening tutorial on the egg table. Start loads a spotlight prefab under the table,
 * hides the header and queues INTRODUCTION_1. That first scene waits for one tap on the table,
 * then hides the spotlight and takes the record's next scene. In later scenes union_int is treated
 * as an egg ID, and the table sprite is swapped only when it changes. Closing opens the cooking
 * tutorial.
 */
using UnityEngine;

public class TSceneIntroduction : TSceneBase
{
	private GameEggTable mGameEggTable;
	private int current_egg_id;
	private GameObject objectSpotLight;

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
		nextScene = TSceneIds.eTutorialScene.INTRODUCTION_1;

		if(!gameEggTable.IsInitialized)
		{
			// The table is set up here only if nothing set it up earlier, starting from the
			// default egg ID.
			gameEggTable.Init(Constants.DEFAULT_EGG_ID, true, true);
		}
		objectSpotLight = Common.GoLoadPrefab(gameEggTable.gameObject, "Tutorial/TutorialSpotLight", Common.eUserLayer.MAIN_2D);
		Common.GoSetActive(objectSpotLight, true);
		HeaderAccessor.headerUIObject.SetActive(false);
		TapJoyHelper.TrackEvent("Tutorial","Start","","");
	}

	// Update is called once per frame
	public override void Update () 
	{
		base.Update();

		switch(currScene)
		{
		case TSceneIds.eTutorialScene.INTRODUCTION_1:
			if(gameEggTable.GetTSceneTapNum() >= 1)
			{
				Common.GoSetActive(objectSpotLight, false);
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
		switch(currScene)
		{
		case TSceneIds.eTutorialScene.INTRODUCTION_1:
			gameEggTable.SetTutorialMotion();
			// The egg shown at the start is stored so that later scenes can compare union_int with
			// it before swapping the sprite.
			current_egg_id = mTutorial.union_int;
			break;
		default:
			if(mTutorial.union_int != current_egg_id)
			{
				current_egg_id = mTutorial.union_int;
				gameEggTable.ChangeGudetamaSprite(current_egg_id);
			}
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

		SceneManager.Search ().OpenTScene ("TSceneCooking");
	}
}
