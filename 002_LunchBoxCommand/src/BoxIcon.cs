/*
 * Shows one selectable lunchbox icon. Init sets its background, icon sprite and category, a click
 * is passed to LunchBoxManager, and SetSelecting clears the highlight on every BoxIcon under the
 * same parent before highlighting this one.
 */
using UnityEngine;

public class BoxIcon : GMonoBehaviour
{
	private UISprite mSprite;
	/// <summary>
	/// Looked up on first use and cached; the icon sprite sits on this same GameObject.
	/// </summary>
	private UISprite sprite
	{
		get
		{
			if (this.mSprite == null)
			{
				this.mSprite = this.gameObject.GetComponent<UISprite>();
			}
			return this.mSprite;
		}
	}


	[SerializeField]
	public int foodId;

	[SerializeField]
	public DataLunchBox.eLUNCHBOX_CATEGORY eFoodCategory;

	private UISprite mSelectingIcon;
	/// <summary>
	/// Resolved once from the child named SelectedIcon and then cached.
	/// </summary>
	private UISprite selectingIcon
	{
		get
		{
			if (this.mSelectingIcon == null)
			{
				this.mSelectingIcon = this.transform.FindChild("SelectedIcon").GetComponent<UISprite>();
			}
			return this.mSelectingIcon;
		}
	}

	void OnClick()
	{
		LunchBoxManager.GetInstance().OnClickBoxIcon(this);
	}
	public void SetSelecting(bool flag)
	{
		// GetComponentsInChildren on the parent also returns this icon, so every sibling,
		// including this one, is reset to white with its marker hidden. Passing false therefore
		// just clears the whole group.
		BoxIcon[] boxicons = transform.parent.GetComponentsInChildren<BoxIcon>();
		foreach (BoxIcon b in boxicons)
		{
			b.DisableSelectingIcon();
		}
		if (flag)
		{
			sprite.color = Color.gray;
			selectingIcon.gameObject.SetActive(true);
		}
	}
	public void DisableSelectingIcon()
	{
		sprite.color = Color.white;
		selectingIcon.gameObject.SetActive(false);
	}
	public void Init(int id, int foodCategory, string iconName)
	{
		this.foodId = id;
		UISprite bgSprite = Common.ComponentFindChild<UISprite>(this.gameObject, "Back");
        globalObject.atlases.SetLunchboxSprite(bgSprite, Atlases.eLunchBoxAtlasType.ICON, "BentoIcon_BentoBack");
        globalObject.atlases.SetLunchboxSprite(this.sprite, Atlases.eLunchBoxAtlasType.ICON, iconName);
		this.eFoodCategory = (DataLunchBox.eLUNCHBOX_CATEGORY)foodCategory;
		this.sprite.autoResizeBoxCollider = true;
		this.sprite.MakePixelPerfect();
	}
}
