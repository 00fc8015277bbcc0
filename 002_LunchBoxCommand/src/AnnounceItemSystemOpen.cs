/*
 * Sets the Icon child's UISprite to the item icon for image_id and resizes it pixel-perfect.
 */
using UnityEngine;

public class AnnounceItemSystemOpen : GMonoBehaviour
{
    public void Init(int image_id)
    {
        var labelItemIcon = this.transform.FindChild("Icon").GetComponent<UISprite>();
        globalObject.atlases.SetItemIconSprite(labelItemIcon, image_id);
        labelItemIcon.MakePixelPerfect();
    }
}
