/*
 * Holds constant folder paths for templates, user and asset-bundle resources, scenes, popup panels
 * and cameras. Each value ends with a slash, so a file name can be appended directly.
 */
using UnityEngine;

public class GL3UIConfig
{
	public const string TemplatePath	= "GL3UI/Prefabs/";			// テンプレートパス
	public const string UserPrefabResourcePath 	= "AppDatas/Prefabs/Resources/";			// リソース置き場
	public const string AssetbundleResourcePath 	= "ABDatas/Resources/";			// リソース置き場
	public const string ScenePath		= "Scenes/";				// シーン
	public const string TScenePath		= "TScenes/";				// シーン不在
	public const string PopPanelPath	= "Panels/";				// ポップアップ
	public const string ResourceCameraPath= "Camera/";			//カメラ
	public const string CameraPresetPath= "GL3UI/Prefabs/Resources/Camera/";			//カメラのプレハブ
}
