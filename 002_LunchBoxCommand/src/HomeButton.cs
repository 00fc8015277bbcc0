/*
 * Boots the home scene root assigned in the inspector on click, ignoring clicks while the left
 * mouse button is still held.
 */
using UnityEngine;

public class HomeButton : MonoBehaviour
{
	//---------------------------------------
	//--インスペクター登録パラメータ
	//---------------------------------------
	[SerializeField]	private SceneRoot home;
	
	/// <summary>
	/// クリック後の処理
	/// </summary>
	void OnClick()
	{
		if( Input.GetMouseButton(0) )
		{
			//長押しは受付無効
			return;
		}
		home.Boot();
	}
}
