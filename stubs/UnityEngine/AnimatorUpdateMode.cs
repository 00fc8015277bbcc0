// Stand-in for the Unity engine: which clock an Animator follows.
namespace UnityEngine
{
	public enum AnimatorUpdateMode
	{
		Normal = 0,
		UnscaledTime = 2,
	}
}
