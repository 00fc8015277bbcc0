// Stand-in for NGUI's UIAtlas: the list of sprites an atlas holds; the texture is a blank placeholder (none).
using System.Collections.Generic;
using UnityEngine;

public class UIAtlas : MonoBehaviour
{
	private List<UISpriteData> mSprites = new List<UISpriteData>();

	public List<UISpriteData> spriteList
	{
		get { return mSprites; }
		set { mSprites = value; }
	}

	/// <summary>
	/// The sprite of that name, or null when the atlas does not hold it.
	/// </summary>
	public UISpriteData GetSprite(string name)
	{
		if (string.IsNullOrEmpty(name) || mSprites == null) return null;
		foreach (UISpriteData data in mSprites)
		{
			if (data != null && data.name == name) return data;
		}
		return null;
	}
}
