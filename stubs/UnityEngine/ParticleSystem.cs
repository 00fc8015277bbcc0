// Stand-in for the Unity engine: a particle system (nothing is drawn).
namespace UnityEngine
{
	public class ParticleSystem : Component
	{
	}
}
