// Stand-in for the Unity engine: the base of the game's scripts. The engine calls Awake, OnEnable, Start,
// Update, LateUpdate, OnDisable and OnDestroy by reflection, and runs its coroutines.
using System.Collections;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool mAwoken = false;
		internal bool mEnableCalled = false;
		internal bool mStarted = false;

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return Engine.StartCoroutine(this, routine);
		}

		public Coroutine StartCoroutine(string methodName)
		{
			IEnumerator routine = Engine.CallMethod(this, methodName) as IEnumerator;
			if (routine == null)
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			return Engine.StartCoroutine(this, routine);
		}
	}
}
