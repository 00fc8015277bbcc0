/*
 * Lays out the gacha courses evenly around a circle and animates turning it one step at a time.
 * Init builds one GachaCourseRotObject per course. SetTarget sets the goal angle, then Switch is
 * called every frame to interpolate toward it, re-sorting the objects by depth. When the turn is
 * done, the object with the smallest Locater z becomes the current course.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class GachaCourseSelect : MonoBehaviour {

	List<GachaTypes.GachaCourseInfo> mGachaCourseInfos;
	List<GachaCourseRotObject> mGachaLocateRotObject = new List<GachaCourseRotObject>();
	
	GachaTypes.GachaCourseInfo mCurrentCourseInfo;

	float mCurrentRotate;
	float mTargetRotate;
	float mUnitRotate;

	float mTargetTime;
	float mCurrentTime;

	public enum eSwitchDirecttion
	{
		LEFT,
		RIGHT,
	};

	public void Init(GachaManager manager, List<GachaTypes.GachaCourseInfo> courseInfos)
	{
		mCurrentCourseInfo = null;
		mGachaCourseInfos = null;

		// With a null or empty list the course fields stay null and no objects are built.
		if(courseInfos == null)
			return;

		if(courseInfos.Count <= 0)
			return;

		mGachaCourseInfos = courseInfos;
		mCurrentCourseInfo = mGachaCourseInfos[0];

		GameObject SpriteObjectParent			= Common.GoFindChild(this.gameObject, "CourseSprites");
		GameObject RotateObjectParent			= Common.GoFindChild(this.gameObject, "CourseRotateObjects");
		GachaCourseRotObject rot_prefab			= null;
		GameObject entry_prefab					= null;

		int idx = 0;
		// Each course gets an equal share: 4 courses give 90 degrees each, so their offsets are 0,
		// 90, 180 and 270.
		mUnitRotate		= 360.0f / courseInfos.Count;
		mCurrentRotate	= 0;

		foreach(GachaTypes.GachaCourseInfo courseInfo in courseInfos)
		{
			// The rotate prefab is loaded once and reused for every course.
			if(rot_prefab == null)
				rot_prefab = Resources.Load<GachaCourseRotObject>("Gacha/GachaCourseRotObject") as GachaCourseRotObject;

			GachaCourseRotObject item = GachaCourseRotObject.Instantiate(rot_prefab) as GachaCourseRotObject;
			entry_prefab = ABLoader.Load<GameObject>("Gacha/GachaEntry", "GachaEntry_" + courseInfo.entry);
			item.Init(manager, courseInfo, entry_prefab, idx * mUnitRotate, RotateObjectParent, SpriteObjectParent);
			mGachaLocateRotObject.Add(item);
			idx++;
			entry_prefab = null;
		}

		SetDepth(2);
	}

	public GachaTypes.GachaCourseInfo GetCurrentCourse()
	{
		return mCurrentCourseInfo;
	}

	void SetDepth(int startDepth)
	{
		// After sorting, the object with the largest z gets startDepth and each later one gets one
		// more, so the last object has the highest depth.
		mGachaLocateRotObject.Sort(GachaCourseRotObject.CompareByPositionZ);

		int depth = startDepth;
		foreach(GachaCourseRotObject item in mGachaLocateRotObject)
		{
			item.SetDepth(depth);
			++depth;
		}
	}

	public void SetRotate(float rotate)
	{
		foreach(GachaCourseRotObject item in mGachaLocateRotObject)
		{
			item.SetRotateZ(rotate);
		}

		mGachaLocateRotObject.Sort(GachaCourseRotObject.CompareByPositionZ);
		SetDepth(2);
	}

	public void SetTarget(eSwitchDirecttion direction, float targetTime)
	{
		mTargetTime = targetTime;
		mCurrentTime = 0;
		switch(direction)
		{
		case eSwitchDirecttion.LEFT:
			// LEFT raises the angle by one step and RIGHT lowers it; the angle is never wrapped to
			// 360.
			mTargetRotate = mCurrentRotate + mUnitRotate;
			break;
		case eSwitchDirecttion.RIGHT:
			mTargetRotate = mCurrentRotate - mUnitRotate;
			break;
		}
	}

	public bool Switch()
	{
		// With a target time of 0 the first call completes at once.
		if(mCurrentTime >= mTargetTime)
		{
			mCurrentRotate = mTargetRotate;
			SetRotate(mCurrentRotate);
			// The last object after sorting, the one with the smallest z, becomes the current
			// course.
			mCurrentCourseInfo = mGachaLocateRotObject[mGachaLocateRotObject.Count - 1].GetCourseInfo();
			return true;
			
		}
		else
		{
			// Linear blend: going from 0 to 90 with 0.25 of 0.5 s gone, rate 0.5 gives 45.
			float rate = mCurrentTime / mTargetTime;
			SetRotate(mCurrentRotate + (mTargetRotate - mCurrentRotate) * rate);
		}

		mCurrentTime += Time.deltaTime;

		return false;
	}
}
