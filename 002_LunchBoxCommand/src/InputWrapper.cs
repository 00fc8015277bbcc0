/*
 * Static helpers over Unity touch input: index-based methods read Input.GetTouch directly, while
 * fingerId-based ones scan the current touches for a matching finger.
 */
using UnityEngine;

public class InputWrapper
{
	// Input.GetFingerIdで取得できる値
	// マウスクリックでの値
	public const int NONE_FINGER_ID = -1;

	// タッチデバイスならタッチ数を返す。
	// マウスクリックの場合は 0。
	public static int touchCount {
		get {
			return Input.touchCount;
		}
	}

	/// <summary>
	/// index is a position in this frame's touch list, from 0 to touchCount minus 1.
	/// </summary>
	public static int GetFingerId(int index)
	{
		return Input.GetTouch (index).fingerId;
	}

	public static bool IsFinger(int fingerId)
	{
		for (int i = 0; i < Input.touchCount; ++i) {
			if (Input.GetTouch (i).fingerId == fingerId) {
				return true;
			}
		}
		return false;
	}

	public static Vector2 GetFingerPosition(int fingerId)
	{
		for (int i = 0; i < Input.touchCount; ++i) {
			if (Input.GetTouch (i).fingerId == fingerId) {
				return Input.GetTouch (i).position;
			}
		}
		Debug.LogError ("そんなフィンガーはない:" + fingerId);
		return Vector2.zero;
	}

	public static TouchPhase GetFingerPhase(int fingerId)
	{
		for (int i = 0; i < Input.touchCount; ++i) {
			if (Input.GetTouch (i).fingerId == fingerId) {
				return Input.GetTouch (i).phase;
			}
		}
		// An absent finger is logged and reported as Canceled, so callers can treat it as ended.
		Debug.LogError ("そんなフィンガーはない:" + fingerId);
		return TouchPhase.Canceled;
	}

	public static TouchPhase GetTouchPhase(int index)
	{
		return Input.GetTouch (index).phase;
	}

	public static Vector2 GetTouchPosition(int index)
	{
		return Input.GetTouch (index).position;
	}
}
