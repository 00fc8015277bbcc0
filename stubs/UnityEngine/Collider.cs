// Stand-in for the Unity engine: the base of the colliders that Physics.RaycastAll hits.
namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger = false;
	}
}
