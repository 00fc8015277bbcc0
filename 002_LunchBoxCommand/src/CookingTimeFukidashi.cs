/*
 * Shows an egg's small character sprite in a speech bubble at its pixel size; the sprite is found
 * once under Pivot/Anim/Image and then cached.
 */
using UnityEngine;

public class CookingTimeFukidashi : GMonoBehaviour {

	private UISprite mGudeImage = null;

	private UISprite gudeImage {
		get {
			if( mGudeImage == null ) {
				mGudeImage = transform.FindChild("Pivot/Anim/Image").gameObject.GetComponent<UISprite> ();
			}
			return mGudeImage;
		}
	}

  public void Init( int egg_id ) {
    globalObject.atlases.SetSpriteByEggId( gudeImage, egg_id, Atlases.eCharaSpriteType.SMALL );
    gudeImage.MakePixelPerfect();
  }
}
