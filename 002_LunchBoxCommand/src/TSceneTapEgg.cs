/*
 * Runs the egg-tap tutorial. Start begins at EGG_TAP_11 if the TUTORIAL_HEAVEN_GET flag is already
 * set and at EGG_TAP_1 otherwise, then sets up the header and the egg table. Each scene resets the
 * table's tap count. Most scenes advance once that count reaches the record's union_int. EGG_TAP_8
 * starts the heaven effect and advances on the next Update. EGG_TAP_10 waits until
 * IsSoySoucePororing is false and then saves the flag. Closing logs the tutorial end and opens the
 * PopupAgreeNotification popup.
 */
using UnityEngine;

public class TSceneTapEgg : TSceneBase
{
	private GameEggTable mGameEggTable;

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
		nextScene = TSceneIds.eTutorialScene.EGG_TAP_1;
		if(globalObject.cacheSave.GetFlagValue(StaticDataLoader.GetTutorialFlagNameById((int)TSceneIds.eFlagID.TUTORIAL_HEAVEN_GET)) >= 1)
		{
			nextScene = TSceneIds.eTutorialScene.EGG_TAP_11;
		}
		else
		{
			nextScene = TSceneIds.eTutorialScene.EGG_TAP_1;
		}

		HeaderAccessor.panelObject.GetComponent<Header>().Init();
		HeaderAccessor.headerUIObject.SetActive(true);
		if(!gameEggTable.IsInitialized)
		{
			gameEggTable.Init(g2User.GetUserData().mTableEggId, true, true);
		}
		Common.GoFindChild(this.gameObject, "Camera(70)Main/2DOpacity/Panel(70)back/MaskCollider").SetActive(true);
	}

	// Update is called once per frame
	public override void Update () 
	{	
		base.Update();
		switch(currScene)
		{
		case TSceneIds.eTutorialScene.EGG_TAP_8:
			nextScene = (TSceneIds.eTutorialScene)GetNextScene();
			break;
		case TSceneIds.eTutorialScene.EGG_TAP_10:
			if(!gameEggTable.IsSoySoucePororing())
			{
				GuideArrow.SetActive(false);
				// Saving the flag here means a later run of this tutorial starts directly at
				// EGG_TAP_11.
				globalObject.cacheSave.SetFlagValue( StaticDataLoader.GetTutorialFlagNameById((int)TSceneIds.eFlagID.TUTORIAL_HEAVEN_GET), 1);
				globalObject.cacheSave.ReqSaveLocal();
				nextScene = (TSceneIds.eTutorialScene)GetNextScene();
			}
			break;
		default:
			// A union_int of 0 or less never advances here. With 3, the third tap counted after
			// InitScene's InitTSceneTapNum call moves to the next scene.
			if( mTutorial.union_int > 0 
			   && mTutorial.union_int <= gameEggTable.GetTSceneTapNum())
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
		gameEggTable.InitTSceneTapNum();
		switch(currScene)
		{
		case TSceneIds.eTutorialScene.EGG_TAP_5:
			gameEggTable.SaySerif(1);
			GuideArrow.SetActive(false);
			break;
		case TSceneIds.eTutorialScene.EGG_TAP_8:
			gameEggTable.ExecuteSoySauceHeaven();
			gameEggTable.SetGudeColliderEnable(false);
			GuideArrow.SetActive(false);
			break;
		case TSceneIds.eTutorialScene.EGG_TAP_10:
			gameEggTable.HeavenGetStart();
			break;
		default:
			// The guide arrow is shown only in scenes that wait for taps, that is, where union_int
			// is positive.
			if(mTutorial.union_int > 0)
			{
				GuideArrow.SetActive(true);
			}
			else
			{
				GuideArrow.SetActive(false);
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

		TapJoyHelper.TrackEvent("Tutorial","End","","");
		Resources.Load<PopupController>("Panels/PopupAgreeNotification").OpenAndGetInstance();
	}
}
