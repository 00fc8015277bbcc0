/*
 * Fills a detail popup for an item, a recipe or a lunchbox picked in the item box, and lets the
 * player use a usable item after a yes/no prompt. Each Init overload sets the name, description,
 * count row, icon and background colour, registers the popup's Close with BackButtonDispatcher,
 * and ends in IDLE. mState orders the use flow: OnTapUse goes from IDLE to USE_CONFIRM, and
 * OnTapConfirmYes goes to REQ_USE and calls ItemServer.RequestUseItem. A declined prompt or a
 * failed request returns to IDLE. On success the caller's content is renewed and the item's effect
 * display starts.
 */
using UnityEngine;

public class ItemBoxPopupUseConfirm : GMonoBehaviour
{
	/// <summary>
	/// UNKNOWN until an Init finishes; USE_CONFIRM while the yes/no popup is open; REQ_USE while
	/// the use request is in flight, so repeated taps are ignored.
	/// </summary>
	private enum eState : int
	{
		UNKNOWN = 0,
		IDLE,
		USE_CONFIRM,
		REQ_USE
	}

	private const string GO_NUMBER  = "TransformObject/Number";
	private const string GO_HAVE    = "TransformObject/Get";

	private const string GO_ICON_ITEM   = "TransformObject/Icons";
	private const string GO_ICON_REFORM = "TransformObject/ReformIcons";

	private const string STR_NAME = "TransformObject/NameValue";
	private const string STR_NUM  = "TransformObject/Number/NumValue";
	private const string STR_DESC = "TransformObject/Description/DescriptionValue";

	private const string SPR_ICON_ITEM  = "TransformObject/Icons/Icon";
	private const string SPR_ICON_BENTO = "TransformObject/Icons/BentoIcon";	//!< お弁当包み
	private const string SPR_ICON_BG    = "TransformObject/Icons/Back";

	private eState mState = eState.UNKNOWN;

	// 呼び出し元
	private ItemBoxController mItemBoxController = null;
	private ItemBoxContent mItemBoxContent = null;

	// 渡された使用アイテム情報
	private DataItem.Data mItemData = null;

	/// <summary>
	/// Each Init overload sets just one of mItemData, mRecipeData and mLunchBoxData; OnTapUse acts
	/// only when mItemData is set.
	/// </summary>
	private DataRecipe.Data		mRecipeData		= null;
	private DataLunchBox.Data	mLunchBoxData	= null;	//!< 使われていたら、アイテムのアイコンに代わって弁当を表示


	/// <summary>
	/// setup (アイテム)
	/// </summary>
	public void Init(ItemBoxController item_box_controller, ItemBoxContent item_box_content, DataItem.Data item_data)
	{
		// 呼び出し元
		mItemBoxController	= item_box_controller;
		mItemBoxContent		= item_box_content;

		// 使用可能アイテム情報
		mItemData = item_data;

		// True only for USEFUL items with mUseType of 1 or more. It gates the use button below and
		// skips the reform icon setup.
		bool is_spr_icon_reform = false;
		if ( (mItemData.mCategory == (int)DataItem.eITEM_CATEGORY.USEFUL) &&
			 (1 <= mItemData.mUseType))	// 使用可能アイテムでは枠の画像差替をしない
		{
			is_spr_icon_reform = true;
		}


		GameObject self = this.gameObject;

		/////////////////////
		bool is_have_datar = false;
		// Cooking items, cookware upgrades and reform items show the held row (GO_HAVE); every
		// other category shows the number row.
		switch((DataItem.eITEM_CATEGORY)mItemData.mCategory)
		{
			// COUNT:表示
			case DataItem.eITEM_CATEGORY.COOK_ITEM:
			case DataItem.eITEM_CATEGORY.COOKWARE_GRADEUP:
			case DataItem.eITEM_CATEGORY.REFORM:
				is_have_datar = true;
				break;

			// 所持:表示する もの
		}

		Common.GoSetActive(Common.GoFindChild(self, GO_NUMBER), !is_have_datar);
		Common.GoSetActive(Common.GoFindChild(self, GO_HAVE),    is_have_datar);


		/////////////////////
		// テキスト
		Common.GoSetLabelText(Common.GoFindChild(self, STR_NAME), mItemData.mName);
		Common.GoSetLabelText(Common.GoFindChild(self, STR_DESC), StaticDataLoader.GetItemTextDataById(mItemData.mId).text);

		UserItem.Data user_item_data = UserItem.GetItemDataById(mItemData.mId);

		// With no user record, the count label keeps its current text.
		if(user_item_data != null)
		{
			Common.GoSetLabelText(Common.GoFindChild(self, STR_NUM), user_item_data.mNum.ToString());
		}


		/////////////////////
		// Icon
		{
			switch((DataItem.eITEM_CATEGORY)mItemData.mCategory)
			{
				case DataItem.eITEM_CATEGORY.ITEM_LUNCHBOX:
				case DataItem.eITEM_CATEGORY.ITEM_LUNCHBOX_GUDETAMA:
				{
					// Lunchbox item icons come from the lunchbox that holding this item opens; if
					// none matches, the icon sprite is left unchanged.
					DataLunchBox.Data lb_data = DataLunchBox.GetLunchBoxObjectByOpenId(mItemData.mId, (int)DataLunchBox.eOPEN_TYPE.HAVE_ITEM);
					if(lb_data != null)
					{
						globalObject.atlases.SetLunchboxSprite(Common.ComponentFindChild<UISprite>(self, SPR_ICON_ITEM), Atlases.eLunchBoxAtlasType.ICON, lb_data.mSpData.mIconName);
					}
					break;
				}
				default:
					globalObject.atlases.SetItemIconSprite(Common.ComponentFindChild<UISprite>(self, SPR_ICON_ITEM), mItemData.mId);
					break;
			}

			// 幸せの料理 => 弁当包み背景表示
			Common.GoSetActive(Common.GoFindChild(self, GO_ICON_ITEM),	   (mItemData.mCategory != (int)DataItem.eITEM_CATEGORY.REFORM));
			Common.GoSetActive(Common.GoFindChild(self, SPR_ICON_ITEM),  true);
			Common.GoSetActive(Common.GoFindChild(self, SPR_ICON_BENTO), false);

			// 幸せの料理 => リフォームゲージ背景表示
			if(!is_spr_icon_reform)
			{
				globalObject.atlases.SetItemIconSprite(Common.ComponentFindChild<UISprite>(self, "TransformObject/ReformIcons/Icon"), mItemData.mId);
				// Reached for every item that is not a usable USEFUL item; the reform icon group
				// is shown only for REFORM.
				Common.GoSetActive(Common.GoFindChild(self, GO_ICON_REFORM),	mItemData.mCategory == (int)DataItem.eITEM_CATEGORY.REFORM);
			}
		}

		Color col = Color.clear;
		switch( (DataItem.eITEM_CATEGORY)mItemData.mCategory )
		{
			case DataItem.eITEM_CATEGORY.COOK_ITEM:
				col = Constants.COLOR_BG_KITCHEN_WARE;
				break;
			case DataItem.eITEM_CATEGORY.COOKWARE_GRADEUP:
				col = Constants.COLOR_BG_COOK_WARE;
				break;
			case DataItem.eITEM_CATEGORY.USEFUL:
			case DataItem.eITEM_CATEGORY.TICKET:
			case DataItem.eITEM_CATEGORY.CURRENCY:
				col = Constants.COLOR_BG_USEFUL_ITEM;
				break;
			case DataItem.eITEM_CATEGORY.ITEM_LUNCHBOX:
			case DataItem.eITEM_CATEGORY.ITEM_LUNCHBOX_GUDETAMA:
				col = Constants.COLOR_BG_LUNCH_BOX;
				break;
		}
		// Color.clear marks categories with no listed tint, such as REFORM, and their background
		// is left as it is.
		if(col != Color.clear)
		{
			Common.GoSetColorWidget(Common.GoFindChild(self, SPR_ICON_BG), col);
		}

		/////////////////////////////
		// ボタン
		// 使用ボタンのセット
		if(is_spr_icon_reform)
		{
			// Within this branch mUseType is already at least 1, so NotUsed is hidden and the
			// button is disabled only when the user holds none of the item.
			bool enable = (mItemData.mUseType >= 1);
			
			Common.GoSetActive(Common.GoFindChild(self, "TransformObject/NotUsed"), !enable);

			if (user_item_data == null || user_item_data.mNum <= 0) enable = false;

			Common.GoEnableButton(Common.GoFindChild(self, "TransformObject/ButtonUse"), enable);

			if(enable)
			{
				// The handler is passed by name, so the method must stay named OnTapUse.
				Common.GoSetCallBackButtonOnClickEvent(Common.GoFindChild(this.gameObject, "TransformObject/ButtonUse"), this, "OnTapUse");
			}
		}


		/////////////////////
		//バックボタン
		PopupController p = this.GetComponent<PopupController>();
		if(p != null)
		{
			// The back button closes this popup; OnTapConfirmYes pops and runs this entry after a
			// successful use.
			BackButtonDispatcher.Add(p.Close, false);
		}

		/////////////////////
		mState = eState.IDLE;
	}


	/// <summary>
	/// setup (レシピ)
	/// </summary>
	public void Init(ItemBoxController item_box_controller, ItemBoxContent item_box_content, DataRecipe.Data recipe_data)
	{
		// 呼び出し元
		mItemBoxController	= item_box_controller;
		mItemBoxContent		= item_box_content;

		// レシピ情報
		mRecipeData = recipe_data;


		GameObject self = this.gameObject;

		/////////////////////
		// 「所持: 」を表示する。
		Common.GoSetActive(Common.GoFindChild(self, GO_NUMBER), false);
		Common.GoSetActive(Common.GoFindChild(self, GO_HAVE),    true);


		/////////////////////
		// テキスト
		Common.GoSetLabelText(Common.GoFindChild(self, STR_NAME), mRecipeData.mName);

		string recipe_text = string.Empty;
		s_recipe_text.Record recipe_text_record = StaticDataLoader.GetRecipeTextDataById(mRecipeData.mId);
		// Held recipes show their text and other recipes show the lock text; without a record the
		// description is empty.
		if(recipe_text_record != null)
		{
			if(UserRecipe.IsHaveRecipe(mRecipeData.mId))
			{
				recipe_text = recipe_text_record.text;
			}
			else
			{
				recipe_text = recipe_text_record.lock_text;
			}
		}
		Common.GoSetLabelText(Common.GoFindChild(self, STR_DESC), recipe_text);


		/////////////////////
		// Icon
		{
			Common.GoSetActive(Common.GoFindChild(self, GO_ICON_ITEM), true);
			Common.GoSetActive(Common.GoFindChild(self, GO_ICON_REFORM), false);

			// 弁当包み => アイテム表示
			Common.GoSetActive(Common.GoFindChild(self, SPR_ICON_ITEM), true);
			Common.GoSetActive(Common.GoFindChild(self, SPR_ICON_BENTO), false);

			// The icon is the item that matches the recipe's cookware id and grade.
			globalObject.atlases.SetItemIconSprite(Common.ComponentFindChild<UISprite>(self, SPR_ICON_ITEM), CookwareWrapper.GetItemIdByCookwareInfo(mRecipeData.mCookWareId, mRecipeData.mGrade));

			Common.GoSetColorWidget(Common.GoFindChild(self, SPR_ICON_BG), Constants.COLOR_BG_RECIPE);
		}


		/////////////////////
		//バックボタン
		PopupController p = this.GetComponent<PopupController>();
		if(p != null)
		{
			BackButtonDispatcher.Add(p.Close, false);
		}

		/////////////////////
		mState = eState.IDLE;
	}


	/// <summary>
	/// setup (お弁当)
	/// </summary>
	public void Init(ItemBoxController item_box_controller, ItemBoxContent item_box_content, DataLunchBox.Data lunchbox_data)
	{
		// 呼び出し元
		mItemBoxController	= item_box_controller;
		mItemBoxContent		= item_box_content;

		// お弁当情報
		mLunchBoxData = lunchbox_data;


		GameObject self = this.gameObject;

		/////////////////////
		// 「個数: 」を表示する。
		Common.GoSetActive(Common.GoFindChild(self, GO_NUMBER), true);
		Common.GoSetActive(Common.GoFindChild(self, GO_HAVE), false);


		/////////////////////
		// テキスト
		s_lunchbox_text.Record lb_text_record = StaticDataLoader.GetLunchboxTextDataById(mLunchBoxData.mId);
		Common.GoSetLabelText(Common.GoFindChild(self, STR_NAME), mLunchBoxData.mName);
		if(lb_text_record != null)
		{
			Common.GoSetLabelText(Common.GoFindChild(self, STR_DESC), lb_text_record.text);
		}

		// Count shown: the user's number of the opening item for HAVE_ITEM lunchboxes, 1 for the
		// GUDETAMA category, and otherwise the game-wide mLunchBoxLimitMax.
		switch ((DataLunchBox.eOPEN_TYPE)lunchbox_data.mOpen.mOpenType)
		{
			case DataLunchBox.eOPEN_TYPE.HAVE_ITEM:
			{
				UserItem.Data user_item_data = UserItem.GetItemDataById(lunchbox_data.mOpen.mOpenId);
				if (user_item_data != null)
				{
					Common.GoSetLabelText(Common.GoFindChild(self, STR_NUM), user_item_data.mNum.ToString());
				}
				break;
				}
			default:
			{
				switch ((DataLunchBox.eLUNCHBOX_CATEGORY)lunchbox_data.mCategory)
				{
					case DataLunchBox.eLUNCHBOX_CATEGORY.GUDETAMA:
						Common.GoSetLabelText(Common.GoFindChild(self, STR_NUM), "1");
						break;
					default:
						Common.GoSetLabelText(Common.GoFindChild(self, STR_NUM), GameCtrl.GetData().mLunchBoxLimitMax.ToString());
						break;
				}
				break;
				}
		}


		/////////////////////
		// Icon
		{
			// 弁当包み => 食材表示
			Common.GoSetActive(Common.GoFindChild(self, GO_ICON_ITEM),   true);
			Common.GoSetActive(Common.GoFindChild(self, GO_ICON_REFORM), false);

			// Lunchboxes show the bento wrap sprite in place of the item icon.
			Common.GoSetActive(Common.GoFindChild(self, SPR_ICON_ITEM),  false);
			Common.GoSetActive(Common.GoFindChild(self, SPR_ICON_BENTO), true);

			globalObject.atlases.SetLunchboxSprite(Common.ComponentFindChild<UISprite>(self, SPR_ICON_BENTO), Atlases.eLunchBoxAtlasType.ICON, mLunchBoxData.mSpData.mIconName);

			Common.GoSetColorWidget(Common.GoFindChild(self, SPR_ICON_BG), Constants.COLOR_BG_LUNCH_BOX);
		}


		/////////////////////
		//バックボタン
		PopupController p = this.GetComponent<PopupController>();
		if(p != null)
		{
			BackButtonDispatcher.Add(p.Close, false);
		}

		/////////////////////
		mState = eState.IDLE;
	}


// USE ////////////////////////////////////////////////
	void OnTapUse()
	{
		// Ignored unless IDLE. It also does nothing for recipe and lunchbox popups, which do not
		// set mItemData.
		if(mState != eState.IDLE)
		{
			return;
		}

		if(mItemData == null)
		{
			return;
		}

		/////////////////////
		mState = eState.USE_CONFIRM;


		/////////////////////
		PopupCommon.Open(PopupCommon.eType.YES_NO,
						string.Format(StaticDataLoader.GetSystemTextByKey("use_item_confirm_title"), mItemData.mName),
						string.Format(StaticDataLoader.GetSystemTextByKey("use_item_confirm_text" ), mItemData.mName),
						OnTapConfirmYes,
						() => {
							// Declining returns to IDLE so the use button works again.
							mState = eState.IDLE;
						});
	}

	void OnTapConfirmYes()
	{
		// Valid only straight after OnTapUse's prompt. REQ_USE then blocks further taps until the
		// server answers.
		if(mState != eState.USE_CONFIRM)
		{
			return;
		}

		if(mItemData == null)
		{
			return;
		}

		/////////////////////
		mState = eState.REQ_USE;


		/////////////////////
		ConnectionPanel.PlayRequest();

		ItemServer.RequestUseItem(mItemData.mId, (string res_str) =>
		{
			// PlayFinish pairs with the PlayRequest made before the call and runs on both
			// outcomes.
			ConnectionPanel.PlayFinish();

			if(BaseServer.IsSuccess(res_str))
			{
				/////////////////////
				// お片付け
				BackButtonDispatcher.PopAndExecute();

				// Success leaves the state at REQ_USE, so later taps on this popup are ignored.
				// The content is tested with Unity's implicit bool before it is renewed.
				if(mItemBoxContent)
				{
					// 表示内容を再更新
					mItemBoxContent.Renew();
				}

				if(mItemBoxController != null)
				{
					// A use type of 2 asks the controller to open its confirmation popup after
					// use.
					if(mItemData.mUseType == 2)		// 使用確認メッセージ表示
					{
						mItemBoxController.RequestOpenPopupConfirm();
					}
				}


				/////////////////////
				// 効果によって分岐
				switch(mItemData.mEffect.mEffId)
				{
					// The listed effect ids start globalObject.itemUsedRoot; any other effect id
					// only logs.
					case (int)DataItem.eITEM_EFFECT.EFFECT_LP:			//! RP回復
					case (int)DataItem.eITEM_EFFECT.EFFECT_HP:			//! HP回復
					case (int)DataItem.eITEM_EFFECT.EFFECT_LM:			//! 時間回復
					case (int)DataItem.eITEM_EFFECT.EFFECT_HM:			//! 時間回復(ハート)
					case (int)DataItem.eITEM_EFFECT.EFFECT_OPEN_GUDETAMA:	//! ぐでたま開放
					{
						globalObject.itemUsedRoot.Init();
						break;
					}

					default:
						Debug.Log("アイテム効果不明");
						break;
				}
			}
			else
			{
				PopupConnectionError.Open(PopupConnectionError.eType.CLOSE, res_str, (PopupConnectionError.eResult a, PopupConnectionError b) =>
				{
					// When a request fails, closing the error popup returns to IDLE so the player
					// can retry.
					mState = eState.IDLE;
				});
			}
		});
	}
}
