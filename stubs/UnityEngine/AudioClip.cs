// Stand-in for the Unity engine: a sound asset (none is written).
namespace UnityEngine
{
	public class AudioClip : Object
	{
	}
}
