/*
 * Opens the configured URL on click, optionally after a yes/no confirmation popup, and does
 * nothing when the URL is empty.
 */
using UnityEngine;

public class EventComponentOpenURL : MonoBehaviour {

	[SerializeField] private bool	IsOpenConfirmPopup	= true;
	[SerializeField] private string	ConfirmTitle		= "確認";
	[SerializeField] private string	ConfirmText			= "外部サイトへ接続しますか？";
	[SerializeField] private string	URL					= string.Empty;

	private void OnClick()
	{
		if (string.IsNullOrEmpty(URL))
		{
			return;
		}
		if (IsOpenConfirmPopup)
		{
			// The URL opens only from the yes tap, and no handler is passed for the no tap.
			PopupCommon.Open(PopupCommon.eType.YES_NO, ConfirmTitle, ConfirmText, new PopupCommon.OnTapYes(onTapOk), null);
		}
		else
		{
			onTapOk();
		}
	}

	private void onTapOk()
	{
		Application.OpenURL(URL);
	}

}
