/*
 * First popup of the transfer-ID flow. It sets its title and text, moves its panel two depth
 * levels lower and registers Close with the back-button dispatcher. Its issue button opens
 * PopupMovingCheck in issue-confirm mode.
 */
using UnityEngine;

public class PopupMoving : GMonoBehaviour
{
	// Use this for initialization
	private void Start()
	{
		Common.GoSetLabelText(Common.GoFindChild(this.gameObject, "TransformObject/LabelTitle"), StaticDataLoader.GetSystemTextByKey("popup_moving_title"));
		Common.GoSetLabelText(Common.GoFindChild(this.gameObject, "TransformObject/TextBack/Label"), StaticDataLoader.GetSystemTextByKey("popup_moving_text"));

		Common.GoSetCallBackButtonOnClickEvent(Common.GoFindChild(this.gameObject, "TransformObject/ButtonRoot/ButtonIDOutput"), this, "OnTapIssue");

		var panel = this.gameObject.GetComponent<UIPanel>();
		if ( panel != null ) {
			panel.depth -= 2;
		}


		PopupController pPanel = base.GetComponent<PopupController>();
		if ( pPanel != null ) {
			BackButtonDispatcher.Add( new BackButtonDispatcher.BackDelegate( pPanel.Close ) );
		}
	}

	private void OnTapIssue()
	{
		// Set before opening, because PopupMovingCheck chooses its texts and its button handler in
		// Start.
		PopupMovingCheck.Type = PopupMovingCheck.eType.ID_ISSUE_CONFIRM;
		Resources.Load<PopupController>("Panels/PopupMovingCheck").OpenByChildAndGetInstance();
	}
}
