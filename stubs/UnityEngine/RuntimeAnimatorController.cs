// Stand-in for the Unity engine: the state machine an Animator runs (an asset; none is written).
namespace UnityEngine
{
	public class RuntimeAnimatorController : Object
	{
	}
}
