// Stand-in for the Unity engine: a material; it holds its shader.
namespace UnityEngine
{
	public class Material : Object
	{
		public Shader shader;
	}
}
