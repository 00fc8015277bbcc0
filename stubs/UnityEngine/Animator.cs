// Stand-in for the Unity engine: plays animation states. There are no clips, so a state that is played
// reaches its end on the next frame; the animator holds the state, parameters and settings it was given.
// As Unity, an animator plays its controller's default state once it is active and enabled: it too
// reaches its end on the next frame, with no end event.
// The animation events at the ends of the clips are art too: the scene that holds the animator names
// them (SetEndEvent), and the engine sends each when its state ends. So does the controller's default
// state and the state a played one returns to at its end (SetDefaultState, SetNextState), and a child
// that a clip switches on at its end (mEndActivates, named by the prefab's placeholder).
using System.Collections.Generic;

namespace UnityEngine
{
	public class Animator : Behaviour
	{
		private string mState = string.Empty;
		private float mStartTime = 0f;
		private int mPlayFrame = -1;
		private Dictionary<string, bool> mBools = new Dictionary<string, bool>();
		private HashSet<string> mTriggers = new HashSet<string>();
		// The controller's: an instance made from a prefab shares them.
		[SerializeField] private Dictionary<string, string> mEndEvents = new Dictionary<string, string>();
		[SerializeField] private Dictionary<string, string> mNextStates = new Dictionary<string, string>();
		[SerializeField] private Dictionary<string, string> mEndActivates = new Dictionary<string, string>();
		private bool mEndSent = true;

		public float speed = 1f;
		public AnimatorUpdateMode updateMode = AnimatorUpdateMode.Normal;
		public RuntimeAnimatorController runtimeAnimatorController;

		public void Play(string stateName)
		{
			Play(stateName, -1, float.NegativeInfinity);
		}

		public void Play(string stateName, int layer, float normalizedTime)
		{
			// As Unity: with no time given, the state that is playing goes on from where it is.
			if (float.IsNegativeInfinity(normalizedTime) && stateName == mState && !mEndSent) return;
			mState = stateName;
			mStartTime = float.IsNegativeInfinity(normalizedTime) ? 0f : normalizedTime;
			mPlayFrame = Time.frameCount;
			mEndSent = false;
		}

		/// Not part of Unity's API: the animation event that the clip of a state sends to this object at its end.
		public void SetEndEvent(string stateName, string methodName)
		{
			mEndEvents[stateName] = methodName;
		}

		/// Not part of Unity's API: the controller's default state, which a loaded animator stands in.
		public void SetDefaultState(string stateName)
		{
			mState = stateName;
		}

		/// Not part of Unity's API: the state the controller goes to when the state played ends.
		public void SetNextState(string stateName, string nextStateName)
		{
			mNextStates[stateName] = nextStateName;
		}

		/// Sends the end event of the state played, once, when the state has ended, then goes on to its next state.
		/// An animator active and enabled for the first time begins its default state.
		internal void SendEndEvent()
		{
			string method;
			string next;
			string child;
			if (mPlayFrame < 0 && isActiveAndEnabled) mPlayFrame = Time.frameCount;
			if (mEndSent || Time.frameCount <= mPlayFrame) return;
			mEndSent = true;
			if (mEndActivates.TryGetValue(mState, out child)) transform.Find(child).gameObject.SetActive(true);
			if (mEndEvents.TryGetValue(mState, out method)) gameObject.SendMessage(method);
			if (mNextStates.TryGetValue(mState, out next)) mState = next;
		}

		public void CrossFade(string stateName, float transitionDuration, int layer, float normalizedTime)
		{
			Play(stateName, layer, normalizedTime);
		}

		public void SetBool(string name, bool value)
		{
			mBools[name] = value;
		}

		public void SetTrigger(string name)
		{
			mTriggers.Add(name);
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			float t = mPlayFrame >= 0 && Time.frameCount > mPlayFrame ? 1f : mStartTime;
			return new AnimatorStateInfo(mState, t);
		}
	}
}
