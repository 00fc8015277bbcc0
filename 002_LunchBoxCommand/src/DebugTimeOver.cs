/*
 * Debug button that sets a static extra-time value to one hour in seconds, 3600, on click, and
 * clears it to 0 when the object is destroyed.
 */
using UnityEngine;

/// <summary>
/// ホームのショートカット
/// </summary>
public class DebugTimeOver : GMonoBehaviour
{
	private const int HOUR_SECOND =3600;
	[SerializeField]
		public static int 	DebugAddMinitTime;	///< 時間
	
	private void OnClick()
	{
		DebugAddMinitTime =HOUR_SECOND;
		Debug.Log("DebugAddMinitTime"+DebugAddMinitTime);
	}
	
	private void OnDestroy()
	{
		DebugAddMinitTime =0;
	}
	
}
