/*
 * Explains what a transfer ID is. Its Next button first runs the most recently registered back
 * handler, which is expected to be this popup's own Close added in Start, and then opens
 * PopupMoving.
 */
using UnityEngine;

public class PopupMovingAnnounce : GMonoBehaviour
{
	// Use this for initialization
	private void Start()
	{
		Common.GoSetLabelText(Common.GoFindChild(this.gameObject, "TransformObject/LabelTitle"), StaticDataLoader.GetSystemTextByKey("popup_moving_whats_this_title"));
		Common.GoSetLabelText(Common.GoFindChild(this.gameObject, "TransformObject/ScrollView/LabelExplain"), StaticDataLoader.GetSystemTextByKey("popup_moving_whats_this_text"));

		Common.GoSetCallBackButtonOnClickEvent(Common.GoFindChild(this.gameObject, "TransformObject/ButtonNext"), this, "OnTapIssue");

		PopupController panel = base.GetComponent<PopupController>();
		if ( panel != null ) {
			BackButtonDispatcher.Add( new BackButtonDispatcher.BackDelegate( panel.Close ) );
		}
	}

	private void OnTapIssue()
	{
		BackButtonDispatcher.PopAndExecute();
		Resources.Load<PopupController>("Panels/PopupMoving").OpenByChildAndGetInstance();
	}
}
