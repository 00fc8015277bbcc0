/*
 * The OnClick message forwards to the callback set by Init; before Init, clicks do nothing.
 */
using UnityEngine;

/// <summary>
/// ルーレットの目標玉を押したときに、渡された処理を呼ぶ
/// </summary>
public class RouletteClickEvent : MonoBehaviour
{
	public delegate void OnClickEvent();

	private OnClickEvent mOnClick;

	public void Init( OnClickEvent on_click )
	{
		mOnClick = on_click;
	}

	void OnClick()
	{
		if( mOnClick != null ) mOnClick();
	}
}
