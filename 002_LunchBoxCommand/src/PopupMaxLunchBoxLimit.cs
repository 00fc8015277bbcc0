/*
 * Popup shown when no more lunch-box limit extensions are left. Its title depends on whether it
 * opens as a warning, and it closes through either the button or the back-button stack.
 */
using UnityEngine;

public class PopupMaxLunchBoxLimit : PopupController {

	public void Init(bool isWarningLimit) {
		string title = string.Empty;
		if(isWarningLimit) {
			title = StaticDataLoader.GetCommonTextByKey("lunchbox_limit_error");
		} else {
			title = StaticDataLoader.GetCommonTextByKey("lunchbox_unlock_limit_title");
		}
		
		string message = StaticDataLoader.GetCommonTextByKey("lunchbox_limit_full_open");

		UILabel titleLabel = transform.FindChild("TransformObject/TitleLabel").GetComponent<UILabel>();
		titleLabel.text = title;

		UILabel messageLabel = transform.FindChild("TransformObject/LabelExplain").GetComponent<UILabel>();
		messageLabel.text = message;

		BackButtonDispatcher.Add(OnBackButton, false);
	}

	public void OnCloseButton() {
		// Ignores the button until the popup is idle. This path removes the back-button entry
		// itself, while OnBackButton only closes.
		if(popupState != PopupController.ePopupState.IDLE) {	return;	}
		Close();
		BackButtonDispatcher.Pop();
	}

	public void OnBackButton() {
		Close();
	}
}
