// Stand-in for NGUI's UIWidget: holds colour, depth and size, centred on its transform; nothing is drawn.
using UnityEngine;

public class UIWidget : UIRect
{
	private Color mColor = Color.white;
	private int mDepth = 0;
	private int mWidth = 100;
	private int mHeight = 100;

	//サイズが変わったときBoxColliderも合わせる.
	public bool autoResizeBoxCollider = false;

	public Color color
	{
		get { return mColor; }
		set { mColor = value; }
	}

	public override float alpha
	{
		get { return mColor.a; }
		set { mColor.a = value; }
	}

	public int depth
	{
		get { return mDepth; }
		set { mDepth = value; }
	}

	public int width
	{
		get { return mWidth; }
		set
		{
			mWidth = value;
			if (autoResizeBoxCollider) ResizeCollider();
		}
	}

	public int height
	{
		get { return mHeight; }
		set
		{
			mHeight = value;
			if (autoResizeBoxCollider) ResizeCollider();
		}
	}

	/// <summary>
	/// The four local corners: bottom-left, top-left, top-right, bottom-right.
	/// </summary>
	public Vector3[] localCorners
	{
		get
		{
			float x = mWidth * 0.5f;
			float y = mHeight * 0.5f;
			return new Vector3[] { new Vector3(-x, -y, 0f), new Vector3(-x, y, 0f), new Vector3(x, y, 0f), new Vector3(x, -y, 0f) };
		}
	}

	/// <summary>
	/// Fits the BoxCollider on the same object, if any, to the widget's size.
	/// </summary>
	public void ResizeCollider()
	{
		BoxCollider box = GetComponent<BoxCollider>();
		if (!box) return;
		box.center = Vector3.zero;
		box.size = new Vector3(mWidth, mHeight, box.size.z);
	}

	/// <summary>
	/// A plain widget has no content size to snap to.
	/// </summary>
	public virtual void MakePixelPerfect()
	{
	}
}
