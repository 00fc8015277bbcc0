/*
 * Forwards each press and release it receives to its GachaCourseRotObject's OnDrag.
 */
using UnityEngine;

public class GachaCourseDragCollider : MonoBehaviour {

	GachaCourseRotObject mParent;

	public void Init(GachaCourseRotObject parent)
	{
		mParent = parent;
	}

	void OnPress(bool enable)
	{
		mParent.OnDrag(enable);
	}

}
