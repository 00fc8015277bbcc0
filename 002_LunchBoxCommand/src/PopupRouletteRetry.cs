/*
 * Offers to retry a failed roulette by paying gold eggs; the price is the current recipe's failure
 * retry price. Init forces the header visible, shows the price and the explanation, replaces the
 * animation under AnimParent, picks the buttons from the balance and registers OnClose for the
 * back button. Paying sends a server request. On success the header balance is redrawn and the
 * cooking flow is reset; on failure an error popup offers a retry that calls OnClickYes again.
 * Buying eggs opens the purchase popup and rechecks the balance when it closes, and cancelling
 * hides the header and notifies the roulette.
 */
using UnityEngine;

// 再挑戦確認ポップアップ
public class PopupRouletteRetry : PopupController
{
	// 状態
	enum eState
	{
		IDLE,			// 画面表示完了
		REQ,			// リクエスト中
		CLOSE,			// キャンセルをクリックしたとき
		OPEN_POPUP_BUY_GOLDEGG,	// ゴールドエッグ購入してねポップアップ表示中 ※Closeと似た状態ですが、IsEnd()が呼ばれないことを保証する状態です。
	}


	// 状態
	private eState m_eState = eState.IDLE;
	HomeStateCooking mHomeStateCooking;		// ルーレット実行オブジェクト
	int mCookwareId;						// リトライする調理器具のＩＤ

	///-------------------------
	///　初期化
	///-------------------------
	public void Init(HomeStateCooking _homeStateCooking)
	{
		HeaderAccessor.headerUIObject.SetActive(true);

		mHomeStateCooking = _homeStateCooking;

		// レシピデータから再挑戦料金を取得
		DataRecipe.Data recipe_data = DataRecipe.GetRecipeDataById(mHomeStateCooking.currentCookWare.cookingRecipeId);
		// The price is read here and read again in CloseButtonBuyGoldEgg rather than kept in a
		// field.
		int retry_price = recipe_data.mFailureRetryPrice;

		// 再調理料金表示
		Common.GoSetLabelText(Common.GoFindChild(gameObject,"TransformObject/Price/LabelPrice"),GDUtillity.IntToCommaString(retry_price));

		// 固定文言セット
		Common.GoSetLabelText(Common.GoFindChild(gameObject,"TransformObject/LabelTitle"),StaticDataLoader.GetCommonTextByKey("popup_roulette_retry_title"));
		string explain = StaticDataLoader.GetCommonTextByKey("popup_roulette_retry_text");
		// The text is formatted only when it exists. {0} receives the plain price, such as 1500,
		// while the price label uses GDUtillity.IntToCommaString.
		if(!string.IsNullOrEmpty(explain))
		{
			explain = string.Format(explain,retry_price.ToString());
		}
		Common.GoSetLabelText(Common.GoFindChild(gameObject,"TransformObject/ExplainBG/LabelExPlain"), explain);

		g2User.Data user_data = g2User.GetUserData();
		// アニメ画像を親に付ける
		GameObject parent_node = Common.GoFindChild(gameObject, "TransformObject/AnimParent");
		Common.GoKillChild(parent_node);
		GameObject admovie_prefab = ABLoader.Load<GameObject>("Common/admovie", "RouletteRetryAnim");
		Common.GoSetParent(admovie_prefab, parent_node);

		// Example: a price of 100 with 80 eggs hides execute and shows the buy-eggs button and the
		// attention.
		Refresh(user_data.mGoldEgg >= retry_price);

		// Androidの戻るボタンを抑制
		BackButtonDispatcher.Add(OnClose);
	}

	void Refresh(bool can_buy)
	{
		if(can_buy)
		{
			Common.GoSetActive(Common.GoFindChild(gameObject, "TransformObject/AnimParent"),		true);
			Common.GoSetActive(Common.GoFindChild(gameObject, "TransformObject/ButtonBuyGoldEgg"),	false);
			Common.GoSetActive(Common.GoFindChild(gameObject, "TransformObject/Attention"),			false);
			Common.GoSetActive(Common.GoFindChild(gameObject, "TransformObject/BtnExecute"),		true);
		}
		else
		{
			Common.GoSetActive(Common.GoFindChild(gameObject, "TransformObject/AnimParent"),		false);
			Common.GoSetActive(Common.GoFindChild(gameObject, "TransformObject/ButtonBuyGoldEgg"),	true);
			Common.GoSetActive(Common.GoFindChild(gameObject, "TransformObject/Attention"),			true);
			Common.GoSetActive(Common.GoFindChild(gameObject, "TransformObject/BtnExecute"),		false);
		}
	}

	///-------------------------
	///　再挑戦チェックをクリックしたとき
	///-------------------------
	public void OnClickYes()
	{
		// 状態が待機中ではないならなにもしない
		if	(m_eState != eState.IDLE)
		{
			return;
		}

		// 再挑戦用のリクエストを送る
		ConnectionPanel.PlayRequest();
		CookingServer.RequestPayRouletteRetry(
			mHomeStateCooking.currentCookWare.cookWareId,
			delegate(string res_str)
			{
				// サーバー内で通信失敗して、BaseServer.OnFinishedを通った瞬間に終了するかも知れない。
				if(ConnectionPanel.IsAnimPlaying())
				{
					ConnectionPanel.PlayFinish();
				}

				// リクエストが成功した
				if	(BaseServer.IsSuccess(res_str))
				{
					// The header's gold egg display is refreshed after the paid request succeeds,
					// and then the cooking flow is reset.
					HeaderAccessor.header.ReflectGoldEgg();
					RouletteInit();
				}
				// リクエストが失敗した
				else
				{
					PopupConnectionError.Open(PopupConnectionError.eType.RETRY, res_str, delegate(PopupConnectionError.eResult eResult, PopupConnectionError popup)
					{
						// Choosing retry in the error popup resends the same request through
						// OnClickYes, which applies its IDLE check again.
						OnClickYes();
					});
				}
			});
	}

	///-------------------------
	///　ゴールドエッグ購入を押したとき
	///-------------------------
	public void OnClickButtonBuyGoldEgg()
	{
		// 状態が待機中ではないならなにもしない
		if	(m_eState != eState.IDLE)
		{
			return;
		}

		m_eState = eState.OPEN_POPUP_BUY_GOLDEGG;

		GameObject resource_object = Resources.Load<PopupController>("Panels/PopupPurchase").OpenByChildAndGetInstance();

		// The purchase popup calls CloseButtonBuyGoldEgg by name when it closes, which returns the
		// state to IDLE.
		resource_object.GetComponent<PopupPurchase>().Init(null, new EventDelegate(this, "CloseButtonBuyGoldEgg"));
	}

	///-------------------------
	///　ゴールドエッグ購入を押した後
	///-------------------------
	void CloseButtonBuyGoldEgg()
	{
		DataRecipe.Data recipe_data = DataRecipe.GetRecipeDataById(mHomeStateCooking.currentCookWare.cookingRecipeId);
		int retry_price = recipe_data.mFailureRetryPrice;
		g2User.Data user_data = g2User.GetUserData();
		// The balance is reread because it may have changed while the purchase popup was open.
		Refresh(user_data.mGoldEgg >= retry_price);
		m_eState = eState.IDLE;
	}


	///-------------------------
	///　閉じるボタンを押したとき。
	///-------------------------
	public void OnClickClose()
	{
		// 戻るボタンと同時に押されて破綻するのを防ぐ。
		BackButtonDispatcher.Pop();

		OnClose();
	}

	///-------------------------
	///　Androidの戻るボタン押したとき
	///-------------------------
	void OnClose()
	{
		// 状態が待機中ではないなら戻るボタンハンドラを登録し直して何もしない
		if	(m_eState != eState.IDLE)
		{
			// The handler registers itself again so that a back press while busy is deferred, not
			// lost; OnClickClose relies on this after its own Pop.
			BackButtonDispatcher.Add(OnClose);
			return;
		}
		// Forced off here, matching Init forcing it on.
		HeaderAccessor.headerUIObject.SetActive(false);

		m_eState = eState.CLOSE;

		// Passes false, as the ad popup does when its video was not finished.
		mHomeStateCooking.roulette.CloseRetryPopup(false);
		BackButtonDispatcher.bTempoTemporarilyEffective = false;

		// ウィンドウを閉じる
		Close();
	}

	///-------------------------
	///　ルーレットの初期化
	///-------------------------
	void RouletteInit()
	{
		// CLOSE is set first so that the button handlers and OnClose ignore input during the
		// reset.
		m_eState = eState.CLOSE;

		// 調理器具を更新
		globalObject.cacheSave.SetCookingRetryCount(mHomeStateCooking.currentCookWare.cookWareId, 1);
		// 即保存
		globalObject.cacheSave.ReqSaveLocal();

		// The ad-movie time is recorded here too, and the reset below matches the ad popup's
		// except that is_ad_retry_flag is left untouched.
		globalObject.cacheSave.SetRouletteAdMovieTime(GameCtrl.GetNowDateTime());

		mHomeStateCooking.SetCurrentState(HomeStateCooking.eCOOKING_STATE.COOKED_CHECK_EFFECT);
		mHomeStateCooking.roulette.SetState( Roulette.eState.INIT );
		mHomeStateCooking.currentCookWare.cooking_state = HomeStateCooking.eCOOKING_STATE.CURTAIN_IN;
		mHomeStateCooking.currentCookWare.completeEggId = -1;
		mHomeStateCooking.SetCurrentState(HomeStateCooking.eCOOKING_STATE.CURTAIN_IN);
		mHomeStateCooking.PushEventBackButton();

		//戻るボタンハンドラを削除して閉じる
		BackButtonDispatcher.bTempoTemporarilyEffective = false;
		// Replaces the OnClose handler from Init with the cooking screen's back handler.
		BackButtonDispatcher.Pop();
		BackButtonDispatcher.Add(mHomeStateCooking.PushEventBackButton);

		// ウィンドウを閉じる
		Close();
	}
}
