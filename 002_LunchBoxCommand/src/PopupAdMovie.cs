/*
 * Builds the TV ad-movie confirmation popup from the remaining play count in the cache save. With
 * plays left, it shows Yes/No, a TV animation and a count message. With none left, it shows Close,
 * a color bar and the hours until the count refills. The caller's callback gets true from Yes and
 * false from No, Close or the back button. Init registers onClosePopup with BackButtonDispatcher,
 * and Yes pops that entry before closing. mIsCanTap lets only the first tap through.
 */
using UnityEngine;

public class PopupAdMovie : GMonoBehaviour {
	public delegate void OnFinished(bool is_played);

	private OnFinished mOnFinished;
	private bool mIsCanTap;

	public void Init(bool is_continued, OnFinished on_finished = null){
		mOnFinished = on_finished;

		// ローカル変数
		int rest_num = globalObject.cacheSave.PlayTVRestNum;					// 再生回数
		// Last refill time plus the cooldown seconds, which is when TelevisionController refills
		// the count again.
		System.DateTime viewing_time = globalObject.cacheSave.PlayTVViewingTime.AddSeconds(GameCtrl.GetData().mTvCoolTime);	// クーリングタイム経過時間

		// 情報取得
		GameObject parent = this.gameObject;

		// No, Yesのボタンの有効無効
		Common.GoSetActive(Common.GoFindChild(parent, "TransformObject/Buttons/Grid/ButtonYes"), rest_num != 0);
		Common.GoSetActive(Common.GoFindChild(parent, "TransformObject/Buttons/Grid/ButtonNo"), rest_num != 0);

		// Closeの有効無効
		Common.GoSetActive(Common.GoFindChild(parent, "TransformObject/Buttons/Grid/ButtonClose"), rest_num == 0);

		// 表示を整列
		Common.GoGridReset(Common.GoFindChild(parent, "TransformObject/Buttons/Grid"));
		
		// タイトル
		Common.GoSetLabelText(Common.GoFindChild(parent, "TransformObject/LabelTitle"), StaticDataLoader.GetCommonTextByKey("movie_ad_television_title"));

		// コントローラー
		string explain = string.Empty;
		if( rest_num != 0 ){
			// 放送アニメを演出のみする
			GameObject anm_prefab = ABLoader.Load<GameObject>("Common/admovie", "TVAdMovie");
			Common.GoSetParent(anm_prefab, Common.GoFindChild(this.gameObject, "TransformObject/AnimParent"));

			// is_continued chooses the repeat wording over the first-time wording, and a count of
			// exactly 1 chooses the "last" variant of each.
			if( is_continued ){
				// 再生確認（連続）
				if( rest_num == 1 ){
					explain = string.Format(StaticDataLoader.GetCommonTextByKey("movie_ad_television_repeat_last_explain"), rest_num);		// 本日の再生可能回数はN回です
				}
				else{
					explain = string.Format(StaticDataLoader.GetCommonTextByKey("movie_ad_television_repeat_explain"), rest_num);		// 本日の再生可能回数はN回です
				}
			}
			else{
				// 再生確認（初回）
				if( rest_num == 1 ){
					explain = string.Format(StaticDataLoader.GetCommonTextByKey("movie_ad_television_ok_last_explain"), rest_num);		// 本日の再生可能回数はN回です
				}
				else{
					explain = string.Format(StaticDataLoader.GetCommonTextByKey("movie_ad_television_ok_explain"), rest_num);		// 本日の再生可能回数はN回です
				}
			}
		}
		else{
			// カラーバーのみ
			GameObject anm_prefab = ABLoader.Load<GameObject>("Common/admovie", "ColorBar");
			Common.GoSetParent(anm_prefab, Common.GoFindChild(this.gameObject, "TransformObject/AnimParent"));
			// The hours are truncated and then one is added, so a partial hour still counts, e.g.
			// 2.5 h left shows 3 and 0.2 h shows 1.
			explain = string.Format(StaticDataLoader.GetCommonTextByKey("movie_ad_television_none_explain"), (int)(viewing_time - GameCtrl.GetNowDateTime()).TotalHours + 1);		// 本日のN時間以内の放送は終了いたしました。 
		}
		Common.GoSetLabelText(Common.GoFindChild(parent, "TransformObject/TextBack/LabelValue"), explain);

		// YesNoボタン
		Common.GoSetCallBackButtonOnClickEvent(Common.GoFindChild(parent, "TransformObject/Buttons/Grid/ButtonYes"), this, "onTapPlay");
		Common.GoSetCallBackButtonOnClickEvent(Common.GoFindChild(parent, "TransformObject/Buttons/Grid/ButtonNo"), this, "onTapCancel");
		Common.GoSetCallBackButtonOnClickEvent(Common.GoFindChild(parent, "TransformObject/Buttons/Grid/ButtonClose"), this, "onTapCancel");
		// Taps are accepted only from here on, after every button callback is wired.
		mIsCanTap = true;

		// フッタを表示
		HeaderAccessor.footerObject.SetActive(true);
		HeaderAccessor.footerObject_HomeButton.SetActive(false);
		HeaderAccessor.footerObject_ReloadHomeButton.SetActive(false);

		// 戻るボタンでポップアップを閉じるように追加
		BackButtonDispatcher.Add(onClosePopup);
	}

	/// <summary>
	/// Every close path ends here. It leaves BackButtonDispatcher alone, so each caller handles its
	/// own back-button entry.
	/// </summary>
	private void closePopup(){
		// 強制的に縦にする
		Screen.orientation = ScreenOrientation.Portrait;
		Screen.autorotateToPortrait = true;
		Screen.autorotateToLandscapeLeft = false;
		Screen.autorotateToLandscapeRight = false;
		Screen.autorotateToPortraitUpsideDown = false;	// falseにしておくとゲーム起動中の端末の向きが保存されて、アプリ終了時には正しい向きで起動する
		
		// 一応元に戻す
		Screen.orientation = ScreenOrientation.Portrait;	// ScreenOrientation.AutoRotationが使用出来ないようだ・・・
		
		// フッタを非表示
		HeaderAccessor.footerObject.SetActive(false); 
		// ポップアップを閉じる
		PopupController controller = this.GetComponent<PopupController>();
		if (controller) {
			controller.Close();
		}
	}

	private void onClosePopup() {
		if (mOnFinished != null) {
			mOnFinished(false);
		}
		closePopup();
	}
	/// <summary>
	/// The back entry is popped first so that onClosePopup cannot later report false for a play
	/// that was accepted.
	/// </summary>
	private void onTapPlay() {
		if (!mIsCanTap) {
			return;
		}
		mIsCanTap = false;
		BackButtonDispatcher.Pop();
		if (mOnFinished != null) {
			mOnFinished(true);
		}
		closePopup();
	}
	private void onTapCancel() {
		if (!mIsCanTap) {
			return;
		}
		mIsCanTap = false;
		// Pops and runs the top back entry, which is the onClosePopup added in Init while this
		// popup is topmost, so a cancel reports false and closes.
		BackButtonDispatcher.PopAndExecute();
	}
}
