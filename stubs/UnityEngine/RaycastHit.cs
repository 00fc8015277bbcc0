// Stand-in for the Unity engine: where a ray met a collider.
namespace UnityEngine
{
	public struct RaycastHit
	{
		public Collider collider;
	}
}
