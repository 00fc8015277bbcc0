/*
 * Last step of the review-request flow. It sets its title and message and registers Close as the
 * back handler, which the close button pops and runs.
 */
using UnityEngine;

public class PopupQuestionThankYou : PopupController
{
	void Start()
	{
		Common.ComponentFindChild<UILabel>(gameObject, "TransformObject/LabelTitle").text		= StaticDataLoader.GetCommonTextByKey("popup_question_title");
		Common.ComponentFindChild<UILabel>(gameObject, "TransformObject/TextBack/Label").text	= StaticDataLoader.GetCommonTextByKey("popup_question_thank_you_text");

		// Androidの戻るボタンを抑制
		BackButtonDispatcher.Add(Close);
	}

	//
	// "なるほど"を押したときのリアクション
	//
	public void OnClickClose()
	{
		//戻るボタンハンドラを削除して閉じる
		BackButtonDispatcher.PopAndExecute();
	}
}
