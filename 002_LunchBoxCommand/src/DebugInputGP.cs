/**
* @file DebugInputGP.cs
* デバッグ入力時のスクリプト:GP
*/
using UnityEngine;

/// <summary>
/// 入力時のスクリプト
/// </summary>
public class DebugInputGP : GMonoBehaviour
{
	//------------------------------------------------------------------------
	/**
	* @brief	UI登録終了
	*/
	//------------------------------------------------------------------------
	public void Submit()
	{
		
		// Closes without applying anything.
		Destroy(this.gameObject);
	}
}
