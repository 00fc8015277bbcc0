/*
 * Sets a popup's starting look: it makes the mask child fully transparent and shrinks the popup
 * child to zero scale, then removes this component. A missing child is skipped.
 */
using UnityEngine;

/// <summary>
/// 窯選択ポップアップ.
/// </summary>
public class PopupPrepare : GMonoBehaviour
{
	private const string	GO_MASK = "0mask";
	private const string	GO_POPUP = "TransformObject";

    /// <summary>
    /// 開始.
    /// </summary>
    void Start()
	{
		GameObject goMask = Common.GoFindChild (this.gameObject, GO_MASK);
		if (goMask)
		{
			UIWidget widget = goMask.GetComponent<UIWidget>();
			if (widget)
			{
				widget.color = new Color(0.0f, 0.0f, 0.0f, 0.0f );
			}
		}

		GameObject goPopup = Common.GoFindChild (this.gameObject, GO_POPUP);
		if (goPopup)
		{
			Common.GoSetLocalScale(goPopup, Vector3.zero);
		}

		// Destroy removes only this component, not the GameObject, so the setup runs once.
		Destroy(this);
	}
}
