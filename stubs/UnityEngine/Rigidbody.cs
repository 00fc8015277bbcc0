// Stand-in for the Unity engine: a physics body (nothing is simulated, so there is nothing to wake).
namespace UnityEngine
{
	public class Rigidbody : Component
	{
		public void WakeUp()
		{
		}
	}
}
