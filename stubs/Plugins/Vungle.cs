// Stand-in for the Vungle video-ad SDK: there is no ad network here, so no ad is ever playable, and
// a request to play one finishes at once as not viewed.
using System;
using System.Collections.Generic;

public static class Vungle
{
	public static event Action<bool> adPlayableEvent;
	public static event Action<AdFinishedEventArgs> onAdFinishedEvent;

	public static void init(string android_app_id, string ios_app_id, string windows_app_id)
	{
		if (adPlayableEvent != null)
		{
			adPlayableEvent(false);
		}
	}

	public static bool isAdvertAvailable()
	{
		return false;
	}

	public static void playAdWithOptions(Dictionary<string, object> options)
	{
		if (onAdFinishedEvent != null)
		{
			AdFinishedEventArgs args = new AdFinishedEventArgs();
			args.IsCompletedView = false;
			onAdFinishedEvent(args);
		}
	}

	public static void onPause()
	{
	}

	public static void onResume()
	{
	}
}
