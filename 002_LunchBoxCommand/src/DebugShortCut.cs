using UnityEngine;

/// <summary>
/// ホームのショートカット
/// </summary>
public class DebugShortCut : GMonoBehaviour
{
	[SerializeField]
		private		double		restTime;								///< 残り時間用
	
	/// <summary>
	/// Empty; restTime is unused.
	/// </summary>
	private void OnClick()
	{
	}
}
