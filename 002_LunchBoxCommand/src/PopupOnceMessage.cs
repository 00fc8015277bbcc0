/*
 * Popup that shows a title and an explanation. The close button and the back button both end in
 * OnBackButton through the back-button stack, and m_isClose makes it close only once.
 */
using UnityEngine;

/// <summary>
/// タイトルと説明文を表示するポップアップ
/// </summary>
public class PopupOnceMessage : PopupController {

	private bool m_isClose = false;

	public void OnButtonClose() {
		if(m_isClose)			{ return; }
		if(Input.GetMouseButton(0))	{ return; }

		BackButtonDispatcher.PopAndExecute();
	}

	public void OnBackButton() {
		if(m_isClose)				{ return; }
		m_isClose = true;

		Close();
	}

	public void Init(string title, string explain) {
		transform.FindChild("TransformObject/LabelName").GetComponent<UILabel>().text = title;
		transform.FindChild("TransformObject/LabelExplain").GetComponent<UILabel>().text = explain;

		BackButtonDispatcher.Add(OnBackButton, false);
	}
}
