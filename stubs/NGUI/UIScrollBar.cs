// Stand-in for NGUI's UIScrollBar: holds its value (0 to 1); nothing is drawn.
using UnityEngine;

public class UIScrollBar : MonoBehaviour
{
	private float mValue = 0.0f;

	public float value
	{
		get { return mValue; }
		set { mValue = Mathf.Clamp01(value); }
	}

	/// <summary>
	/// Nothing is drawn, so there is no thumb to bring up to date.
	/// </summary>
	public void ForceUpdate()
	{
	}
}
