// Stand-in for the Unity engine: yielded by a coroutine to resume at the end of the frame.
namespace UnityEngine
{
	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}
}
