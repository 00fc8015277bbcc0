/*
 * Popup showing one item by id: its icon, its name as the subtitle, the common "item_get" text in
 * the name label, and its description. Init fills these and registers Close with
 * BackButtonDispatcher. The close button pops and runs that handler. Close clears the temporary
 * flag set in Init. Shop icon atlases are loaded on first access and cached.
 */
using System.Collections.Generic;
using UnityEngine;

/**
 * 料理失敗報酬ポップアップ
 */
public class PopupCookFailureItem : PopupController
{
	/** 画像. */
	UISprite	mItemImage;
	/// <summary>
	/// The label and sprite accessors each find their child under TransformObject on first use and
	/// cache it.
	/// </summary>
	public UISprite	itemImage{
		get{
			if(mItemImage == null){
				mItemImage = transform.FindChild("TransformObject/ItemImage").GetComponent<UISprite>();
			}
			return mItemImage;
		}
	}

	/** 名前. */
	UILabel		mNameLabel;
	public UILabel		nameLabel{
		get{
			if(mNameLabel == null){
				mNameLabel = transform.FindChild("TransformObject/LabelName").GetComponent<UILabel>();
			}
			return mNameLabel;
		}
	}

	/** 説明. */
	UILabel		mExplainLabel;
	public UILabel		explainLabel{
		get{
			if(mExplainLabel == null){
				mExplainLabel = transform.FindChild("TransformObject/Explain/LabelExplain").GetComponent<UILabel>();
			}
			return mExplainLabel;
		}
	}

	// LabelSubTitle.
	UILabel		mLabelSubTitle;
	public UILabel		labelSubTitle{
		get{
			if(mLabelSubTitle == null){
				mLabelSubTitle = transform.FindChild("TransformObject/LabelSubTitle").GetComponent<UILabel>();
			}
			return mLabelSubTitle;
		}
	}

	/// <summary>
	/// ショップアイコンアトラスリスト.
	/// </summary>
	List<UIAtlas>	mShopIconAtlasses = null;
	/// <summary>
	/// ショップアイコンアトラスリストアクセス.
	/// </summary>
	List<UIAtlas>	shopIconAtlasses
	{
		get
		{
			// On first access the list holds the asset-bundle atlases for the shop icon id,
			// followed by every UIAtlas under Resources "Atlas/Shop"; later accesses reuse it.
			if( mShopIconAtlasses == null )
			{
				// 静的アトラス.
				List<s_ab_atlases.Record> asset_bundle_atlases = StaticDataLoader.GetABAtlasNamesById(Atlases.eAssetBundleAtlas.AB_ATLAS_ID_SHOP_ICON);
				mShopIconAtlasses = Atlases.LoadAtlases( asset_bundle_atlases );
				asset_bundle_atlases = null;
				// 動的アトラス.
				UIAtlas[] dynamic_atlases = Resources.LoadAll<UIAtlas>("Atlas/Shop");
				mShopIconAtlasses.AddRange( dynamic_atlases );
			}
			return mShopIconAtlasses;
		}
	}
	/// <summary>
	/// ショップアイコンアトラス取得.
	/// </summary>
	public UIAtlas GetShopIconAtlas( string spriteName )
	{
		// Calling this forces the atlas load if it has not happened yet.
		return Atlases.GetAtlasBySpriteName(spriteName, shopIconAtlasses );
	}

	/**
	 * 初期化
	 */
	public void Init(int item_id, PopupDiscover _popupDiscover )
	{
		globalObject.atlases.SetItemIconSprite(itemImage, item_id);
		var name = DataItem.GetItemDataById(item_id).mName;
		labelSubTitle.text = name;
		// The item name goes to the subtitle, while the name label gets the common "item_get"
		// text.
		nameLabel.text = StaticDataLoader.GetCommonTextByKey("item_get");
		explainLabel.text = StaticDataLoader.GetItemTextDataById(item_id).text;

		BackButtonDispatcher.Add(this.Close);
		// This flag is set here and cleared in Close, so it stays on only while the popup is open.
		BackButtonDispatcher.bTempoTemporarilyEffective = true;
	}

	/**.
	 * 閉じるボタン押したとき.
	 */
	public void OnClickClose()
	{
		// Runs the top dispatcher handler, which is this popup's Close when nothing was pushed
		// after Init.
		BackButtonDispatcher.PopAndExecute();
	}

	public override void Close()
	{
		base.Close();
		// Cleared after base.Close, so every close path resets the flag.
		BackButtonDispatcher.bTempoTemporarilyEffective = false;
	}
}
