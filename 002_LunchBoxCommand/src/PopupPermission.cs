/*
 * Popup with a "to settings" button and a "quit" button, created through the static Open. Open
 * loads the prefab, makes sure it has a PopupPermission component and binds both callbacks. A
 * settings tap runs its callback and leaves the popup open, blocking taps for one second while
 * Update counts down. A quit tap runs its callback and closes the popup. Taps before init are
 * ignored.
 */
using UnityEngine;

public class PopupPermission : GMonoBehaviour
{
	public delegate void OnTapSetting(
		PopupPermission popup_permission
		);

	public delegate void OnTapQuit();

	private bool mIsInitialized = false;
	private bool mIsCanTap = false;
	private float mCanTapChangeSec = 0;

	private OnTapSetting	mOnTapSetting = null;
	private OnTapQuit		mOnTapQuit = null;

	public void ClosePopup()
	{
		PopupController popupPanel = gameObject.GetComponent<PopupController>();
		
		if( popupPanel != null ){
			popupPanel.Close();
		}
	}

	private void init(
		OnTapSetting	on_tap_setting
		,OnTapQuit		on_tap_quit
		)
	{
		mOnTapSetting	= on_tap_setting;
		mOnTapQuit		= on_tap_quit;
		
		// ボタンイベント登録
		{
			GameObject self = this.gameObject;

			GameObject buttonSetting = Common.GoFindChild( self, "TransformObject/ButtonRoot/ToSetting/ButtonToSetting" );
			// Buttons are bound by method name string, so renaming onTapSetting or onTapQuit
			// breaks the binding.
			Common.GoSetCallBackButtonOnClickEvent( buttonSetting, this, "onTapSetting" );

			GameObject buttonQuit = Common.GoFindChild( self, "TransformObject/ButtonRoot/Quit/ButtonQuit" );
			Common.GoSetCallBackButtonOnClickEvent( buttonQuit, this, "onTapQuit" );
		}
		
		mIsCanTap = true;
		mIsInitialized = true;
	}

	private void onTapSetting()
	{
		if( !mIsCanTap ){
			return;
		}

		// Update subtracts frame time from this and re-enables taps once it reaches 0. This blocks
		// double taps while the settings screen opens.
		mCanTapChangeSec = 1f;
		mIsCanTap = false;

		if( mOnTapSetting != null ){
			mOnTapSetting( this );
		}
	}

	private void onTapQuit()
	{
		if( !mIsCanTap ){
			return;
		}

		// No timer is set here, so taps stay disabled while the popup closes.
		mIsCanTap = false;

		if( mOnTapQuit != null ){
			mOnTapQuit();
		}

		this.ClosePopup();
	}

	private void Update()
	{
		if( !mIsInitialized ){
			return;
		}

		if( !mIsCanTap
		 && mCanTapChangeSec > 0f ){
			mCanTapChangeSec -= Time.deltaTime;
			if( mCanTapChangeSec <= 0f ){
				mIsCanTap = true;
				mCanTapChangeSec = 0f;
			}
		}
	}

	public static PopupPermission Open(
		OnTapSetting	on_tap_setting
		,OnTapQuit		on_tap_quit
		)
	{
		var popup = Resources.Load<PopupController>( "Panels/PopupAndroidPermission" );

		GameObject popupObject = popup.OpenByChildAndGetInstance();
		if( popupObject == null ){
			return null;
		}

		PopupPermission popupComponent = popupObject.GetComponent<PopupPermission>();

		if( popupComponent == null ){
			popupComponent = popupObject.AddComponent<PopupPermission>();
		}

		// If the component still cannot be obtained, the opened instance is destroyed and the
		// caller gets null.
		if( popupComponent == null ){
			Common.GoKill( popupObject );
			return null;
		}

		popupComponent.init( 
			on_tap_setting
			,on_tap_quit
		);

		return popupComponent;
	}
}
