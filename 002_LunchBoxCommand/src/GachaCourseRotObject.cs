/*
 * One course on the rotating course carousel. Its own transform is tilted 80 degrees on x and
 * turned on z by the shared rotation plus its own offset. Its separate entry sprite is moved to
 * follow the Locater child. A drag collider on that sprite sets the pressed flag, and Update turns
 * a mostly horizontal swipe into a left or right course change through the manager.
 */
using UnityEngine;

public class GachaCourseRotObject : MonoBehaviour {

	Transform mLocater;
	Transform mLocalTransform;
	Transform mPonObjectTransform;

	UISprite mPonSprite;

	float mOffsetRotateZ;

	GachaTypes.GachaCourseInfo mCourseInfo;
	GachaManager mManager;

	bool mOnDragging;

	Transform locater
	{
		get
		{
			if(mLocater == null)
				mLocater = this.transform.FindChild("Locater");
			return mLocater;
		}
	}

	Transform localTransform
	{
		get
		{
			if(mLocalTransform == null)
				mLocalTransform = this.transform;
				
			return mLocalTransform;
		}
	}

	public static int CompareByPositionZ(GachaCourseRotObject a, GachaCourseRotObject b)
	{
		// Sorts larger z first, so a list sorted with this ends with the object whose Locater z is
		// smallest.
		if(a.locater.position.z < b.locater.position.z)
			return 1;
		else if(a.locater.position.z > b.locater.position.z)
			return -1;
		
		return 0;
	}

	public void Init(GachaManager manager, GachaTypes.GachaCourseInfo info, GameObject ponObject, float offsetRotateZ, GameObject parent, GameObject ponObjectParent)
	{
		mManager = manager;
		mPonObjectTransform = ponObject.transform;
		mOffsetRotateZ = offsetRotateZ;

		Common.GoSetParent(this.gameObject, parent);
		Common.GoSetParent(ponObject, ponObjectParent);

		mPonSprite = Common.ComponentFindChild<UISprite>(ponObject, "TransformObject/Gacha");

		mPonSprite.gameObject.AddComponent<GachaCourseDragCollider>().Init(this);

		mCourseInfo	= info;
		SetRotateZ(0);
	}

	public void SetRotateZ(float rotateZ)
	{
		Vector3 angle = localTransform.localRotation.eulerAngles;
		localTransform.eulerAngles = new Vector3(80, angle.y, rotateZ + mOffsetRotateZ);
		// Only x and y follow the Locater; the Vector2 converts with z set to 0.
		mPonObjectTransform.position = new Vector2(locater.position.x, locater.position.y);
	}

	public void SetDepth(int depth)
	{
		mPonSprite.depth = depth;
	}

	public GachaTypes.GachaCourseInfo GetCourseInfo()
	{
		return mCourseInfo;
	}

	public void OnDrag(bool enable)
	{
		mOnDragging = enable;
	}

	void Update ()
	{
		if(mOnDragging && CTouch.IsSwipe)
		{
			Vector3 startPos = CTouch.GetFirstTouchPosNGUI();
			Vector3 endPos = CTouch.GetTouchPosNGUI();
			// Swipes moving more than 20 units vertically are ignored; otherwise zero or leftward
			// movement counts as left. This runs every frame while both the press and the swipe
			// last.
			if(Mathf.Abs(endPos.y - startPos.y) <= 20)
			{
				if(endPos.x - startPos.x <= 0)
				{
					mManager.OnClickCourseArrowLeft();
				}
				else 
				{
					mManager.OnClickCourseArrowRight();
				}
			}
		}
	}
}
