/*
 * First step of a review-request flow. It asks whether the user enjoys the app, logs each choice
 * as a tracking event, and opens the review popup on Yes or the mail-inquiry popup on No. The
 * footer is hidden while it is open, and Close restores the footer's earlier visibility.
 */
using UnityEngine;

public class PopupQuestion : PopupController
{
	/// <summary>
	/// Footer visibility saved in Start and restored by Close.
	/// </summary>
	private bool bFooterButtonActive;

	void Start()
	{
		bFooterButtonActive = HeaderAccessor.footerObject.activeSelf;
		HeaderAccessor.footerObject.SetActive(false);

		Common.ComponentFindChild<UILabel>(gameObject, "TransformObject/LabelTitle").text		= StaticDataLoader.GetCommonTextByKey("popup_question_title");
		Common.ComponentFindChild<UILabel>(gameObject, "TransformObject/TextBack/Label").text	= StaticDataLoader.GetCommonTextByKey("popup_question_text");

		// Androidの戻るボタンを抑制
		BackButtonDispatcher.Add(Close);


		//---　TapJoy用イベントログ
		TapJoyHelper.TrackEvent("RequireReview", "0_Start", string.Empty, string.Empty);
		//---　TapJoy用イベントログ
	}

	//
	// "Yes"を押したときのリアクション
	//
	public void OnClickYes()
	{
		//---　TapJoy用イベントログ
		TapJoyHelper.TrackEvent("RequireReview", "1-1_YesEnjoy", string.Empty, string.Empty);
		//---　TapJoy用イベントログ

		//戻るボタンハンドラを削除して閉じる
		BackButtonDispatcher.PopAndExecute();

		// PopAndExecute removes the Close handler registered in Start and runs it, so the footer
		// is restored before the next popup opens.
		GameObject resource_object = Resources.Load<PopupController>("Panels/PopupQuestionReview").OpenByChildAndGetInstance();
	}
	//
	// "No"を押したときのリアクション
	//
	public void OnClickNo()
	{
		//---　TapJoy用イベントログ
		TapJoyHelper.TrackEvent("RequireReview", "1-2_NoEnjoy", string.Empty, string.Empty);
		//---　TapJoy用イベントログ

		//戻るボタンハンドラを削除して閉じる
		BackButtonDispatcher.PopAndExecute();

		GameObject resource_object = Resources.Load<PopupController>("Panels/PopupQuestionMailer").OpenByChildAndGetInstance();
	}

	//
	// ポップアップを閉じる
	//
	public override void Close()
	{
		HeaderAccessor.footerObject.SetActive(bFooterButtonActive);
		base.Close();
	}
}
