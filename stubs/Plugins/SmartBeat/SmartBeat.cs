// Stand-in for the SmartBeat crash-reporting plug-in's facade (SmartBeat.SmartBeat): there is no
// crash-reporting service here; it keeps what it was given, for a reader or a test to see.
using System.Collections.Generic;

namespace SmartBeat
{
	public static class SmartBeat
	{
		public static string appKey;
		public static bool enabled;
		public static bool screenshotEnabled;
		public static bool logEnabled;
		public static string userId;
		public static bool paused;
		public static Dictionary<string, string> extraData = new Dictionary<string, string>();

		public static void init(string app_key, bool is_enabled)
		{
			appKey = app_key;
			enabled = is_enabled;
		}

		public static void enableScreenshot()
		{
			screenshotEnabled = true;
		}

		public static void enableLog()
		{
			logEnabled = true;
		}

		public static void setUserId(string user_id)
		{
			userId = user_id;
		}

		public static void addExtraData(string key, string value)
		{
			extraData[key] = value;
		}

		public static void onPause(bool pause_status)
		{
			paused = pause_status;
		}
	}
}
