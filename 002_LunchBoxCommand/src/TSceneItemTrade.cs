/*
 * Guides the player through a trade in the shop. Start finds the ShopManager under the scene root,
 * turns off the category index's scroll bar and drag scrolling, and hides the footer. ITEM_TRADE_2
 * moves on once the ITEM_CHANGE category is open. After that, the trade popup's start and success
 * callbacks each take the current record's next scene. Records with a positive union_int show a
 * tutorial image prefab, and closing reboots the scene root.
 */
using UnityEngine;
using System.Collections.Generic;

public class TSceneItemTrade : TSceneBase
{
	private ShopManager mShopManager;

	// Use this for initialization
	public override void Start () 
	{
		base.Start();
		mShopManager = Common.ComponentFindChild<ShopManager>(SceneManager.Search().sceneRoot.gameObject, "Camera(00)Main/2DOpacity/Panel(00)back/ShopManager");
		GameObject objectShopIndex = Common.GoFindChild(mShopManager.gameObject, "ShopIndex");
       	UIScrollBar scrollbarShopIndex = Common.ComponentFindChild<UIScrollBar>(mShopManager.gameObject, "ShopIndex/ScrollBar");
		scrollbarShopIndex.enabled = false;
		if(objectShopIndex != null)
		{
			UIDragScrollView[] scroll = objectShopIndex.GetComponentsInChildren<UIDragScrollView>();
			if(scroll != null)
			{
				foreach (UIDragScrollView drag in scroll) 
				{
					drag.enabled = false;
				}
			}
		}
		HeaderAccessor.footerObject.SetActive(false);
	}
	
	// Update is called once per frame
	public override void Update () 
	{	
		base.Update();
		// 交換ポップアップが開いたら、交換ボタンと交換成功でチュートリアルを進める
		if(mShopManager.mPopupItemTrade != null)
		{
			// This registration runs on every frame while the popup exists, so the callbacks are
			// attached on the first Update after the popup opens without any separate open event.
			mShopManager.mPopupItemTrade.EntryOnBuyStart(OnTradeStart);
			mShopManager.mPopupItemTrade.EntryOnBuySuccess(OnTradeSuccess);
		}
		switch(currScene)
		{
		case TSceneIds.eTutorialScene.ITEM_TRADE_2:
			if(mShopManager.GetCurrentCategory() == DataShop.eCATEGORY.ITEM_CHANGE)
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
		switch(currScene)
		{
		case TSceneIds.eTutorialScene.ITEM_TRADE_2:
			// The mask collider is shown only for ITEM_TRADE_2, and EndScene hides it again when
			// that scene ends.
			Common.GoSetActive(Common.GoFindChild(this.gameObject, "Camera(70)Main/2DOpacity/Panel(71)pop/Colliders/MaskCollider1"), true);
			break;
		default:
			break;
		}

		if(mTutorial != null && mTutorial.union_int > 0)
		{
			GameObject parent = Common.GoFindChild(this.gameObject, "Camera(70)Main/2DOpacity/Panel(71)pop/ImagesParent");
			Common.GoKillChild(parent);
			// union_int picks the image with two-digit padding: 3 loads ItemTrade03 from
			// Prefabs/Tutorial. The old children of ImagesParent are removed first, so only the
			// current image remains.
			Common.GoSetParent(ABLoader.Load<GameObject>("Prefabs/Tutorial", "ItemTrade"+mTutorial.union_int.ToString("D2")), parent);
		}
	}

	/// <summary>
	/// 石油交換成功時に呼ばれる。
	/// </summary>
	private void OnTradeSuccess()
	{
		nextScene = (TSceneIds.eTutorialScene)GetNextScene();
	}

	/// <summary>
	/// 石油交換ボタンタップ時に呼ばれる。
	/// </summary>
	private void OnTradeStart()
	{
		nextScene = (TSceneIds.eTutorialScene)GetNextScene();
	}

	protected override void EndScene() 
	{
		base.EndScene();
		switch(currScene)
		{
		case TSceneIds.eTutorialScene.ITEM_TRADE_2:
			Common.GoSetActive(Common.GoFindChild(this.gameObject, "Camera(70)Main/2DOpacity/Panel(71)pop/Colliders/MaskCollider1"), false);
			// Once the category has been chosen, drag scrolling in the shop list is turned off as
			// well, as Start did for the index.
			GameObject scrolList = Common.GoFindChild(mShopManager.gameObject, "ShopList/Panel(03)List");
			if(scrolList != null)
			{
				UIDragScrollView[] scroll = scrolList.GetComponentsInChildren<UIDragScrollView>();
				if(scroll != null)
				{
					foreach (UIDragScrollView drag in scroll) 
					{
						drag.enabled = false;
					}
				}
			}
			break;
		default:
			break;
		}

		if(mTutorial != null && mTutorial.union_int > 0)
		{
			GameObject parent = Common.GoFindChild(this.gameObject, "Camera(70)Main/2DOpacity/Panel(71)pop/ImagesParent");
			// The image is removed when each scene ends, and InitScene loads the next scene's
			// image if there is one.
			Common.GoKillChild(parent);
		}
	}

	protected override void CloseScene() 
	{
		base.CloseScene();
		SceneManager.Search().sceneRoot.ReBoot();
	}
}
