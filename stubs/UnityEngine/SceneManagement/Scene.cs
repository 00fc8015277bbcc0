// Stand-in for the Unity engine: a scene, known by its name.
namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		private string mName;

		internal Scene(string name)
		{
			mName = name;
		}

		public string name
		{
			get { return mName; }
		}
	}
}
