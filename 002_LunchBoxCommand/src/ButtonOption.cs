/*
 * Handles a tap on an option-menu button. If the shared OptionManager is idle, it marks the
 * manager busy, opens this button's popup and initialises the popup component that matches the
 * GameObject's name. The manager is found once through the scene object named "Options" and then
 * cached; PopupOption sets it back to IDLE when a popup is destroyed.
 */
using UnityEngine;

public class ButtonOption : MonoBehaviour
{
	//定数です。SerializeFieldにするのがあれですが・・・。
	//ボタンを押すとこのnameが帰ってくるようになっています
	const string OPTION_SETTING = "Setting";
	const string OPTION_ASSET_BUNDLE_DEL = "AssetbundleDel";
	const string OPTION_AGREEMENT = "Agreement";
	const string OPTION_LICENCE = "Licence";
	const string OPTION_GUDE_SITE = "GudeSite";

	[SerializeField]
	private PopupController		targetPopup;	//開くポップアップ


	//メンバー変数
	private OptionManager mOptionManager;

	//getter
	private OptionManager optionManager {
		get {
			if ( mOptionManager == null ) mOptionManager = GameObject.Find( "Options" ).GetComponent<OptionManager>();
			return mOptionManager;
		}
	}


	private void OnClick()
	{
		if ( optionManager.State != OptionManager.eState.IDLE ) return;
		// Marking the manager busy before opening blocks a second tap from stacking another popup
		// until PopupOption.DestroySelf resets it.
		optionManager.SetState( OptionManager.eState.OPEN_POPUP );

		//オブジェクトからポップアップを開く
		GameObject obj = targetPopup.OpenByChildAndGetInstance();


		//ボタンから開くポップアップを分岐します
		switch ( name )
		{
		case OPTION_SETTING:
			obj.transform.GetComponent<PopupOptionSetting>().Init();
			break;
		case OPTION_ASSET_BUNDLE_DEL:
			obj.GetComponent<PopupOptionAssetBundleDel>().Init();
			break;
		case OPTION_AGREEMENT:
			obj.GetComponent<PopupAgreement>().Init( null );
			break;
		case OPTION_LICENCE:
			obj.GetComponent<PopupOptionLicence>().Init();
			break;
		case OPTION_GUDE_SITE:
			break;
		default:
			break;
		}
	}
}
