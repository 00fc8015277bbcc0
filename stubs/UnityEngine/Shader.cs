// Stand-in for the Unity engine: a shader, known by its name (nothing is drawn).
namespace UnityEngine
{
	public class Shader : Object
	{
		public static Shader Find(string name)
		{
			if (string.IsNullOrEmpty(name)) return null;
			Shader s = new Shader();
			s.name = name;
			return s;
		}
	}
}
