// Stand-in for NGUI's UISprite: holds its atlas, sprite name and fill; nothing is drawn.
using UnityEngine;

public class UISprite : UIWidget
{
	private UIAtlas mAtlas;
	private string mSpriteName;
	private float mFillAmount = 1.0f;

	public UIAtlas atlas
	{
		get { return mAtlas; }
		set { mAtlas = value; }
	}

	public string spriteName
	{
		get { return mSpriteName; }
		set { mSpriteName = value; }
	}

	public float fillAmount
	{
		get { return mFillAmount; }
		set { mFillAmount = Mathf.Clamp01(value); }
	}

	/// <summary>
	/// The sprite's borders from its atlas entry: x left, y bottom, z right, w top.
	/// </summary>
	public Vector4 border
	{
		get
		{
			UISpriteData data = GetAtlasSprite();
			if (data == null) return Vector4.zero;
			return new Vector4(data.borderLeft, data.borderBottom, data.borderRight, data.borderTop);
		}
	}

	/// <summary>
	/// Sets the size to the sprite's own size in its atlas.
	/// </summary>
	public override void MakePixelPerfect()
	{
		UISpriteData data = GetAtlasSprite();
		if (data == null) return;
		width = data.width;
		height = data.height;
	}

	private UISpriteData GetAtlasSprite()
	{
		return mAtlas ? mAtlas.GetSprite(mSpriteName) : null;
	}
}
