/*
 * A shop tab button that holds one category and forwards ChangeTab to the ShopManager, with most
 * tabs blocked during the tutorial.
 */
using UnityEngine;

public class ButtonShopTab : GMonoBehaviour
{
	[SerializeField]
	private DataShop.eCATEGORY mShopCategory;
	
	private ShopManager mShopManager = null;
	
	public void Init( ShopManager shopManager,DataShop.eCATEGORY category )
	{
		mShopManager = shopManager;
		mShopCategory = category;
	}
	
	/**
	 * ショップクリックで呼ばれる
	 */
	public void ChangeTab()
	{
		// In tutorial mode only the COOK_ITEM and ITEM_CHANGE tabs respond.
		if( mShopCategory != DataShop.eCATEGORY.COOK_ITEM && mShopCategory != DataShop.eCATEGORY.ITEM_CHANGE )
		{
			if( SceneManager.Search ().IsTutorialMode () == true )
				return;
		}
		
		mShopManager.ChangeTab( mShopCategory );
	}

	/**
	 * 現在のショップテーブル取得
	 */
	public DataShop.eCATEGORY GetShopCategory()
	{
		return mShopCategory;
	}
}
