/*
 * Popup that asks the player to confirm deleting all food. Init sets the texts and stores the yes
 * and no callbacks. Each of the three exits runs one callback and closes, and isDecide makes sure
 * only the first of them acts.
 */
using UnityEngine;

/// <summary>
/// 食材全削除確認ポップアップ
/// </summary>
public class PopupConfirmAllDeleteFood : PopupController {
	private bool isDecide = false;

	private EventDelegate yes;
	private EventDelegate no;

	public void Init(EventDelegate _yes, EventDelegate _no) {

		Transform con = transform;


		//タイトル
		(con.FindChild("TransformObject/LabelTitle").gameObject.GetComponent<UILabel>()).text
				= StaticDataLoader.GetCommonTextByKey("all_delete_title");

		//説明文
		(con.FindChild("TransformObject/TextBack/Label").gameObject.GetComponent<UILabel>()).text
				= StaticDataLoader.GetCommonTextByKey("all_delete_explain");

		yes = _yes;
		no = _no;

		BackButtonDispatcher.Add(this.BackButton, false);
	}

	private void Start () {

	}

	public void ButtonYes() {
		if(isDecide) {
			return;
		}
		isDecide = true;

		yes.Execute();

		Close();
		// Both button paths remove the back-button entry that Init added; BackButton, which that
		// entry calls, only runs the callback and closes.
		BackButtonDispatcher.Pop();
	}

	public void ButtonNo() {
		if(isDecide) {
			return;
		}
		isDecide = true;

		no.Execute();
		Close();
		BackButtonDispatcher.Pop();
	}

	public void BackButton() {
		if(isDecide) {
			return;
		}
		isDecide = true;

		no.Execute();
		Close();
	}
}
