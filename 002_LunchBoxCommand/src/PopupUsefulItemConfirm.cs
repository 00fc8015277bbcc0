/*
 * Lets the player choose how much of the current cookware's remaining cooking time to cut with
 * gold eggs, then sends the purchase to the server. Init takes the per-egg step from the game's
 * cut-time setting and rounds the remaining time up to whole steps. It also wires repeat-capable
 * up and down buttons and the buy button, and reflectShortening redraws the time and the price on
 * each change. OnTapUse only moves a small state machine, and Run sends the request once; on
 * success it refreshes the finish time and runs the Close entry registered with
 * BackButtonDispatcher. OnDestroy returns the linked DuringCooking to IDLE.
 */
using UnityEngine;
using System;

public class PopupUsefulItemConfirm : PopupController {

	private const int SHORTENING_TIME_IN_ONE_GOLD_EGG = 30;	// 金の卵一つで30分短縮

	// state

	private enum eState
	{
		UNKNOWN = 0,
		IDLE,
		POPUP_CLOSE_WAIT,
		REQ_USE,
		REQ_WAIT,
		EXIT,
	}

	private eState mState = eState.UNKNOWN;
	// 調理中データのポインタ
	private DuringCooking mDuringCooking = null;

	private CookWareKitchenData mActiveCookWare;


	private int mShorteningTimeInOneGoldEgg = 0;	// 卵を何分短縮するか
	private int mShorteningTimeDef = 0;	// 短縮前の時間（この時間を過ぎたら処理必要なし)　UPしない
	private int mShorteningTimeMin = 0;	// 短縮時間
	private int mNeedGoldEgg = 0;	// 短縮に必要な金の卵(つまり支払い金額）

	private GameObject mGoPopupLackGoldEgg = null;

	private uint mWwwGid = 0;

	void reflectShortening(int shortening_time_min)
	{
		// Splits minutes into hour and minute text and drops a zero part: 90 gives "1時間30分" and 60
		// gives "1時間".
		int hour_part = shortening_time_min / 60;
		int min_part = shortening_time_min % 60;
		string hstr = string.Empty;	
		if(hour_part != 0){ hstr = hour_part.ToString() + "時間";}
		string mstr = string.Empty;	
		if(min_part != 0){ mstr = min_part.ToString() + "分";}
		Common.GoSetLabelText(Common.GoFindChild(this.gameObject, "TransformObject/Time/TimeValue"), hstr + mstr);

		// Ceiling division into whole eggs: with 30-minute steps, 90 minutes needs (89 / 30) + 1 =
		// 3 eggs and 60 minutes needs 2.
		mNeedGoldEgg = (shortening_time_min - 1) / mShorteningTimeInOneGoldEgg + 1;
		Common.GoSetLabelText(Common.GoFindChild(this.gameObject, "TransformObject/Pay/Price"), mNeedGoldEgg.ToString());
	}


	// 初期化
	public void Init(DuringCooking during_cooking)
	{
		mDuringCooking = during_cooking;
		mActiveCookWare = GameObject.Find("HomeStateCooking").GetComponent<HomeStateCooking>().currentCookWare;
		mShorteningTimeInOneGoldEgg = GameCtrl.GetData().mCutTimeSec / 60;

		// 必要な金の卵の個数は初期化 調理終了時刻と現在時刻を比較する。
		TimeSpan remainSpan = mActiveCookWare.finishProcessingTime - GameCtrl.GetNowDateTime();
		mShorteningTimeDef = (int)remainSpan.TotalMinutes;
		// 残り時間を卵一つ分の短縮時間の単位に切り上げる
		mShorteningTimeDef = ((mShorteningTimeDef - 1) / mShorteningTimeInOneGoldEgg + 1) * mShorteningTimeInOneGoldEgg;

		mShorteningTimeMin = mShorteningTimeDef;

		reflectShortening(mShorteningTimeMin);

		// リピート登録
		GameObject go_button_up = Common.GoFindChild(this.gameObject, "TransformObject/Time/Buttons/ButtonUp");
		RepeatManager.Entry(go_button_up, onTapUp, 12, 3);
		GameObject go_button_down = Common.GoFindChild(this.gameObject, "TransformObject/Time/Buttons/ButtonDown");
		RepeatManager.Entry(go_button_down, onTapDown, 12, 3);
		Common.GoSetCallBackButtonOnClickEvent(Common.GoFindChild(this.gameObject, "TransformObject/BuyButton"), this, "OnTapUse");

		// バックキー
		BackButtonDispatcher.Add(Close);
		mState = eState.IDLE;

		// すでに作り終わっていた場合はPopを行う
		// タイミングの問題でサーバとの通信で作り終わることがあるため。
		if (GDUtillity.IsFinshCooking (GameCtrl.GetNowDateTime (), mActiveCookWare.finishProcessingTime)) {
			BackButtonDispatcher.PopAndExecute();
		}
	}

	void onTapUp(int counter)
	{
		// The maximum is a whole number of steps and the value starts there, so each step stays
		// aligned and never passes it.
		if (mShorteningTimeMin < mShorteningTimeDef) 
		{
			mShorteningTimeMin += mShorteningTimeInOneGoldEgg;
			reflectShortening(mShorteningTimeMin);
		}
	}
	void onTapDown(int counter)
	{
		// Keeps at least one step selected.
		if (mShorteningTimeMin > mShorteningTimeInOneGoldEgg) 
		{
			mShorteningTimeMin -= mShorteningTimeInOneGoldEgg;
			reflectShortening(mShorteningTimeMin);
		}
	}

	// 調理時間短縮へ
	public void OnTapUse()
	{
		if (mState != eState.IDLE) {
			return;
		}

		// すでに作り終わっていた場合はPopを行う
		// タイミングの問題でサーバとの通信で作り終わることがあるため。
		if (GDUtillity.IsFinshCooking (GameCtrl.GetNowDateTime (), mActiveCookWare.finishProcessingTime)) {
			mState = eState.EXIT;
			BackButtonDispatcher.PopAndExecute();
		} else {
		// 所持金チェック
		if (g2User.GetUserData ().mGoldEgg < mNeedGoldEgg) {
				mGoPopupLackGoldEgg = Resources.Load<PopupController> ("Panels/PopupLackGoldEgg").OpenByChildAndGetInstance ();
				mGoPopupLackGoldEgg.GetComponent<PopupLackGoldEgg> ().Init (mNeedGoldEgg);
				// Run watches this popup and returns to IDLE once it has been destroyed.
				mState = eState.POPUP_CLOSE_WAIT;
			} else {
				mState = eState.REQ_USE;
			}
		}
	}

	protected override void Run()
	{
		base.Run();
		switch (mState) {
		case eState.IDLE:
			break;
		case eState.POPUP_CLOSE_WAIT:	// 金の卵不足ポップアップが閉じるのを待つ
			if (!mGoPopupLackGoldEgg) {
				mGoPopupLackGoldEgg = null;
				mState = eState.IDLE;
			}
			break;
		case eState.REQ_USE:
			// Switching to REQ_WAIT before the request means later frames do nothing until the
			// callback sets a new state.
			mState = eState.REQ_WAIT;
			// リクエスト
			ConnectionPanel.PlayRequest ();
			CookingServer.RequestCookingShortening(mActiveCookWare.cookWareId,mNeedGoldEgg,
				delegate(string res_str) 
				{
					// 終了
					ConnectionPanel.PlayFinish ();
					if (BaseServer.IsSuccess(res_str)) 
					{
						// 成功
						// 終了時間再取得
						int finish_time  = UserCookware.GetUserCookWareDataById(mActiveCookWare.cookWareId).mFinishTime;
						mActiveCookWare.finishProcessingTime = Common.GetDateTime(finish_time);
						BackButtonDispatcher.PopAndExecute();
					}
					else 
					{
						// 失敗
						PopupConnectionError.Open(
							PopupConnectionError.eType.CLOSE,
							res_str, 
							delegate(PopupConnectionError.eResult a, PopupConnectionError b) 
							{
								// Whatever the error dialog returns, the popup becomes usable
								// again without closing.
								mState = eState.IDLE;
							}
						);
					}
				}
			);
			break;
		case eState.REQ_WAIT:
			break;
		default:break;
		}
	}
	void OnDestroy()
	{
		// Whenever this popup goes away, resets the linked DuringCooking to IDLE if a reference is
		// set.
		if (mDuringCooking) {
			mDuringCooking.SetState (DuringCooking.eState.IDLE);
		}
	}
}
