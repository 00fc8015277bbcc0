// Stand-in for NGUI's UIScrollView: no dragging is read; ResetPosition puts the view back where it started.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
	private bool mHasStart = false;
	private Vector3 mStartPosition;

	void Awake()
	{
		mStartPosition = transform.localPosition;
		mHasStart = true;
	}

	/// <summary>
	/// Moves the view back to its first position (the top of the list).
	/// </summary>
	public void ResetPosition()
	{
		if (!mHasStart) Awake();
		transform.localPosition = mStartPosition;
	}
}
