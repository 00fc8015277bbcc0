/*
 * Shows the icon for the given item id on the child sprite named Icon at pixel-perfect size, and
 * does nothing if that sprite is missing.
 */
using UnityEngine;

public class AnnounceItemCookware : GMonoBehaviour
{
	//--------------------------------------------------------------------------------
	public void Init( int item_id )
	{
		UISprite sprite = Common.ComponentFindChild< UISprite >( this.gameObject, "Icon" );
		if( sprite )
		{
			globalObject.atlases.SetItemIconSprite( sprite, item_id );
			sprite.MakePixelPerfect();
		}
	}
}
