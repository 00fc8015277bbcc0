// Stand-in for the Unity engine: scene loading. Scenes are not written, so LoadScene only records the request.
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		/// Every scene asked for, in order (stand-in only, for the start and the tests to read).
		public static List<string> requestedScenes = new List<string>();

		public static void LoadScene(string sceneName)
		{
			requestedScenes.Add(sceneName);
		}
	}
}
