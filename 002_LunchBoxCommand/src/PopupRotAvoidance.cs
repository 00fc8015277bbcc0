/*
 * Offers a paid item, priced in gold eggs, that protects the dish now cooking. Init looks up the
 * recipe's cooking time, picks the item whose time range covers it and the shop entry for that
 * item, and closes at once if any lookup fails; otherwise it draws the view and waits in IDLE.
 * Using the item sends a server request. On success the home cookware list is rebuilt and the
 * cooking flow moves on before the popup closes; on failure an error shows and the state returns
 * to IDLE. The buy-eggs button opens the purchase popup and redraws the view when it closes.
 */
using UnityEngine;
using System.Collections.Generic;

// 害虫回避確認ポップアップ
public class PopupRotAvoidance : PopupController
{
	// 状態
	enum eState
	{
		INIT,			// 初期化
		IDLE,			// UI操作受付中
		REQ,			// リクエスト中
		BUY_GOLD_EGG,	// ゴールドエッグ購入してねポップアップ表示中 ※Closeと似た状態ですが、IsEnd()が呼ばれないことを保証する状態です。
		CLOSE,			// 戻るボタンを押した
	}

	// 状態
	private eState m_eState = eState.INIT;

	HomeStateCooking mHomeStateCooking;				// ルーレット実行オブジェクト
	CookWareKitchenData mActiveCookWare;			// 現在調理中の調理器具
	DataItem.Data mItemData;						// 害虫回避のデータ
	DataShop.Data mShopData;						// 害虫回避の購入データ

	///--------------------------------------------------------
	///　初期化処理
	///--------------------------------------------------------
	public void Init(HomeStateCooking _homeStateCooking, CookWareKitchenData _activeCookWare)
	{
		// Forced on here and forced off in DestroySelf, whatever its state was before.
		HeaderAccessor.headerUIObject.SetActive(true);

		mHomeStateCooking = _homeStateCooking;				// ルーレット実行オブジェクト
		mActiveCookWare   = _activeCookWare;				// 現在調理中の料理データ
		DataRecipe.Data recipe_data = DataRecipe.GetRecipeDataById(mActiveCookWare.cookingRecipeId);

		// レシピIDから料理時間を元に、害虫回避のデータを取得する
		List<DataItem.Data> item_datas = DataItem.GetItemDatas(DataItem.eITEM_CATEGORY.ROT_AVOVIDANCE);
		if(recipe_data == null || item_datas == null)
		{
			// The early exits all happen before the back handler is added at the end of Init, so
			// none is registered. Close also sets the state to CLOSE, so no button acts.
			Close();
			return;
		}
		foreach(DataItem.Data item_data in item_datas)
		{
			// Ranges are open below and closed above. An item covering (60, 300] matches a recipe
			// needing 300 seconds but not one needing 60. The first match in list order wins.
			if(item_data.mEffect.mEffParam1 < recipe_data.mNeedSeconds && recipe_data.mNeedSeconds <= item_data.mEffect.mEffParam2)
			{
				mItemData = item_data;
				break;
			}
		}

		// 料理時間が範囲外の害虫回避だったら終了
		if(mItemData == null)
		{
			Close();
			return;
		}

		// 害虫回避の購入データを、ショップデータから取ってくる
		List<DataShop.Data> shop_datas = DataShop.GetShopDatas(DataShop.eCATEGORY.ROT_AVOVIDANCE);
		foreach(DataShop.Data shop_data in shop_datas)
		{
			// The shop entry is tied to the item through its image id, not its own id; the first
			// match is used.
			if(shop_data.mImageId != mItemData.mId)
			{
				continue;
			}
			
			mShopData = shop_data;
			break;
		}

		// 購入データが存在しなかったら終了
		if(mShopData == null)
		{
			Close();
			return;
		}

		// 見た目をセットする
		SetView();
		BackButtonDispatcher.Add(Close);
		m_eState = eState.IDLE;
	}

	///--------------------------------------------------------
	///　見た目をセットする
	///--------------------------------------------------------
	public void SetView()
	{
		GameObject go = gameObject;

		// アイコンの画像更新
		UISprite object_sprite = Common.ComponentFindChild<UISprite>(go, "TransformObject/Icons/Icon");

		if	(object_sprite != null)
		{
			// The icon and the description come from the fixed rot-avoidance item id, not from the
			// item picked in Init; only the price comes from that pick.
			globalObject.atlases.SetItemIconSprite(object_sprite, DataItem.ITEM_ID_ROT_AVOVIDANCE);
		}

		// 説明文を更新
		string effect_text = string.Empty;

		// アイテムテキストデータ照会
		s_item_text.Record item_text_data = StaticDataLoader.GetItemTextDataById( DataItem.ITEM_ID_ROT_AVOVIDANCE );
		if	(item_text_data != null)
		{
			effect_text = item_text_data.text;
		}

		// 文字色セット
		effect_text = "[3F1D0CFF]" + effect_text + "[-]";

		// 説明文を埋める
		Common.GoSetLabelText(Common.GoFindChild(go, "TransformObject/Description/Label"), effect_text);

		// ゴールドエッグ残高に応じて色替えしたり
		bool can_buy = g2User.GetUserData().mGoldEgg >= mShopData.mPrice;

		// 値段埋める
		Common.GoSetLabelText(Common.GoFindChild(go, "TransformObject/Pay/Price"), mShopData.mPrice.ToString());

		// Example: a price of 10 with 10 eggs can buy. With 9 eggs, the use button hides and the
		// buy-eggs button and the attention show.
		if(can_buy)
		{
			Common.GoSetActive(Common.GoFindChild(go, "TransformObject/Attention"), false);
			Common.GoSetActive(Common.GoFindChild(go, "TransformObject/ButtonBuyGoldEgg"), false);
			Common.GoSetActive(Common.GoFindChild(go, "TransformObject/BuyButton"), true);
		}
		else
		{
			Common.GoSetActive(Common.GoFindChild(go, "TransformObject/Attention"), true);
			Common.GoSetActive(Common.GoFindChild(go, "TransformObject/ButtonBuyGoldEgg"), true);
			Common.GoSetActive(Common.GoFindChild(go, "TransformObject/BuyButton"), false);
		}
	}

	///--------------------------------------------------------
	///　使用ボタンクリックイベント
	///--------------------------------------------------------
	public void OnClickUse()
	{
		// UI操作受付中でない場合は何もしない
		if	(m_eState != eState.IDLE)
		{
			return;
		}
		
		// REQ blocks repeated taps until the server callback: a failure returns the state to IDLE,
		// a success closes the popup.
		m_eState = eState.REQ;

		// 通信開始
		ConnectionPanel.PlayRequest();

		// リクエスト送る
		CookingServer.RequestRotAvoidance(
			mActiveCookWare.cookWareId,
			mItemData.mId,
			delegate(string res_str)
		{
			// 通信終了
			ConnectionPanel.PlayFinish();


			// リクエストが成功
			if	(BaseServer.IsSuccess(res_str))
			{
				// 調理器具を更新
				List<UserCookware.Data> user_cookware_datas = UserCookware.GetUserCookWareDatas();
				// The home cookware list is cleared and refilled, one CookWareKitchenData for each
				// entry returned by UserCookware, in that order.
				List<CookWareKitchenData> home_ckd = HomeStateManagement.GetHomeStateManagement().homeCookwareDatas;
				
				home_ckd.Clear();
				foreach( UserCookware.Data user_data in user_cookware_datas )
				{
					CookWareKitchenData ckwd = new CookWareKitchenData();
					ckwd.Init( user_data );
					home_ckd.Add( ckwd );
				}
				
				// 調理工程を先に進めておく
				RouletteInit();
			}
			// リクエストが失敗した
			else
			{
				// The error popup opens and IDLE is restored so the user can tap use again.
				PopupConnectionError.Open(PopupConnectionError.eType.CLOSE, res_str);
				m_eState = eState.IDLE;
			}
		});
	}

	///-------------------------
	///　次の調理工程に進む
	///-------------------------
	void RouletteInit()
	{
		// CLOSE is set first so that no button handler acts while the cooking flow moves on.
		m_eState = eState.CLOSE;

		mHomeStateCooking.SetCurrentState(HomeStateCooking.eCOOKING_STATE.COOKED_CHECK_EFFECT);
		mHomeStateCooking.SetCurrentState(HomeStateCooking.eCOOKING_STATE.CURTAIN_IN);
		mHomeStateCooking.PushEventBackButton();

		BackButtonDispatcher.bTempoTemporarilyEffective = false;
		// Removes the Close handler added in Init and registers the cooking screen's back handler
		// in its place, so back presses go to the cooking flow after this popup closes.
		BackButtonDispatcher.Pop();
		BackButtonDispatcher.Add(mHomeStateCooking.PushEventBackButton);

		// ウィンドウを閉じる
		Close();
	}

	///-------------------------
	///　ゴールドエッグ購入を押したとき
	///-------------------------
	public void OnClickBuyGoldEgg()
	{
		// 状態が待機中ではないならなにもしない
		if	(m_eState != eState.IDLE)
		{
			return;
		}

		m_eState = eState.BUY_GOLD_EGG;

		GameObject resource_object = Resources.Load<PopupController>("Panels/PopupPurchase").OpenByChildAndGetInstance();

		if(resource_object)
		{
			// The callback is attached only when the purchase popup actually opened.
			resource_object.GetComponent<PopupPurchase>().Init(null, new EventDelegate(this, "FinishPurchaseGoldEgg"));
		}
	}

	///-------------------------
	///　ゴールドエッグを購入した後
	///-------------------------
	void FinishPurchaseGoldEgg()
	{
		// Redraws because the balance may have changed while the purchase popup was open.
		SetView();
		m_eState = eState.IDLE;
	}

	///-------------------------
	///　ポップアップ閉じる
	///-------------------------
	public override void Close ()
	{
		base.Close ();
		// Set after base.Close so that later button taps do nothing.
		m_eState = eState.CLOSE;
	}

	///-------------------------
	///　ポップアップ閉じる
	///-------------------------
	public override void DestroySelf ()
	{
		base.DestroySelf ();
		// Hides the header regardless of its state before Init.
		HeaderAccessor.headerUIObject.SetActive(false);
	}
}
