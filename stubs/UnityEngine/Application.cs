// Stand-in for the Unity engine: the running application. persistentDataPath comes from the setting
// LUNCHBOX_DATA, else a folder under the temp folder.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Application
	{
		public delegate void LogCallback(string condition, string stackTrace, LogType type);

		public static event LogCallback logMessageReceivedThreaded;

		public static int targetFrameRate = -1;

		public static string productName
		{
			get { return "LunchBoxCommand"; }
		}

		public static RuntimePlatform platform
		{
			get { return RuntimePlatform.Android; }
		}

		public static string persistentDataPath
		{
			get
			{
				string path = Environment.GetEnvironmentVariable("LUNCHBOX_DATA");
				if (string.IsNullOrEmpty(path)) path = Path.Combine(Path.GetTempPath(), "LunchBoxCommand");
				Directory.CreateDirectory(path);
				return path;
			}
		}

		/// There is no browser here: the URLs asked for are kept, in order.
		public static List<string> openedURLs = new List<string>();

		public static void OpenURL(string url)
		{
			openedURLs.Add(url);
		}

		public static void Quit()
		{
		}

		/// Writes a blank image (there is no renderer) under persistentDataPath, as the device does with a bare name.
		public static void CaptureScreenshot(string filename)
		{
			string path = Path.IsPathRooted(filename) ? filename : Path.Combine(persistentDataPath, filename);
			File.WriteAllBytes(path, Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mP8/5+hHgAHggJ/PchI7wAAAABJRU5ErkJggg=="));
		}

		internal static void Notify(string condition, string stackTrace, LogType type)
		{
			LogCallback threaded = logMessageReceivedThreaded;
			if (threaded != null) threaded(condition, stackTrace, type);
		}

		internal static void ClearListeners()
		{
			logMessageReceivedThreaded = null;
		}
	}
}
