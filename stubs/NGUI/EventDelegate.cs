// Stand-in for NGUI's EventDelegate: a callback given either as a delegate or as a behaviour and
// the name of one of its methods (found by reflection when run, as NGUI resolves it by name).
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

[System.Serializable]
public class EventDelegate
{
	public delegate void Callback();

	private Callback mCallback;
	private MonoBehaviour mTarget;
	private string mMethodName;

	public EventDelegate()
	{
	}

	public EventDelegate(Callback call)
	{
		mCallback = call;
	}

	public EventDelegate(MonoBehaviour target, string methodName)
	{
		mTarget = target;
		mMethodName = methodName;
	}

	/// <summary>
	/// Runs the callback. An empty delegate, or one whose target is destroyed or lacks the method, does nothing and gives false.
	/// </summary>
	public bool Execute()
	{
		if (mCallback != null)
		{
			mCallback();
			return true;
		}
		if (!mTarget || string.IsNullOrEmpty(mMethodName)) return false;

		for (System.Type type = mTarget.GetType(); type != null; type = type.BaseType)
		{
			MethodInfo method = type.GetMethod(mMethodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, System.Type.EmptyTypes, null);
			if (method != null)
			{
				method.Invoke(mTarget, null);
				return true;
			}
		}
		Debug.LogWarning("EventDelegate: " + mTarget.GetType().Name + " has no method " + mMethodName);
		return false;
	}

	/// <summary>
	/// Adds the delegate to the list unless an equal one is there already.
	/// </summary>
	public static void Add(List<EventDelegate> list, EventDelegate del)
	{
		if (list == null || del == null || list.Contains(del)) return;
		list.Add(del);
	}

	/// <summary>
	/// Runs every delegate of the list in order (a copy, so a callback may change the list).
	/// </summary>
	public static void Execute(List<EventDelegate> list)
	{
		if (list == null) return;
		foreach (EventDelegate del in new List<EventDelegate>(list))
		{
			if (del != null) del.Execute();
		}
	}

	public override bool Equals(object obj)
	{
		EventDelegate other = obj as EventDelegate;
		if (other == null) return false;
		if (mCallback != null || other.mCallback != null) return Equals(mCallback, other.mCallback);
		return ReferenceEquals(mTarget, other.mTarget) && mMethodName == other.mMethodName;
	}

	public override int GetHashCode()
	{
		if (mCallback != null) return mCallback.GetHashCode();
		return mMethodName == null ? 0 : mMethodName.GetHashCode();
	}
}
