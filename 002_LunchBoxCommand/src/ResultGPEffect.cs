/*
 * Counts a gained GP value up on screen with digit sprites and offers a GP double-up. Init finds
 * the numbered digit and comma children, shows 0, and decides which buttons appear from the
 * tutorial state and the cooking result; Update then animates the value over TargetTime seconds.
 * If the cookware status is the free double-up one, a coroutine starts the OK flow half a second
 * after the count ends, unless a popup is already up. The paid double-up, the OK button and the
 * coroutine all pass through the m_eState guard, and Close destroys the object once.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 調理が失敗した時に出す、GP獲得アニメーション
/// </summary>
public class ResultGPEffect : MonoBehaviour {

	//! 時間
	const float TargetTime = 1f;

	//! ステート
	private enum eState
	{
		INIT,
		IDLE,
		POPUP,
		SERVER_WAIT,
		CLOSE,
	}
	private eState m_eState = eState.INIT;

	//! カウントしていく時間
	private float		CurrentTime;
	int                 mGetGPValue;

	// デジットを表示するスプライトのリスト
	private List<UISprite> mSpriteDigits;
	// 3桁毎のコンマのスプライトのリスト
	private List<UISprite> mSpriteComma;

	private HomeStateCooking mHomeStateCooking;

	private UserCookware.Data	mUserCookware;

	private UITable mUITable;

	// 初期化関数
	public void Init(DataRecipe.Data dataRecipe, int getGPValue, HomeStateCooking homeStateCooking, bool enable_doubleup_button)
	{
		// footer消す
		HeaderAccessor.footerObject.SetActive(false);

		mHomeStateCooking = homeStateCooking;

		mGetGPValue = getGPValue;
		mUITable = Common.ComponentFindChild<UITable>(this.gameObject, "TransformObject/Anim/LabelGP/Digit/Grid");

		// デジット表示するGPの表示用のスプライトをインスタンス生成して子にしていく
		mSpriteDigits = new List<UISprite>();
		int i = 0;
		while(true)
		{
			// Collects "0_digit", "1_digit" and so on until the first missing index; index 0
			// becomes the ones digit in UpdateDigitSprite.
			UISprite spriteDigit = Common.ComponentFindChild<UISprite>(this.gameObject, "TransformObject/Anim/LabelGP/Digit/Grid/" + i + "_digit");
			if(spriteDigit == null)
			{
				break;
			}
			else
			{
				mSpriteDigits.Add(spriteDigit);
			}
			i++;
		}

		mSpriteComma = new List<UISprite>();
		int j = 0;
		while (true)
		{
			// Comma children are gathered the same way from "0_camma" onward, and
			// UpdateDigitSprite enables them from index 0 up.
			UISprite spriteComma = Common.ComponentFindChild<UISprite>(this.gameObject, "TransformObject/Anim/LabelGP/Digit/Grid/" + j + "_camma");
			if (spriteComma == null)
			{
				break;
			}
			else
			{
				mSpriteComma.Add(spriteComma);
			}
			j++;
		}

		// 0で表示を初期化
		UpdateDigitSprite(0, mSpriteDigits, mSpriteComma);

		// 調理モデルを取得
		mUserCookware = UserCookware.GetUserCookWareDataById(homeStateCooking.CurrentCookWareId);

		// チュートリアル中、または調理結果が1以外の時はダブルアップ不可
		if(SceneManager.Search().IsTutorialMode() || mUserCookware.mCookData.mResult != 1)
		{
			enable_doubleup_button = false;
		}
		// チュートリアルが終わったかどうかでポップアップの表示を変更する
		if( g2User.GetUserData().mIsTutorialFinish )
		{
			Common.GoSetActive(Common.GoFindChild(this.gameObject, "TransformObject/Anim/Buttons/ButtonDoubleup"),enable_doubleup_button);
			Common.GoSetActive(Common.GoFindChild(this.gameObject, "TransformObject/Anim/Buttons/Grid/ButtonNo"),enable_doubleup_button);
			Common.GoSetActive(Common.GoFindChild(this.gameObject, "TransformObject/Anim/Buttons/Grid/ButtonYes"),enable_doubleup_button);
			Common.GoSetActive(Common.GoFindChild(this.gameObject, "TransformObject/Anim/Buttons/ButtonClose"),mUserCookware.mCookData.mResult != 1);
		}
		else 
		{
			// tutorialではすべて非アクティブ→ダブルアップでフリーでもらえるパターンに遷移してほしくないため
			Common.GoSetActive(Common.GoFindChild(this.gameObject, "TransformObject/Anim/Buttons/ButtonDoubleup"),false);
			Common.GoSetActive(Common.GoFindChild(this.gameObject, "TransformObject/Anim/Buttons/Grid/ButtonNo"),false);
			Common.GoSetActive(Common.GoFindChild(this.gameObject, "TransformObject/Anim/Buttons/Grid/ButtonYes"),false);
			Common.GoSetActive(Common.GoFindChild(this.gameObject, "TransformObject/Anim/Buttons/ButtonClose"),true);
		}

		CurrentTime = 0f;
		m_eState = eState.IDLE;
	}

	// 初期化
	void Start () {
	}

	//! 更新
	void Update()
	{
		switch(m_eState)
		{
		case eState.INIT:
		default:
			break;

		case eState.IDLE:
		case eState.POPUP:
		case eState.SERVER_WAIT:
		case eState.CLOSE:
			// 値の回転状態でない時は何もしない
			if(CurrentTime >= TargetTime)
			{
				break;
			}
			else
			{
				// GPのアニメーション
				int currentGPValue = 0;
				CurrentTime += Time.deltaTime;
				if(CurrentTime > TargetTime)
				{
					// Only the frame that crosses TargetTime lands here, because the next frame
					// takes the branch above, so the free-popup coroutine starts once.
					currentGPValue = mGetGPValue;

					if(mUserCookware.mStatus == (int)UserCookware.eCOOKWARE_STATE.ROULETTE_DOUBLE_UP_FREE)
					{	//サーバから決められてきたフリーの場合は
						StartCoroutine(OpenFreePopup());
					}
				}
				else
				{
					// Linear count-up: for example, 1000 GP at 0.25 s of 1 s shows 250.
					currentGPValue = (int)(mGetGPValue * (CurrentTime / TargetTime));
				}
				UpdateDigitSprite(currentGPValue, mSpriteDigits, mSpriteComma);
			}
			break;
		}
	}

	public System.Collections.IEnumerator OpenFreePopup()
	{
		yield return new WaitForSeconds(0.5f);
	
		//タップしなかったばあいはOKボタン押下処理が呼ばれるようにして、ポップアップをオープンさせる
		if(m_eState != eState.POPUP){	OnClickButtonOk();	}
	}

	//! ダブルアップボタン押下
	public void OnClickButtonDoubleup()
	{
		if(m_eState != eState.IDLE)
		{
			return;
		}
		// Setting POPUP blocks repeat taps, the OK button and the free-popup coroutine until the
		// cancel callback returns the state to IDLE.
		m_eState = eState.POPUP;

		//ダブルアップ確認ポップアップ
		int goldEggCnt = DataRecipe.GetRecipeDataById(mUserCookware.mRecipeId).mDoubleupPrice;
		var popupObj = Resources.Load<PopupGoldEggUse>("Panels/PopupGoldEggUse").OpenByChildAndGetInstance();

		if (popupObj != null)
		{
			var prefab = ABLoader.Load<GameObject>("Common/admovie","GPDoubleupAnim") as GameObject;

			string title = StaticDataLoader.GetCommonTextByKey("gp_bonus_chance_title");
			string text = StaticDataLoader.GetCommonTextByKey("gp_bonus_chance_text");

			var lotterywindow = popupObj.GetComponent<PopupGoldEggUse>();
			// Confirming sends the lottery request, which closes the gold-egg popup on success or
			// calls SetIdle on failure; cancelling returns this effect to IDLE.
			lotterywindow.Init(goldEggCnt, prefab, title, string.Format(text, goldEggCnt.ToString ()), () =>
				{
					RequestLotterDoubleUp(() =>
						{
							lotterywindow.SetIdle();
							lotterywindow.OnClose();
						}, lotterywindow.SetIdle);
				}, () =>
				{
					m_eState = eState.IDLE;
				}
			);
		}
	}

	//! ガチャダブルアップリクエスト
	private void RequestLotterDoubleUp(OnConnectionSuccess onConnectionSuccess, OnConnectionError onConnectionError)
	{
		ConnectionPanel.PlayRequest();
		CookingServer.RequestLotterDoubleUp(
			mHomeStateCooking.CurrentCookWareId,
			delegate(string res_str)
			{
				if(ConnectionPanel.IsAnimPlaying()){
					ConnectionPanel.PlayFinish();
				}
				if (BaseServer.IsSuccess(res_str))
				{
					// 金の卵更新
					HeaderAccessor.header.ReflectGoldEgg();
					// GOLDを引いて消す等を行う
					mHomeStateCooking.InitDoubleup();

					// The success callback runs after InitDoubleup and before this effect destroys
					// itself.
					if (onConnectionSuccess != null) {
						onConnectionSuccess();
					}

					Close();
				}
				else
				{
					if (onConnectionError != null) {
						onConnectionError();
					}
					
					// Every result from the error dialog resends the request with the same
					// callbacks.
					PopupConnectionError.Open(
						PopupConnectionError.eType.RETRY_CLOSE, // 本処理では背景ボタン押下でも閉じない
						res_str,
						(a, b) =>
						{
							RequestLotterDoubleUp(onConnectionSuccess, onConnectionError);
						}
					);
				}
			}
		);
	}

	public delegate void OnConnectionError();
	public delegate void OnConnectionSuccess();

	//! 閉じる
	private void Close()
	{
		// The CLOSE guard makes repeated calls destroy the object only once.
		if(m_eState == eState.CLOSE){
			return;
		}
		m_eState = eState.CLOSE;

		Destroy(gameObject);
	}

	//! カラーボタンOKボタン押下
	public void OnClickButtonOk()
	{
		if(m_eState == eState.CLOSE)
		{
			return;
		}
		// Ignored while a popup is open or after closing, which also keeps the free-popup
		// coroutine from opening it again.
		if( m_eState == eState.POPUP )
		{
			return;
		}
		m_eState = eState.POPUP;

		// フリーの場合はポップを出す
		if(mUserCookware.mStatus == (int)UserCookware.eCOOKWARE_STATE.ROULETTE_DOUBLE_UP_FREE)
		{
			// 一回だけ無料
			var popupObj = Resources.Load<PopupGoldEggUse>("Panels/PopupGoldEggUse").OpenByChildAndGetInstance();

			if (popupObj != null)
			{
				var prefab = ABLoader.Load<GameObject>("Common/admovie","GPDoubleupFreeAnim") as GameObject;

				string title = StaticDataLoader.GetCommonTextByKey("gp_bonus_chance_free_title");
				string text = StaticDataLoader.GetCommonTextByKey("gp_bonus_chance_free_text");

				var lotterywindow = popupObj.GetComponent<PopupGoldEggUse>();
				// The free chance has a price of 0; accepting hands off to the double-up flow
				// through InitDoubleup, while declining reflects GP, closes and shows the
				// discovered items.
				lotterywindow.Init(0, prefab, title, text, () =>
					{	//チャンスゲット
						lotterywindow.SetIdle();
						lotterywindow.OnClose();
						HeaderAccessor.header.ReflectGoldEgg();
						mHomeStateCooking.InitDoubleup();
						Close();
					}, () =>
					{	//チャンスゲットしない
						HeaderAccessor.header.ReflectGP(0, 0.5f, false);
						// Close checks only for CLOSE, so resetting to IDLE first does not stop
						// the destroy.
						m_eState = eState.IDLE;
						Close();
						mHomeStateCooking.InitPopupDiscover();
					}
				);
			}
		}
		else 
		{
			// The non-free path ends at once: it reflects GP in the header, destroys this effect
			// and lets HomeStateCooking show the other gained items.
			HeaderAccessor.header.ReflectGP(0, 0.5f, false);
		Close ();
		// GP以外に獲得しているアイテムをすべて表示する。
		mHomeStateCooking.InitPopupDiscover();
	}
	}

	//! デジット表示用のスプライトの切り替え
	private void UpdateDigitSprite(int value, List<UISprite> spriteDigits, List<UISprite> spriteComma)
	{
		if(spriteDigits == null)
		{
			return;
		}
		if(spriteComma == null)
		{
			return;
		}

		// すべてアクティブ無効	
		foreach(UISprite result in spriteDigits)
		{
			result.gameObject.SetActive(false);
		}	
		foreach(UISprite result in spriteComma)
		{
			result.gameObject.SetActive(false);
		}

		// もし0以下なら0を表示
		if(value <= 0)
		{
			spriteDigits[0].spriteName = "digit_0";
			spriteDigits[0].gameObject.SetActive(true);
		}

		// The digit count comes from log10, so 4321 gives 4. Commas are one per full three digits,
		// minus one when the count is a multiple of three, so 7 digits get 2 and 6 digits get 1.
		int digitNum = (int)Mathf.Log10(value) + 1;
		int commaNum = digitNum / 3;
		if(digitNum % 3 == 0)
		{
			commaNum --;
		}	
		
		for(int i = 1; i <= digitNum; ++i)
		{
			// 一つずつ取り出してセット
			UISprite targetSprite = spriteDigits[i - 1];
			
			// Takes the i-th digit from the right: for 4321 and i = 3, 4321 % 1000 = 321, then 321
			// / 100 = 3.
			int num = value % (int)Mathf.Pow( 10, i );
			if( i > 1 )
			{
				num /= (int)Mathf.Pow( 10, ( i - 1 ) );
			}
			targetSprite.spriteName = "digit_" + num;
			targetSprite.gameObject.SetActive(true);
		}	
		if(commaNum >= 1)
		{
			for(int i = 0; i < commaNum; i++)
			{
				spriteComma[i].gameObject.SetActive(true);
			}
		}
		// Repositions the grid, since sprites were switched on and off above.
		if (mUITable != null) {
			mUITable.Reposition ();
		}
	}
}
