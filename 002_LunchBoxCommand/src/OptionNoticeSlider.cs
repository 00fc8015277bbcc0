/*
 * Turns a slider into an on/off switch for local notifications. Awake sets the slider to 1 or 0
 * from the saved config, and on release it snaps to the nearer end and writes the flag back to the
 * config.
 */
using UnityEngine;

public class OptionNoticeSlider : GMonoBehaviour
{
	private const float MAX = 1.0f;
	private const float MIN = 0.0f;

	private const float DIVISION = 0.5f;

	private UISlider mSlider;
	private UISlider slider {
		get {
			if( mSlider == null ) mSlider = transform.parent.GetComponent<UISlider>();
			return mSlider;
		}
	}

	void OnPress( bool isDown ){
		if (isDown == false) {
			SetNoticeFlag ();
		}
	}

	public void SaveUserData()
	{
		globalObject.cacheSave.ReqSaveLocal();
	}

	void Awake(){
		slider.value = globalObject.cacheSave.GetConfig().mIsLocalNotification ? MAX : MIN;
	}

	private void SetNoticeFlag(){
		float value = MAX;
		// For example, a release at exactly 0.5 snaps to 0 (off), while a release at 0.51 snaps to
		// 1 (on).
		if( slider.value <= DIVISION ){
			value = MIN;
		}

		slider.value = value;

		globalObject.cacheSave.GetConfig().mIsLocalNotification = ( slider.value == MAX ) ? true : false;
	}
	
}
