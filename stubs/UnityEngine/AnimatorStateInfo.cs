// Stand-in for the Unity engine: the state an Animator is in.
namespace UnityEngine
{
	public struct AnimatorStateInfo
	{
		private string mName;
		private float mNormalizedTime;

		internal AnimatorStateInfo(string name, float normalizedTime)
		{
			mName = name;
			mNormalizedTime = normalizedTime;
		}

		public float normalizedTime
		{
			get { return mNormalizedTime; }
		}

		/// Clips are blank, so they take no time.
		public float length
		{
			get { return 0f; }
		}

		public bool loop
		{
			get { return false; }
		}

		public bool IsName(string name)
		{
			return !string.IsNullOrEmpty(mName) && (name == mName || name.EndsWith("." + mName));
		}
	}
}
