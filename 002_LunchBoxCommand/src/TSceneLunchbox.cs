/*
 * Runs the lunchbox status tutorial, starting at LUNCHBOX_1. Scenes LUNCHBOX_2, 3 and 4 call
 * HomeMoveController.TutorialLunchBoxZoom with 1, 2 and 0 in turn. A record whose union_int is 0
 * or more shows a background sprite from the TutorialSS atlas, and a negative value hides it.
 * Closing reboots the scene root.
 */
using UnityEngine;

public class TSceneLunchbox : TSceneBase
{
	private GameEggTable mGameEggTabele;

	private HomeMoveController moveController;

	// 背景画像表示位置
	protected UISprite BackGroundImage;

	private GameEggTable gameEggTable
	{
		get
		{
			if(mGameEggTabele == null)
			{
				mGameEggTabele = GameObject.FindGameObjectWithTag("Gudetama").GetComponent<GameEggTable>();
			}
			return mGameEggTabele;
		}
	}

	// Use this for initialization
	public override void Start () 
	{
		base.Start();
		if(!gameEggTable.IsInitialized)
		{
			gameEggTable.Init(g2User.GetUserData().mTableEggId, true, false);
		}

		BackGroundImage = transform.FindChild("Camera(70)Main/2DOpacity/Panel(70)back/BGImage").gameObject.GetComponent<UISprite>();
		// The background stays hidden until InitScene sees a record that names an image.
		BackGroundImage.gameObject.SetActive(false);
		moveController = SceneManager.Search().sceneRoot.GetComponentInChildren<HomeMoveController>();
		nextScene = TSceneIds.eTutorialScene.LUNCHBOX_1;
	}

	// Update is called once per frame
	public override void Update () 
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
		switch(currScene)
		{
		case TSceneIds.eTutorialScene.LUNCHBOX_2:
			moveController.TutorialLunchBoxZoom(1);
			break;
		case TSceneIds.eTutorialScene.LUNCHBOX_3:
			moveController.TutorialLunchBoxZoom(2);
			break;
		case TSceneIds.eTutorialScene.LUNCHBOX_4:
			moveController.TutorialLunchBoxZoom(0);
			break;
		}

		if(mTutorial.union_int > -1)
		{
			BackGroundImage.atlas = ABLoader.Load<UIAtlas>("Atlases/tutorial", "TutorialSS");
			// For union_int 5 the sprite name is tutorial5. The number is not zero-padded, unlike
			// the two-digit names used in the trade and help tutorials.
			BackGroundImage.spriteName = "tutorial" + mTutorial.union_int.ToString();
			// The sprite is resized to the new image's own pixel size, because each tutorial image
			// may have different dimensions.
			BackGroundImage.MakePixelPerfect();
			BackGroundImage.gameObject.SetActive(true);	
		}
		else
		{
			BackGroundImage.gameObject.SetActive(false);	
		}
	}

	protected override void CloseScene() 
	{
		base.CloseScene();
		SceneManager.Search().sceneRoot.ReBoot();
	}
}
