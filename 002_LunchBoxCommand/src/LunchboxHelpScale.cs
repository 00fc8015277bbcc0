/*
 * Each frame, this sizes its own sprite to fit the scaled sprite of a sibling object named "Egg",
 * with half of its border added. It then places a child named "button" near the sprite's top-right
 * corner. The three component references are looked up on first use and cached. Nothing changes
 * while no Egg sprite is found.
 */
using UnityEngine;

/// <summary>
/// Lunchbox help scale.
/// </summary>
public class LunchboxHelpScale : MonoBehaviour
{
	private UISprite mPanelSprite;
	private UISprite mEggSprite;
	private Transform mOperationButton;


	/// <summary>
	/// Gets the panel sprite.
	/// </summary>
	private UISprite panelSprite{
		get{
			if(mPanelSprite == null){
				mPanelSprite = this.gameObject.GetComponent<UISprite>();
			}
			return mPanelSprite;
		}
	}

	/// <summary>
	/// Gets the egg sprite.
	/// </summary>
	private UISprite eggSprite{
		get{
			if(mEggSprite == null){
				// The egg is searched under the parent, so it must be a sibling of this object.
				Transform egg_transform = this.transform.parent.FindChild("Egg");
				if(egg_transform != null){
					mEggSprite = egg_transform.gameObject.GetComponent<UISprite>();
				}
			}
			return mEggSprite;
		}
	}

	/// <summary>
	/// Gets the operation button.
	/// </summary>
	private Transform operationButton{
		get{
			if(mOperationButton == null){
				mOperationButton = this.transform.FindChild("button");
			}
			return mOperationButton;
		}
	}

	/// <summary>
	/// Update this instance.
	/// </summary>
	void Update ()
	{
		if(eggSprite != null){
			// The egg's drawn size is its sprite size times its local scale, truncated to int; for
			// example, width 100 at scale 1.5 gives 150.
			int egg_width  = (int)(eggSprite.width  * eggSprite.gameObject.transform.localScale.x);
			int egg_height = (int)(eggSprite.height * eggSprite.gameObject.transform.localScale.y);

			// Continuing the example with border.x 40, the panel width becomes 150 + 20 = 170.
			panelSprite.width  = egg_width  + (int)(panelSprite.border.x * 0.5f);
			panelSprite.height = egg_height + (int)(panelSprite.border.y * 0.5f);
			
			// The button sits half the panel size from the centre, pulled in by a quarter of the
			// border: with width 170 and border.x 40, x is 85 - 10 = 75.
			operationButton.localPosition = new Vector2(
				panelSprite.width  * 0.5f - panelSprite.border.x * 0.25f,
				panelSprite.height * 0.5f - panelSprite.border.y * 0.25f
				);
		}
	}
}
