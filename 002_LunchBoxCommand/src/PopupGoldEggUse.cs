/*
 * Shows a confirm-before-spending popup for gold eggs and returns the user's choice to the caller
 * through delegates. Init fills the labels, attaches the supplied animation object, stores the
 * callbacks and the price, and picks which buttons show from the price and the user's balance.
 * Every button handler acts only in IDLE. Yes moves to ON_TAP_YES and calls the yes delegate, and
 * the state stays there until the caller calls SetIdle; buying eggs opens the purchase popup and
 * refreshes the buttons when it closes. Header visibility is saved in Init and restored in
 * OnClose, and the cancel delegate runs only from DestroySelf after an accepted cancel tap.
 */
using UnityEngine;

// ゴールドエッグ使用確認ポップアップ
public class PopupGoldEggUse : PopupController
{
	// 状態
	enum eState
	{
		IDLE,			// 画面表示完了
		ON_TAP_YES,		// ゴールドエッグを使います！を押した
		CLOSE,			// 戻るボタン押した
		OPEN_POPUP_BUY_GOLDEGG,	// ゴールドエッグ購入してねポップアップ表示中 ※Closeと似た状態ですが、IsEnd()が呼ばれないことを保証する状態です。
	}


	// 状態
	private eState m_eState = eState.IDLE;

	// YESだったら呼ぶイベント
	public delegate void OnTapYes();
	private OnTapYes mOnTapYes;

	// NOだったら呼ぶイベント
	public delegate void OnTapClose();
	private OnTapClose mOnTapClose;

	// ゴールドエッグの値段
	private int mGoldEggPrice;

	/// <summary>
	/// Header visibility from before Init forced the header on; OnClose puts it back.
	/// </summary>
	private bool activeHeaderUIObject = false;

	/// <summary>
	/// Set to true only by an accepted cancel tap; DestroySelf reads it to decide whether the
	/// cancel delegate runs.
	/// </summary>
	private bool mSelectNo = false;

	// 初期化
	public void Init(
		int gold_egg_price, // ゴールドエッグの値段
		GameObject objectAnim,
		string title,	// 使用前タイトル
		string text,	// 説明文
		OnTapYes onTapYes,
		OnTapClose onTapClose = null)
	{
		activeHeaderUIObject = HeaderAccessor.headerUIObject.activeSelf;
		HeaderAccessor.headerUIObject.SetActive(true);
		GameObject go = gameObject;

		// タイトル
		Common.GoSetLabelText(Common.GoFindChild(go,"TransformObject/LabelTitle"),title);

		// 説明文
		Common.GoSetLabelText(Common.GoFindChild(go,"TransformObject/ExplainBG/LabelExPlain"),text);

		// 画像
		Common.GoSetParent(objectAnim, Common.GoFindChild(go, "TransformObject/AnimParent"));

		// 初期化完了をキャッチアップできるように、このタイミングでフィールド変数を切り替える
		mSelectNo		= false;
		mOnTapYes		= onTapYes;
		mOnTapClose		= onTapClose;
		mGoldEggPrice	= gold_egg_price;

		// 無料の場合
		if(gold_egg_price == 0)
		{
			Common.GoSetActive(Common.GoFindChild(go, "TransformObject/Price"), false);
			Common.GoSetActive(Common.GoFindChild(go, "TransformObject/Free"), true);
			// A free use always enables execution, whatever the balance.
			RefreshButtons(true);
		}
		else
		{
			// 料金
			Common.GoSetLabelText(Common.GoFindChild(go, "TransformObject/Price/LabelPrice"),mGoldEggPrice.ToString());
			Common.GoSetActive(Common.GoFindChild(go, "TransformObject/Price"), true);
			Common.GoSetActive(Common.GoFindChild(go, "TransformObject/Free"), false);
			// Example: a price of 5 with 3 eggs gives false, so the buy-eggs button and the
			// attention show and execute hides.
			RefreshButtons(g2User.GetUserData().mGoldEgg >= mGoldEggPrice);
		}
	}

	void RefreshButtons(bool can_buy)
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

	// はいをクリックしたとき
	public void OnClickYes()
	{
		// 状態が待機中ではないならなにもしない
		if	(m_eState != eState.IDLE)
		{
			return;
		}

		mSelectNo = false;
		// なぜ呼び出し先の処理を続けるのか
		// 「はいまで処理を進んだけど、ゴールドエッグが足りないのでゴールドエッグ購入画面を開きます」
		// みたいな処理をするケースがあるため。

		// 呼び出し元の関数を呼ぶ
		if	(mOnTapYes != null)
		{
			// The state changes only when a delegate exists, so with no yes delegate the popup
			// stays IDLE and taps keep being accepted.
			m_eState = eState.ON_TAP_YES;
			mOnTapYes();
		}
	}

	// 待機状態に戻す
	public void SetIdle()
	{
		// Lets the owner of the yes delegate reopen the buttons after ON_TAP_YES, for example
		// after it sends the user off to buy eggs.
		m_eState = eState.IDLE;
	}

	// ゴールドエッグを買うをクリックしたとき
	public void OnClickButtonBuyGoldEgg()
	{
		// 状態が待機中ではないならなにもしない
		if	(m_eState != eState.IDLE)
		{
			return;
		}

		m_eState = eState.OPEN_POPUP_BUY_GOLDEGG;

		GameObject resource_object = Resources.Load<PopupController>("Panels/PopupPurchase").OpenByChildAndGetInstance();
		// The purchase popup calls CloseButtonBuyGoldEgg by name when it closes, and that call is
		// what brings the state back from OPEN_POPUP_BUY_GOLDEGG.
		resource_object.GetComponent<PopupPurchase>().Init(null, new EventDelegate(this, "CloseButtonBuyGoldEgg"));
	}

	// ゴールドエッグ購入用の画面が閉じられたとき ※何かが購入されたとは限らない
	void CloseButtonBuyGoldEgg()
	{
		// The balance is rechecked because it may have changed while the purchase popup was open.
		RefreshButtons(g2User.GetUserData().mGoldEgg >= mGoldEggPrice);
		m_eState = eState.IDLE;
	}

	// キャンセルをクリックしたとき
	public void OnClickClose()
	{
		// 状態が待機中ではないならなにもしない
		if	(m_eState != eState.IDLE)
		{
			// A cancel while busy is not carried out; OnClose is registered with the back-button
			// dispatcher so that a later back press can close the popup.
			BackButtonDispatcher.Add(OnClose);
			return;
		}
		mSelectNo = true;
		OnClose();
	}

	public void OnClose()
	{
		HeaderAccessor.headerUIObject.SetActive(activeHeaderUIObject);

		m_eState = eState.CLOSE;

		// 戻るボタンハンドラを削除
		BackButtonDispatcher.Pop();
		BackButtonDispatcher.bTempoTemporarilyEffective = false;

		// ウィンドウを閉じる
		Close();
	}

	public override void DestroySelf ()
	{
		// The cancel delegate runs after the base teardown. It runs only when the popup was closed
		// by an accepted cancel tap, not when OnClose was called directly.
		base.DestroySelf ();
		// キャンセル時のコールバックを呼ぶ
		if(mSelectNo && mOnTapClose != null)
		{
			mOnTapClose();
		}
	}
}
