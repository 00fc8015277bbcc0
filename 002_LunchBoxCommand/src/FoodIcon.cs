/*
 * A food icon that shows how many of a food the player has. Clicks go to LunchBoxManager, and Add
 * and Sub change the count, its label and whether the collider accepts clicks.
 */
using UnityEngine;

public class FoodIcon : GMonoBehaviour
{
	private UISprite mSprite;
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

	private UILabel mLabel;
	private UILabel label
	{
		get
		{
			if (this.mLabel == null)
			{
				this.mLabel = this.gameObject.GetComponentInChildren<UILabel>();
			}
			return this.mLabel;
		}
	}
	

	[SerializeField]
	public int foodId;

	public int have;

	[SerializeField]
	public DataLunchBox.eLUNCHBOX_CATEGORY eFoodCategory;

	private Vector2 setPosition;
	private Vector2 releasePosition;

	void OnPress(bool isDown)
	{
	}

	void OnClick()
	{
		LunchBoxManager.GetInstance().OnClickFoodIcon(this);
	}
	public void Add()
	{
		have++;
		label.text = have.ToString();
		// The collider is enabled again only once the count is positive, so an icon at zero cannot
		// be clicked.
		if (have > 0)
			this.GetComponent<Collider>().enabled = true;
	}
	public void Sub(int num = 1)
	{
		// Subtracts num, which defaults to 1; the collider turns off once the count reaches zero
		// or below.
		have -= num;
		label.text = have.ToString();
		if (have <= 0)
			this.GetComponent<Collider>().enabled = false;
	}

	public void Init(int id, int foodCategory, int haveNum, string iconName)
	{
		this.foodId = id;
		UISprite bgSprite = Common.ComponentFindChild<UISprite>(this.gameObject, "Back");
		// Both gudetama categories use the character background; every other category uses the
		// plain lunchbox background.
		if( foodCategory == (int)DataLunchBox.eLUNCHBOX_CATEGORY.GUDETAMA || foodCategory == (int)DataLunchBox.eLUNCHBOX_CATEGORY.LUNCHBOX_GUDETAMA )
		{
            globalObject.atlases.SetLunchboxSprite(bgSprite, Atlases.eLunchBoxAtlasType.ICON, "CharaIcon_BentoBack");
		}
		else
		{
            globalObject.atlases.SetLunchboxSprite(bgSprite, Atlases.eLunchBoxAtlasType.ICON, "BentoIcon_BentoBack");
		}

        globalObject.atlases.SetLunchboxSprite(this.sprite, Atlases.eLunchBoxAtlasType.ICON, iconName);
		this.eFoodCategory = (DataLunchBox.eLUNCHBOX_CATEGORY)foodCategory;
		this.have = haveNum;
		if (this.have > 0)
		{
			label.text = this.have.ToString();
		}
		else
		{
			// With nothing held, the count label is hidden instead of showing 0.
			label.gameObject.SetActive(false);
		}
		
		this.sprite.autoResizeBoxCollider = true;
	}

}
