/*
 * Walks the player through a shop purchase. Start hides the footer, turns on a collider over the
 * pop panel and queues SHOP_1. SHOP_2 waits for the COOK_ITEM category and then removes the
 * collider. SHOP_4 waits for the buy popup and hooks OnBuySuccess, which closes the popup and
 * advances. SHOP_6 adds the price of the item with the TAP_GP_RATE_UP effect through
 * AddGpPlayLogTap. Closing reboots the scene root, either at once or after an announcement popup
 * closes.
 */
using UnityEngine;

public class TSceneShop : TSceneBase
{
	private ShopManager mShopManager;
	private GameObject mCollider;
	
	// Use this for initialization
	public override void Start () 
	{
		base.Start();
		mShopManager = SceneManager.Search().sceneRoot.GetComponentInChildren<ShopManager>();
		mCollider = Common.GoFindChild(this.gameObject, "Camera(70)Main/2DOpacity/Panel(71)pop/Scene2Collider");

		HeaderAccessor.footerObject.SetActive(false);
		this.nextScene = TSceneIds.eTutorialScene.SHOP_1;
		mCollider.SetActive(true);
	}
	
	// Update is called once per frame
	public override void Update () 
	{	
		base.Update();
		switch(currScene)
		{
		case TSceneIds.eTutorialScene.SHOP_2:
			if(mShopManager.GetCurrentCategory() == DataShop.eCATEGORY.COOK_ITEM)
			{
				nextScene = (TSceneIds.eTutorialScene)GetNextScene();
				mCollider.SetActive(false);
			}
			break;
		case TSceneIds.eTutorialScene.SHOP_4:
			if(mShopManager.GetStete() == ShopManager.eState.OPEN_POP)
			{
				// The success callback is hooked only once the popup is open, and in the same
				// frame the scene moves on so it is hooked just once.
				mShopManager.mPopupBuyItem.EntryOnBuySuccess(OnBuySuccess, false);
				nextScene = (TSceneIds.eTutorialScene)GetNextScene();
			}
			break;
		case TSceneIds.eTutorialScene.SHOP_6:
			break;
		default:
			break;
		}
	}

	/// <summary>
	/// 購入成功時に呼ばれるCB。
	/// </summary>
	public void OnBuySuccess()
	{
		mShopManager.mPopupBuyItem.OnButtonClose();
		nextScene = (TSceneIds.eTutorialScene)GetNextScene();
	}

	public override void EndText() 
	{
		base.EndText();
		switch(currScene)
		{
		case TSceneIds.eTutorialScene.SHOP_1:
			GuideArrow.SetActive(true);
			break;
		default:
			break;
		}
	}
	
	protected override void InitScene() 
	{
		base.InitScene();
		switch(currScene)
		{
		case TSceneIds.eTutorialScene.SHOP_1:
			HeaderAccessor.footerObject.SetActive(false);
			break;
		case TSceneIds.eTutorialScene.SHOP_2:
			// ボタンの当たり判定をオンにする。
			Transform parentTransform = mShopManager.transform.FindChild("ShopIndex/ShopIndexList");
			// Only the first entry in the index list gets its button collider turned on, so that
			// is the button the player can tap in this step.
			Transform child = parentTransform.GetChild(0);
			BoxCollider col = child.transform.FindChild("Button").GetComponent<BoxCollider>();
			col.enabled = true;

			GuideArrow.SetActive(true);
			break;
		case TSceneIds.eTutorialScene.SHOP_4:
			break;
		case TSceneIds.eTutorialScene.SHOP_6:
			DataItem.Data data = DataItem.GetItemDataByEffType((int)DataItem.eEFF_TYPE.TAP_GP_RATE_UP);
			DataShop.Data shopData = DataShop.GetShopDataByItemId(data.mId);
			// The item's shop price is logged before Refresh so that the popup is redrawn after
			// the change.
			globalObject.cacheSave.AddGpPlayLogTap(shopData.mPrice);
			mShopManager.mPopupBuyItem.Refresh();
			break;
		default:
			break;
		}
	}

	protected override void EndScene() 
	{
		base.EndScene();
		// Every scene hides the guide arrow when it ends, and SHOP_1's EndText and SHOP_2's
		// InitScene show it again.
		GuideArrow.SetActive(false);
	}

	protected override void CloseScene() 
	{
		base.CloseScene();
		
		// The close handler is set before the check so that the reboot still happens after a shop
		// announcement popup is dismissed.
		globalObject.userAnnounce.SetOnClosePopupAnnounce( () =>
		                                                  {
			SceneManager.Search().sceneRoot.ReBoot();
		});
		
		if( globalObject.userAnnounce.CheckPopupAnnounce(UserAnnounce.eAnnouncePlace.SHOP) == true )
		{
			mShopManager.CheckNewIcon();
		}
		else
		{
			SceneManager.Search().sceneRoot.ReBoot();
		}
	}

	private void OnDestroy()
	{
	}
}
