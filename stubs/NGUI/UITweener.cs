// Stand-in for NGUI's UITweener: runs a tween from 0 to 1 over its duration as frames run (Update), then disables itself.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public float duration = 1.0f;

	private float mFactor = 0f;
	private bool mForward = true;

	/// <summary>
	/// Plays the tween toward its end from where it stands.
	/// </summary>
	public void PlayForward()
	{
		mForward = true;
		enabled = true;
	}

	/// <summary>
	/// Puts the tween back at its start (its end when played in reverse).
	/// </summary>
	public void ResetToBeginning()
	{
		mFactor = mForward ? 0f : 1f;
		OnUpdate(mFactor, false);
	}

	protected void Update()
	{
		float step = duration > 0f ? Time.deltaTime / duration : 1f;
		mFactor = Mathf.Clamp01(mFactor + (mForward ? step : -step));
		bool finished = mForward ? mFactor >= 1f : mFactor <= 0f;
		OnUpdate(mFactor, finished);
		if (finished) enabled = false;
	}

	/// <summary>
	/// Applies the tween at factor (0 is the start, 1 the end).
	/// </summary>
	protected abstract void OnUpdate(float factor, bool isFinished);
}
