/*
 * Result popup shown after a transfer step. The static Type picks its texts and whether its button
 * continues to the MovingNow scene or restarts the app. While the popup is open, a handler that
 * re-registers itself absorbs the back key. mIsCanTap lets the button act only once, and that
 * handler is popped before the popup moves on.
 */
using UnityEngine;

public class PopupMovingCommon : GMonoBehaviour
{
	// 実行後のタイプ
	public enum eType
	{
		ID_ISSUE_COMPLETE,
		MOVING_COMPLETE,
	}

	public static eType Type
	{
		get { return mType; }
		set { mType = value; }
	}
	/// <summary>
	/// Defaults to ID_ISSUE_COMPLETE when no caller sets it; PopupMovingIDInput sets
	/// MOVING_COMPLETE.
	/// </summary>
	private static eType mType = 0;

	private bool mIsCanTap;

	// Use this for initialization
	private void Start()
	{
		string title	= string.Empty;
		string text		= string.Empty;

		switch (mType)
		{
		case eType.ID_ISSUE_COMPLETE:	title = StaticDataLoader.GetSystemTextByKey("popup_moving_id_output_success_title");		text = StaticDataLoader.GetSystemTextByKey("popup_moving_id_output_success_text");		break;
		case eType.MOVING_COMPLETE:		title = StaticDataLoader.GetSystemTextByKey("popup_moving_id_input_success_title");		text = StaticDataLoader.GetSystemTextByKey("popup_moving_id_input_success_text");		break;
		}

		Common.GoSetLabelText(Common.GoFindChild(this.gameObject, "TransformObject/LabelTitle"), title);
		Common.GoSetLabelText(Common.GoFindChild(this.gameObject, "TransformObject/TextBack/Label"), text);

		switch (mType)
		{
		case eType.ID_ISSUE_COMPLETE:	Common.GoSetCallBackButtonOnClickEvent(Common.GoFindChild(this.gameObject, "TransformObject/ButtonRoot/ButtonTakeOver"), this, "OnTapIssue");		break;
		case eType.MOVING_COMPLETE:		Common.GoSetCallBackButtonOnClickEvent(Common.GoFindChild(this.gameObject, "TransformObject/ButtonRoot/ButtonTakeOver"), this, "OnTapMoving");		break;
		}

		mIsCanTap = true;

		BackButtonDispatcher.Add( new BackButtonDispatcher.BackDelegate( onTapNoAction ) );
	}

	/// <summary>
	/// Adding itself again each time it is called keeps a do-nothing handler in place, so pressing
	/// back cannot close this popup.
	/// </summary>
	private void onTapNoAction(){
		BackButtonDispatcher.Add( new BackButtonDispatcher.BackDelegate( onTapNoAction ) );
	}

	private void OnTapIssue()
	{
		if ( !mIsCanTap )
		{
			return;
		}
		mIsCanTap = false;

		BackButtonDispatcher.Pop();

		SceneManager	sceneManager = SceneManager.Search();
		sceneManager.ChangeSceneWithAnimation(SceneManager.SceneName.MovingNow);
	}

	private void OnTapMoving()
	{
		if ( !mIsCanTap )
		{
			return;
		}
		mIsCanTap = false;

		BackButtonDispatcher.Pop();

		// 再起動
		globalObject.AppRestart();
	}
}
