// Stand-in for the Unity engine: the assets built into the game. The prefabs and art are not written, so
// every load finds nothing.
namespace UnityEngine
{
	public static class Resources
	{
		public static Object Load(string path)
		{
			return null;
		}

		public static T Load<T>(string path) where T : Object
		{
			return null;
		}

		public static T[] LoadAll<T>(string path) where T : Object
		{
			return new T[0];
		}

		public static void UnloadAsset(Object assetToUnload)
		{
		}
	}
}
