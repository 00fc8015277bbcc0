/*
 * Asks the user to write a store review. Yes logs the choice, opens the store link taken from
 * system text, closes this popup and shows the thank-you popup; No logs the choice and closes.
 * Start registers Close as the back handler, and both buttons pop it and run it.
 */
using UnityEngine;

public class PopupQuestionReview : PopupController
{
	void Start()
	{
		Common.ComponentFindChild<UILabel>(gameObject, "TransformObject/LabelTitle").text		= StaticDataLoader.GetCommonTextByKey("popup_question_title");
		Common.ComponentFindChild<UILabel>(gameObject, "TransformObject/TextBack/Label").text	= StaticDataLoader.GetCommonTextByKey("popup_question_review_text");

		// Androidの戻るボタンを抑制
		BackButtonDispatcher.Add(Close);
	}

	//
	// "レビューを書く"を押したときのリアクション
	//
	public void OnClickYes()
	{
		//---　TapJoy用イベントログ
		TapJoyHelper.TrackEvent("RequireReview", "2-1_YesWriteReview", string.Empty, string.Empty);
		//---　TapJoy用イベントログ

		Application.OpenURL(StaticDataLoader.GetSystemTextByKey("store_to_au_google_play"));

		//戻るボタンハンドラを削除して閉じる
		BackButtonDispatcher.PopAndExecute();

		GameObject resource_object = Resources.Load<PopupController>("Panels/PopupQuestionThankYou").OpenByChildAndGetInstance();
	}
	//
	// "レビューを書かない"を押したときのリアクション
	//
	public void OnClickNo()
	{
		//---　TapJoy用イベントログ
		TapJoyHelper.TrackEvent("RequireReview", "2-2_NoWriteReview", string.Empty, string.Empty);
		//---　TapJoy用イベントログ

		//戻るボタンハンドラを削除して閉じる
		BackButtonDispatcher.PopAndExecute();
	}
}
