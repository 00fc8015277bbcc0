/*
 * Yes/no confirmation popup opened through the static Open, which loads the prefab, adds the
 * component if needed, wires the buttons by method name and stores the optional callbacks.
 * mIsCanTap lets only the first tap through. Yes removes the back-button entry, runs its callback
 * and closes. No goes through the back-button stack to No, which runs its callback and closes.
 */
using UnityEngine;

public class PopupLunchboxSaveLoadCheck : PopupController {
	public delegate void OnTapYes();
	public delegate void OnTapNo();
	OnTapYes mOnTapYes;
	OnTapNo mOnTapNo;

	bool mIsCanTap = false;

	void init(string title, string message, OnTapYes on_tap_yes, OnTapNo on_tap_no) {
		mOnTapYes = on_tap_yes;
		mOnTapNo = on_tap_no;

		GameObject root = gameObject;
		Common.GoSetLabelText(Common.GoFindChild(root,	"TransformObject/LabelTitle"), 		title);
		Common.GoSetLabelText(Common.GoFindChild(root,	"TransformObject/TextBack/Label"),	message);
		// The buttons call onTapYes and onTapNo by name, so renaming either method breaks this
		// wiring.
		Common.GoSetCallBackButtonOnClickEvent(Common.GoFindChild(root, "TransformObject/ButtonRoot/YesNo/ButtonYes"),	this, "onTapYes");
		Common.GoSetCallBackButtonOnClickEvent(Common.GoFindChild(root, "TransformObject/ButtonRoot/YesNo/ButtonNo"),	this, "onTapNo");

		mIsCanTap = true;
		BackButtonDispatcher.Add(No, false);
	}
	void closePopup() {
		Close();
	}

	void onTapYes() {
		if(!mIsCanTap) { return; }
		mIsCanTap = false;

		BackButtonDispatcher.Pop();
		if(mOnTapYes != null) {
			mOnTapYes();
		}
		closePopup();
	}

	void onTapNo() {
		if(!mIsCanTap) { return; }
		mIsCanTap = false;

		BackButtonDispatcher.PopAndExecute();
	}
	public void No() {
		if(mOnTapNo != null) {
			mOnTapNo();
		}
		closePopup();
	}

	/// <summary>
	/// Returns null if the prefab instance cannot be created; both callbacks are optional, and a
	/// null one is skipped.
	/// </summary>
	public static PopupLunchboxSaveLoadCheck Open(string title, string message, OnTapYes on_tap_yes = null, OnTapNo on_tap_no = null) {
		GameObject obj_instance = Resources.Load<PopupLunchboxSaveLoadCheck>("Panels/PopupLunchboxSaveLoadCheck").OpenByChildAndGetInstance();

		if(!obj_instance) { return null; }

		PopupLunchboxSaveLoadCheck inst = obj_instance.GetComponent<PopupLunchboxSaveLoadCheck>();
		if(inst == null) {
			inst = obj_instance.AddComponent<PopupLunchboxSaveLoadCheck>();
		}

		if(inst == null) {
			//ここに入ったら異常
			Common.GoKill(obj_instance);
			return null;
		}

		inst.init(title, message, on_tap_yes, on_tap_no);
		return inst;
	}
}
