/*
 * Popup listing boost items the player can attach to a Roulette, grouped into three tabs by
 * effect. It keeps the grid, the tab check marks and the roulette's selection consistent. Init
 * stores the roulette, disables the surprise tab when the base surprise amount is not positive,
 * picks the starting tab from existing selections and marks the tabs that hold a selected item.
 * SelectNewTab rebuilds the grid with one button per useful item of the tab's effect and names
 * each button with its item id, which OnSelectItem and ViewUpdate parse back. Close tells the
 * roulette through OnFinishBoostItem.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 調理ブーストアイテムリスト選択ポップアップ.
/// </summary>
public class PopupCookingBoostItem : PopupController
{
	private enum eTab
	{
		UNKNOWN,
		SUCCESS_UP,			// 成功率アップアイテム
		HAPPENING_UP,		// サプライズ率アップアイテム
		SLOWER_ROULETTE,	// ルーレット減速アイテム
	}
	/// <summary>
	/// Starting at UNKNOWN makes the first SelectNewTab call differ from the current tab, so it
	/// always builds the list.
	/// </summary>
	private eTab mSelTab = eTab.UNKNOWN;

	/// <summary>
	/// Paths of the check icons drawn on each tab when one of its items is selected.
	/// </summary>
	private const string GO_NAME_SUCCESS_UP_CHECK      = "TransformObject/GoTab/GoIngredient/CheckIcon";
	private const string GO_NAME_HAPPENING_UP_CHECK    = "TransformObject/GoTab/GoSupprizeIngredient/CheckIcon";
	private const string GO_NAME_SLOWER_ROULETTE_CHECK = "TransformObject/GoTab/RouletteDeceleration/CheckIcon";

	// ブーストアイテムオブジェクト名
	private const string BOOST_ITEM_OBJ_NAME = "CookingBoostItem";

	Roulette m_Roulette;

	// Grid.
	UIGrid mGrid;
	public UIGrid grid
	{
		get
		{
			// The grid is found once by path and cached; every rebuild and refresh goes through
			// it.
			if( mGrid == null ) mGrid = Common.ComponentFindChild<UIGrid>( gameObject, "TransformObject/ScrollView/Grid" );
			return mGrid;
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
			if( mShopIconAtlasses == null )
			{
				// Sceme置き場と、静的アトラス.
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
		return Atlases.GetAtlasBySpriteName(spriteName, shopIconAtlasses );
	}

	/// <summary>
	/// 初期化.
	/// </summary>
	public void Init(Roulette _roulette)
	{
		m_Roulette = _roulette;

		// 上部見出し.
		UILabel upper_title_label = transform.FindChild( "TransformObject/BG/TitleLabel" ).GetComponent<UILabel>();
		upper_title_label.text = StaticDataLoader.GetCommonTextByKey( "boost_item_list_title" );

		// Closeボタン用ポップアップのバックキーイベント登録.
		BackButtonDispatcher.Add(this.Close);

		if(m_Roulette.GetBaseSurpriseAmmount() <= 0)
		{//サプライズのブーストアイテムは使えない
			// Disabling the collider makes the surprise tab untappable when the base surprise
			// amount is zero or less.
			transform.FindChild( "TransformObject/GoTab/GoSupprizeIngredient").gameObject.GetComponent<Collider>().enabled = false;
		}

		// 成功率&サプライズ率アイテムが既に選択されていたらタブもその位置にする
		if( m_Roulette.GetSelectBoostItem() != null && m_Roulette.GetSelectBoostItem().Count > 0)
		{
			// Every selected entry calls SelectNewTab regardless of isSelected, so the last
			// entry's category decides the starting tab; categories 2 and 4 give the success tab,
			// 3 and 5 the surprise tab, 6 the roulette tab, any other the success tab.
			foreach (var item in m_Roulette.GetSelectBoostItem())
			{
				var data = DataItem.GetItemDataById(item.id);
				switch(data.mCategory)
				{
					case 2:
					case 4:
						this.SelectNewTab( eTab.SUCCESS_UP );
						break;

					case 3:
					case 5:
						this.SelectNewTab( eTab.HAPPENING_UP );
						break;

					case 6:
						this.SelectNewTab( eTab.SLOWER_ROULETTE );
						break;

					default:
						this.SelectNewTab( eTab.SUCCESS_UP );
						break;
				}
			}
		}
		else
		{
			this.SelectNewTab( eTab.SUCCESS_UP );
		}

		// All tab check marks are cleared and then set again from entries whose isSelected is
		// true.
		this.AllSetCheckBoxObj( false );

		if( m_Roulette.GetSelectBoostItem() != null)
		{
			foreach (var item in m_Roulette.GetSelectBoostItem())
			{
				//未選択ならcontinue.
				if( !item.isSelected )continue;
				switch( item.category )
				{
					case DataItem.eEFF_TYPE.SUCCESS_UP:
					case DataItem.eEFF_TYPE.FORCING_SUCCESS:
						Common.GoFindChild(gameObject, GO_NAME_SUCCESS_UP_CHECK).SetActive( true );
						break;

					case DataItem.eEFF_TYPE.HAPPENING_UP:
					case DataItem.eEFF_TYPE.FORCING_HAPPENING:
						Common.GoFindChild(gameObject, GO_NAME_HAPPENING_UP_CHECK).SetActive( true );
						break;

					case DataItem.eEFF_TYPE.SLOWER_ROULETTE:
						Common.GoFindChild(gameObject, GO_NAME_SLOWER_ROULETTE_CHECK).SetActive( true );
						break;
				}
			}
		}
	}

	/// <summary>
	/// タブを選択.
	/// </summary>
	public void OnSelectIngredient()
	{
		this.SelectNewTab( eTab.SUCCESS_UP );
	}

	/// <summary>
	/// タブを選択.
	/// </summary>
	public void OnSelectSupprize()
	{
		this.SelectNewTab( eTab.HAPPENING_UP );
	}

	/// <summary>
	/// タブを選択.
	/// </summary>
	public void OnSelectRouletteDeceleration()
	{
		this.SelectNewTab( eTab.SLOWER_ROULETTE );
	}

	/// <summary>
	/// 新しいタブを選択する.
	/// </summary>
	void SelectNewTab( eTab new_sel_tab )
	{
		// Returning early on the same tab keeps repeated taps from rebuilding the grid.
		if( mSelTab == new_sel_tab )
		{// 同じ場合は何もしない.
			return;
		}
		mSelTab = new_sel_tab;

		// リストを破棄.
		Common.GoKillChild( grid.gameObject );

		// 現在選択中のブーストアイテム呼び出し
		List<Roulette.SelectedBoostItem> nowActiveBoostItem = m_Roulette.GetSelectBoostItem();

		// 選択しているブーストアイテムのタブのアイテムをセット.
		Object item_prefab = Resources.Load("Scenes/Home/CookingBoostItem");

		// 順不同で調理ブーストアイテムデータを取得.
		List<DataItem.Data> datas = DataItem.GetItemDatas( DataItem.eITEM_CATEGORY.USEFUL );

		foreach( var data in datas )
		{
			// The success tab takes SUCCESS_UP and FORCING_SUCCESS, the surprise tab HAPPENING_UP
			// and FORCING_HAPPENING, the roulette tab SLOWER_ROULETTE; UNKNOWN lists nothing.
			switch( mSelTab )
			{
			case eTab.SUCCESS_UP:
				if( data.mEffect.mEffId != (int)DataItem.eEFF_TYPE.SUCCESS_UP && data.mEffect.mEffId != (int)DataItem.eEFF_TYPE.FORCING_SUCCESS ) continue;
				break;

			case eTab.HAPPENING_UP:
				if( data.mEffect.mEffId != (int)DataItem.eEFF_TYPE.HAPPENING_UP && data.mEffect.mEffId != (int)DataItem.eEFF_TYPE.FORCING_HAPPENING ) continue;
				break;

			case eTab.SLOWER_ROULETTE:
				if( data.mEffect.mEffId != (int)DataItem.eEFF_TYPE.SLOWER_ROULETTE ) continue;
				break;

			default:
				continue;
			}

			GameObject item_go = (GameObject)Object.Instantiate( item_prefab );
			item_go.transform.parent = grid.transform;

			// 素材画像セット.
			UISprite materialImage = item_go.transform.FindChild("ItemImage").GetComponent<UISprite>();
			globalObject.atlases.SetItemIconSprite(materialImage, data.mId);

			// 素材名.
			UILabel nameLabel = item_go.transform.FindChild("Explain").GetComponent<UILabel>();
			nameLabel.text = data.mName;

			// 所持数.
			int itemCount = 0;
			bool isHave = UserItem.IsHave( data.mId );
			if( isHave ) itemCount = UserItem.GetItemDataById( data.mId ).mNum;

			// With no stock the button is disabled and the invalid image shown, but the item is
			// still listed with count 0.
			if( itemCount <= 0 || !isHave )
			{
				item_go.GetComponent<UIButton>().enabled = false;
				// 選択不可表示.
				item_go.transform.FindChild( "InvalidImg" ).gameObject.SetActive( true );
			}
			else
			{
				// 選択不可非表示.
				item_go.transform.FindChild( "InvalidImg" ).gameObject.SetActive( false );
			}

			UILabel numberLabel = item_go.transform.FindChild("LabelValue").GetComponent<UILabel>();
			numberLabel.text = itemCount.ToString();

			// ボタンをセット.
			EventDelegate.Add(item_go.GetComponent<UIButton>().onClick, new EventDelegate(this, "OnSelectItem"));

			//アイテムIDをゲームオブジェクトの名前に設定.
			item_go.name = data.mId.ToString();

			//選択中のアイテムかチェック.
			item_go.transform.FindChild( "Selected" ).gameObject.SetActive(false);
			// Without a roulette selection list no button is marked.
			if( nowActiveBoostItem == null )continue;
			foreach(var boostItem in nowActiveBoostItem)
			{
				if( boostItem.id != data.mId )continue;
				//選択中であればチェックを入れる.
				item_go.transform.FindChild( "Selected" ).gameObject.SetActive( boostItem.isSelected );
				//選択中であれば−する.
				if(boostItem.isSelected)
				{
					// A selected item shows its stock minus the one reserved, for example 3 owned
					// and selected shows "2".
					numberLabel.text = ( itemCount - 1 ).ToString();
				}

				break;
			}
		}

		// Grid整列.
		grid.Reposition();
	}

	/// <summary>
	/// 表示更新処理.
	/// </summary>
	void ViewUpdate()
	{
		// Refreshes counts and Selected marks for the buttons already in the grid without
		// rebuilding them; it relies on each button name being an item id.
		for( int index = 0; index < grid.transform.childCount; index++ )
		{
			GameObject item_go = grid.transform.GetChild(index).gameObject;
		
			int item_id = int.Parse(item_go.name);

			// 所持数.
			int itemCount = 0;
			if( UserItem.IsHave( item_id ) ) itemCount = UserItem.GetItemDataById( item_id ).mNum;

			UILabel numberLabel = item_go.transform.FindChild("LabelValue").GetComponent<UILabel>();
			numberLabel.text = itemCount.ToString();

			//一旦非表示にする.
			item_go.transform.FindChild("Selected").gameObject.SetActive(false);

			//選択中のアイテムかチェック.
			if( m_Roulette.GetSelectBoostItem() == null )continue;
			foreach(var boostItem in m_Roulette.GetSelectBoostItem())
			{
				if( boostItem.id != item_id )continue;
				//選択中であればチェックを入れる.
				item_go.transform.FindChild("Selected").gameObject.SetActive( boostItem.isSelected );

				//選択中であれば−する.
				if(boostItem.isSelected)
				{
					numberLabel.text = ( itemCount - 1 ).ToString();
				}
				break;
			}

		}
	}
	/// <summary>
	/// 素材アイテムを所持数内で選択できるようにする.
	/// </summary>
	public void OnSelectItem()
	{
		// 自身の情報
		int materialItemId = int.Parse(UIButton.current.name);
		UserItem.Data userData = UserItem.GetItemDataById( materialItemId );
		// Taps on items the user does not own or has none of are ignored.
		if( userData == null || userData.mNum <= 0 ) return;

		// 使用可能アイテム選択脱離
		this.SetItemSelect( materialItemId );

		//所持数取得.
		int itemCount = userData.mNum;

		//選択してるなら、非選択へ.
		GameObject itemButton = UIButton.current.gameObject;
		//選択状態をセットする.空きがなければfalseが返る.
		bool isCanSelect = m_Roulette.SetSelectBoostItem( int.Parse(UIButton.current.name) );

		//チェックマークを表示.
		itemButton.transform.FindChild("Selected").gameObject.SetActive( isCanSelect );
		//チェックマークが表示されていれば-1しに行く.
		if(isCanSelect)
		{
			// When selection succeeded the label shows stock minus one; otherwise it shows the
			// full stock.
			itemButton.transform.FindChild("LabelValue").GetComponent<UILabel>().text = ( itemCount - 1 ).ToString();
		}
		else
		{//非表示.
			itemButton.transform.FindChild("LabelValue").GetComponent<UILabel>().text = itemCount.ToString();
		}

		// The tab check marks are rebuilt from scratch from the roulette's selected entries.
		this.AllSetCheckBoxObj( false );

		foreach (var item in m_Roulette.GetSelectBoostItem())
		{
			//選択中でなければcontinue.
			if( !item.isSelected )continue;
			switch( item.category )
			{
			case DataItem.eEFF_TYPE.SUCCESS_UP:
			case DataItem.eEFF_TYPE.FORCING_SUCCESS:
				Common.GoFindChild(gameObject, GO_NAME_SUCCESS_UP_CHECK).SetActive( true );
				break;
	
			case DataItem.eEFF_TYPE.HAPPENING_UP:
			case DataItem.eEFF_TYPE.FORCING_HAPPENING:
				Common.GoFindChild(gameObject, GO_NAME_HAPPENING_UP_CHECK).SetActive( true );
				break;

			case DataItem.eEFF_TYPE.SLOWER_ROULETTE:
				Common.GoFindChild(gameObject, GO_NAME_SLOWER_ROULETTE_CHECK).SetActive( true );
				break;
			}
		}
	}

	/// <summary>
	/// 使用可能アイテム選択脱離
	/// </summary>
	/// <param name="select_item_id">選択した品物ID</param>
	private void SetItemSelect( int select_item_id )
	{
		List<Roulette.SelectedBoostItem> selectBoostItem = m_Roulette.GetSelectBoostItem();
		if( selectBoostItem == null ) return;

		// 選択したアイテムのデータ
		DataItem.Data data = null;
		data = DataItem.GetItemDataById( select_item_id );

		// 選択可能なタブを全てチェック
		switch( data.mEffect.mEffId )
		{
		// 確成功率100%アップ系を選択した場合
		case (int)DataItem.eEFF_TYPE.FORCING_SUCCESS:
			// Choosing FORCING_SUCCESS clears every entry except other FORCING_SUCCESS ones;
			// stepping i back re-checks the same index after each clear.
			for( int i = 0; i < selectBoostItem.Count; i++ )
			{
				if( selectBoostItem[i].category == DataItem.eEFF_TYPE.FORCING_SUCCESS ) continue;
				m_Roulette.SelectBootItemClear( selectBoostItem[i].id );
				i--;
			}
			break;
		// 確サプライズ率100%アップ系を選択した場合
		case (int)DataItem.eEFF_TYPE.FORCING_HAPPENING:
			// FORCING_HAPPENING keeps only FORCING_HAPPENING entries.
			for( int i = 0; i < selectBoostItem.Count; i++ )
			{
				if( selectBoostItem[i].category == DataItem.eEFF_TYPE.FORCING_HAPPENING ) continue;
				m_Roulette.SelectBootItemClear( selectBoostItem[i].id );
				i--;
			}
			break;
		// 成功率上昇系を選択した場合
		case (int)DataItem.eEFF_TYPE.SUCCESS_UP:
			// SUCCESS_UP keeps SUCCESS_UP and SLOWER_ROULETTE; for example, with SUCCESS_UP A and
			// FORCING_SUCCESS B selected, choosing another SUCCESS_UP clears only B.
			for( int i = 0; i < selectBoostItem.Count; i++ )
			{
				if( selectBoostItem[i].category == DataItem.eEFF_TYPE.SUCCESS_UP ||
					selectBoostItem[i].category == DataItem.eEFF_TYPE.SLOWER_ROULETTE ) continue;
				m_Roulette.SelectBootItemClear( selectBoostItem[i].id );
				i--;
			}
			break;
		// サプライズ率上昇系を選択した場合
		case (int)DataItem.eEFF_TYPE.HAPPENING_UP:
			// HAPPENING_UP keeps HAPPENING_UP and SLOWER_ROULETTE entries.
			for( int i = 0; i < selectBoostItem.Count; i++ )
			{
				if( selectBoostItem[i].category == DataItem.eEFF_TYPE.HAPPENING_UP ||
					selectBoostItem[i].category == DataItem.eEFF_TYPE.SLOWER_ROULETTE ) continue;
				m_Roulette.SelectBootItemClear( selectBoostItem[i].id );
				i--;
			}
			break;
		// ルーレット減速系を選択した場合
		case (int)DataItem.eEFF_TYPE.SLOWER_ROULETTE:
			// SLOWER_ROULETTE keeps the SUCCESS_UP, HAPPENING_UP and SLOWER_ROULETTE entries, so
			// only the forcing kinds are cleared.
			for( int i = 0; i < selectBoostItem.Count; i++ )
			{
				if( selectBoostItem[i].category == DataItem.eEFF_TYPE.SUCCESS_UP ||
					selectBoostItem[i].category == DataItem.eEFF_TYPE.HAPPENING_UP ||
					selectBoostItem[i].category == DataItem.eEFF_TYPE.SLOWER_ROULETTE ) continue;
				m_Roulette.SelectBootItemClear( selectBoostItem[i].id );
				i--;
			}
			break;
		}

		// 表示更新
		this.ViewUpdate();
	}

	/// <summary>
	/// 選択チェックボックス表示を設定する
	/// </summary>
	/// <param name="is_enable">有効フラグ</param>
	private void AllSetCheckBoxObj( bool is_enable )
	{
		// アイテムなどを選択したように見せる
		Common.GoFindChild( gameObject, GO_NAME_SUCCESS_UP_CHECK ).SetActive( is_enable );
		Common.GoFindChild( gameObject, GO_NAME_HAPPENING_UP_CHECK ).SetActive( is_enable );
		Common.GoFindChild( gameObject, GO_NAME_SLOWER_ROULETTE_CHECK ).SetActive( is_enable );
	}

	/// <summary>
	/// 閉じるボタン押したとき.
	/// </summary>
	public void OnCloseButton()
	{
		// Runs the top dispatcher handler, which is the Close registered in Init.
		BackButtonDispatcher.PopAndExecute();
	}

	/// <summary>
	/// ポップアップを閉じる.
	/// </summary>
	public override void Close()
	{
		base.Close();

		// The roulette is told after the base close, on the close button, the back key or any
		// direct Close call.
		m_Roulette.OnFinishBoostItem();
	}

	// Use this for deinitialization.
	void OnDestroy()
	{
	}
}
