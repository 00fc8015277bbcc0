/*
 * Offers to open a mail app for an inquiry. Yes builds a mailto link, opens it, closes this popup
 * and shows the thank-you popup, while No only closes it. Start registers Close as the back-button
 * handler, and both buttons pop that handler and run it.
 */
using UnityEngine;

public class PopupQuestionMailer : PopupController
{
	void Start()
	{
		Common.ComponentFindChild<UILabel>(gameObject, "TransformObject/LabelTitle").text		= StaticDataLoader.GetCommonTextByKey("popup_question_title");
		Common.ComponentFindChild<UILabel>(gameObject, "TransformObject/TextBack/Label").text	= StaticDataLoader.GetCommonTextByKey("popup_question_mailer_text");

		// Androidの戻るボタンを抑制
		BackButtonDispatcher.Add(Close);
	}

	//
	// "お問い合わせする"を押したときのリアクション
	//
	public void OnClickYes()
	{
		//---　TapJoy用イベントログ
		TapJoyHelper.TrackEvent("RequireReview", "3-1_YesSendMail", string.Empty, string.Empty);
		//---　TapJoy用イベントログ

		openMailer();

		//戻るボタンハンドラを削除して閉じる
		BackButtonDispatcher.PopAndExecute();

		// openMailer has already handed the link to the OS before this popup closes and the
		// thank-you popup opens.
		GameObject resource_object = Resources.Load<PopupController>("Panels/PopupQuestionThankYou").OpenByChildAndGetInstance();
	}
	//
	// "お問い合わせしない"を押したときのリアクション
	//
	public void OnClickNo()
	{
		//---　TapJoy用イベントログ
		TapJoyHelper.TrackEvent("RequireReview", "3-2_NoSendMail", string.Empty, string.Empty);
		//---　TapJoy用イベントログ

		//戻るボタンハンドラを削除して閉じる
		BackButtonDispatcher.PopAndExecute();
	}

	//
	// メールアプリを起動する
	//
	public void openMailer()
	{
		// The system text template is filled in argument order: {0} device model, {1} OS, {2} app
		// version, {3} user code and {4} the literal platform string.
		string body =string.Format(StaticDataLoader.GetSystemTextByKey("require_text2"),UnityEngine.SystemInfo.deviceModel,UnityEngine.SystemInfo.operatingSystem,Constants.APP_VERSION,g2User.GetUserData().mUserCode,"Android");

		// Subject and body are URL-escaped so that spaces and line breaks survive in the mailto
		// query; the address is inserted as is.
		string url = string.Format("mailto:{0}?subject={1}&body={2}",
			StaticDataLoader.GetSystemTextByKey("require_mail_adress"),
			WWW.EscapeURL(StaticDataLoader.GetSystemTextByKey("require_title")),
			WWW.EscapeURL(body)
			);
		
		Application.OpenURL(url);
	}
}
