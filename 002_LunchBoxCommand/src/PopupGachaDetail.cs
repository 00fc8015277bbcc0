//
// PopupGachaDetail.cs
// GACHA-01 〜 GACHA-05 「ガチャ内容詳細」
//

using UnityEngine;


public class PopupGachaDetail : PopupController
{
	/// <summary>
	/// OnClickClose sets CLOSE so that repeated close taps are ignored; Init resets the state to
	/// IDLE.
	/// </summary>
	public enum eState
	{
		IDLE = 0,
		OPEN_POPUP,
		CLOSE,
	};

	[SerializeField] private eState m_eState = eState.IDLE;

	/// <summary>
	/// Reported by IsFinishLoad; it stays false until Init reaches its end.
	/// </summary>
	private bool IsInitialize = false;
	
	private UIGrid mGridObject = null;

	private GachaManager mGachaManager;

	private UIScrollBar mScrollBar = null;
	private UIScrollView mScrollView = null;
	/// <summary>
	/// Both scroll components are found on first use and cached; Opening uses them.
	/// </summary>
	private UIScrollBar scrollBar
	{
		get
		{
			if(mScrollBar == null) 
			{
				mScrollBar = Common.ComponentFindChild<UIScrollBar>(gameObject, "TransformObject/Scroll Bar");
			}
			return mScrollBar;
		}
	}
	private UIScrollView scrollView
	{
		get
		{
			if(mScrollView == null) 
			{
				mScrollView = Common.ComponentFindChild<UIScrollView>(gameObject, "TransformObject/ScrollView");
			}
			return mScrollView;
		}
	}

	/// <summary>
	/// Builds the list of prizes for the specified course detail.
	/// </summary>
	/// <param name="title">Popup title.</param>
	/// <param name="detail">Course detail.</param>
	/// <param name="manager">Owning gacha manager.</param>
	public void Init(string title, GachaTypes.GachaCourseDetail detail, GachaManager manager)
	{
		// Initialize
		m_eState = eState.IDLE;

		// detail must not be null. Separators and items share one running index and are named
		// "0000", "0001" and so on, so the object names follow creation order.
		mGachaManager = manager;
		
		GameObject gridObject = Common.GoFindChild(gameObject, "TransformObject/ScrollView/Grid");
		GameObject separateObject = Resources.Load<GameObject>("Gacha/GachaDetail_Separate");
		GameObject contentObject = Resources.Load<GameObject>("Gacha/GachaDetail_Content");

		Common.GoSetLabelText(Common.GoFindChild(gameObject, "TransformObject/LabelTitle"), title);
		int index = 0;
		// When the header or footer is empty, the prefab's own text stays in place.
		if (!string.IsNullOrEmpty(detail.header))
		{
			Common.GoSetLabelText(Common.GoFindChild(gameObject, "TransformObject/ScrollView/Header/Text"), detail.header);
		}

		// create child objects.
		foreach (var content in detail.category_data)
		{
			GameObject separate = null;
			// A category with an empty name gets no separator, so its items follow straight after
			// the previous category's.
			if (!string.IsNullOrEmpty(content.category_name))
			{
				separate = Object.Instantiate(separateObject);
		
				separate.name = index.ToString("D4");
				index++;
				Common.GoSetParent(separate, gridObject);
				
				Common.GoSetLabelText(Common.GoFindChild(separate, "Title"), content.category_name);
			}

			bool exist = false;
			foreach (var item in content.category_item)
			{
				// An item id with no master data is skipped. It is not instantiated and uses up no
				// index number.
				DataItem.Data dataItem = DataItem.GetItemDataById(item.id);
				if (dataItem == null)
				{
					continue;
				}

				GameObject contentItem = Object.Instantiate(contentObject);
				Common.GoSetParent(contentItem, gridObject);
				contentItem.name = index.ToString("D4");
				index++;
				exist = true;

				SetDetailContent(contentItem, dataItem);

				// A non-empty probability shows the On variant with name and probability; an empty
				// one shows the Off variant with the name only.
				if (!string.IsNullOrEmpty(item.probability))
				{
					Common.GoSetActive(Common.GoFindChild(contentItem, "Button/Probability_On"),  true);
					Common.GoSetActive(Common.GoFindChild(contentItem, "Button/Probability_Off"), false);
					Common.GoSetLabelText(Common.GoFindChild(contentItem, "Button/Probability_On/NameValue"),  item.name);
					Common.GoSetLabelText(Common.GoFindChild(contentItem, "Button/Probability_On/ProbabilityValue"),  item.probability);
				}
				else
				{
					Common.GoSetActive(Common.GoFindChild(contentItem, "Button/Probability_On"),  false);
					Common.GoSetActive(Common.GoFindChild(contentItem, "Button/Probability_Off"), true);
					Common.GoSetLabelText(Common.GoFindChild(contentItem, "Button/Probability_Off/NameValue"), item.name);

				}

				// The pickup and limited badges come straight from the server's nonzero flags.
				Common.GoSetActive( Common.GoFindChild(contentItem, "Button/Pickup"), item.pick_up);
				Common.GoSetActive( Common.GoFindChild(contentItem, "Button/limited"), item.limited);
		
			}

			// 1つも表示するアイテムがなかったので外す
			if (!exist && separate != null)
			{
				// The separator stays in the grid but inactive, and the index number it took is
				// not reused.
				separate.SetActive(false);
			}
		}

		if( ! string.IsNullOrEmpty( detail.footer ) )
		{
			Common.GoSetLabelText(Common.GoFindChild(gameObject, "TransformObject/ScrollView/Footer/Text"), detail.footer);
		}

		if (gridObject != null)
		{
			mGridObject = gridObject.GetComponent<UIGrid>();
			// Lays out the new children now; Opening does it again when the popup animates in.
			mGridObject.Reposition();
		}

		// OnClickClose reaches this Close through PopAndExecute.
		BackButtonDispatcher.Add(Close);

		// The close button is wired by method name, so OnClickClose must keep its name.
		Common.GoSetCallBackButtonOnClickEvent(Common.GoFindChild(gameObject, "TransformObject/ButtonClose"), this, "OnClickClose");
		

		IsInitialize = true;
	}

	/// <summary>
	/// Ownership marks apply only to unique items: Get when the user has the item, NotGet
	/// otherwise. Non-unique items show neither mark.
	/// </summary>
	private void SetDetailContent(GameObject objContentItem, DataItem.Data dataItem)
	{
		// 入手済みかどうか
		if(dataItem.mIsUnique == true)
		{
			if(UserItem.IsHave(dataItem.mId) == true )
			{
				Common.GoSetActive(Common.GoFindChild(objContentItem, "Button/NotGet"), false);
				Common.GoSetActive(Common.GoFindChild(objContentItem, "Button/Get"), true);
			}
			else
			{
				Common.GoSetActive(Common.GoFindChild(objContentItem, "Button/NotGet"), true);
				Common.GoSetActive(Common.GoFindChild(objContentItem, "Button/Get"), false);
			}
		}
		else
		{
			Common.GoSetActive(Common.GoFindChild(objContentItem, "Button/NotGet"), false);
			Common.GoSetActive(Common.GoFindChild(objContentItem, "Button/Get"), false);
		}
	
		// Each branch turns on exactly one of the three icon sprites and gives the icon background
		// its own category colour.
		if(dataItem.mCategory == (int)DataItem.eITEM_CATEGORY.ITEM_GUDETAMA)
		{	//キャラ

			UISprite spriteCharaIcon = Common.ComponentFindChild<UISprite>(objContentItem, "Button/Icons/CharaIcon");
			Common.GoSetActive(Common.GoFindChild(objContentItem, "Button/Icons/BentoIcon"), false);
			Common.GoSetActive(Common.GoFindChild(objContentItem, "Button/Icons/ItemIcon"), false);
			Common.GoSetActive(Common.GoFindChild(objContentItem, "Button/Icons/CharaIcon"), true);
		
			// The character icon comes from the recipe-egg record for this item. If there is no
			// record, the sprite keeps its prefab image.
			DataRecipeEgg.Data dataRecipeEgg = DataRecipeEgg.GetRecipeEggDataByItemId(dataItem.mId);

			if(dataRecipeEgg != null && spriteCharaIcon != null)
			{
				globalObject.atlases.SetSpriteByEggId( spriteCharaIcon, dataRecipeEgg.mEggId, Atlases.eCharaSpriteType.ICON);
			}

			UISprite iconBack = Common.ComponentFindChild<UISprite>(objContentItem, "Button/Icons/IconBack/Back");
			if (iconBack != null)
			{
				iconBack.color = new Color32( 233, 165, 63, 255 );
			}
		}
		else if( dataItem.mCategory == (int)DataItem.eITEM_CATEGORY.ITEM_LUNCHBOX
		    || dataItem.mCategory == (int)DataItem.eITEM_CATEGORY.ITEM_LUNCHBOX_GUDETAMA
		  )
		{ // ランチボックス
			
			UISprite spriteBentoIcon = Common.ComponentFindChild<UISprite>(objContentItem, "Button/Icons/BentoIcon");
			
			Common.GoSetActive(Common.GoFindChild(objContentItem, "Button/Icons/BentoIcon"), true );
			Common.GoSetActive(Common.GoFindChild(objContentItem, "Button/Icons/ItemIcon"), false);
			Common.GoSetActive(Common.GoFindChild(objContentItem, "Button/Icons/CharaIcon"), false);
			
			// The lunchbox is looked up with the item id as its open id and the HAVE_ITEM open
			// type.
			DataLunchBox.Data dataLunchBox = DataLunchBox.GetLunchBoxObjectByOpenId(dataItem.mId, (int)DataLunchBox.eOPEN_TYPE.HAVE_ITEM);
			
			if( dataLunchBox != null && spriteBentoIcon != null )
			{
				globalObject.atlases.SetLunchboxSprite( spriteBentoIcon, Atlases.eLunchBoxAtlasType.ICON , dataLunchBox.mSpData.mIconName);
			}

			UISprite iconBack = Common.ComponentFindChild<UISprite>(objContentItem, "Button/Icons/IconBack/Back");
			if (iconBack != null)
			{
				// ITEM_LUNCHBOX_GUDETAMA uses the same tint as the character branch; plain
				// lunchboxes get their own tint.
				if( dataItem.mCategory == (int)DataItem.eITEM_CATEGORY.ITEM_LUNCHBOX_GUDETAMA )
				{
					iconBack.color = new Color32(233, 165, 63, 255);
				}
				else
				{
					iconBack.color = new Color32(239, 159, 132, 255);
				}
			}
			
		} 
		else
		{ // その他アイテム

			UISprite spriteItemIcon = Common.ComponentFindChild<UISprite>(objContentItem, "Button/Icons/ItemIcon");
			
			Common.GoSetActive(Common.GoFindChild(objContentItem, "Button/Icons/BentoIcon"), false);
			Common.GoSetActive(Common.GoFindChild(objContentItem, "Button/Icons/ItemIcon"), true);
			Common.GoSetActive(Common.GoFindChild(objContentItem, "Button/Icons/CharaIcon"), false);
			
			if(spriteItemIcon != null)
			{
				globalObject.atlases.SetItemIconSprite( spriteItemIcon, dataItem.mId);
			}
			
			UISprite iconBack = Common.ComponentFindChild<UISprite>(objContentItem, "Button/Icons/IconBack/Back");
			if (iconBack != null)
			{
				iconBack.color = new Color32(242, 219, 64, 255);
			}
			
		}

	}

	/// <summary>
	/// Raises the click close event.
	/// </summary>
	public void OnClickClose()
	{
		// The first call switches to CLOSE and closes through the dispatcher; later taps do
		// nothing.
		if(m_eState != eState.CLOSE)
		{
			m_eState = eState.CLOSE;

			BackButtonDispatcher.PopAndExecute();
		}
	}
	
	protected override bool IsFinishLoad()
	{
		return IsInitialize;
	}
	
	public override void FinishOpen()
	{
		base.FinishOpen();
	}

	protected override void Opening ()
	{
		base.Opening();

		scrollBar.ForceUpdate();
		// ForceUpdate runs first, then the value is set to 0. After the grid and scroll view are
		// reset, each opening starts at the top of the list.
		scrollBar.value = 0;

		mGridObject.Reposition();
		scrollView.ResetPosition();
	}

	public override void Close()
	{
		base.Close();

		// The manager is notified after the base close has run.
		mGachaManager.ClosePopup();
	}
}
