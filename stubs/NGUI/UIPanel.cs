// Stand-in for NGUI's UIPanel: holds its depth and alpha; nothing is drawn.
using UnityEngine;

public class UIPanel : UIRect
{
	private float mAlpha = 1.0f;
	private int mDepth = 0;

	public override float alpha
	{
		get { return mAlpha; }
		set { mAlpha = Mathf.Clamp01(value); }
	}

	public int depth
	{
		get { return mDepth; }
		set { mDepth = value; }
	}

	/// <summary>
	/// Nothing is drawn, so there is no draw call to rebuild.
	/// </summary>
	public void Refresh()
	{
	}
}
