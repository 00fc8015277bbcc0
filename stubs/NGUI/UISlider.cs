// Stand-in for NGUI's UISlider: holds its value (0 to 1); nothing is drawn.
using UnityEngine;

public class UISlider : MonoBehaviour
{
	private float mValue = 1.0f;

	public float value
	{
		get { return mValue; }
		set { mValue = Mathf.Clamp01(value); }
	}
}
