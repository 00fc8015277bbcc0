/**
* @file DebugInputEatCount.cs
* @brief デバッグ入力時のスクリプト:EatCount
*/
using UnityEngine;

/// <summary>
/// 入力時のスクリプト
/// </summary>
public class DebugInputEatCount : GMonoBehaviour
{
	public int	id;
	
	//------------------------------------------------------------------------
	/**
	* @brief	UI登録終了
	*/
	//------------------------------------------------------------------------
	public void Submit()
	{
		try
		{
			// Reads the typed text from the Input/LabelInput child label.
			string num = transform.FindChild("Input/LabelInput").GetComponent<UILabel>().text;
			if(!string.IsNullOrEmpty(num))
			{
			}
		}catch( UnityException e )
		{
			// A Unity exception during the lookup is only logged.
			Debug.Log(e);
		}
		
		// The screen closes whether or not the text was read.
		Destroy(this.gameObject);
	}
}
