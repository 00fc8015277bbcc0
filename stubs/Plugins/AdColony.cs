// Stand-in for the AdColony video-ad SDK: there is no ad network here, so no zone ever has a video
// and a request to show one answers false.
using System;

public static class AdColony
{
	public static string version = "stand-in";

	public static event Action<bool> OnVideoFinished;
	public static event Action<bool, string> OnAdAvailabilityChange;

	public static void Configure(string app_version, string app_id, params string[] zone_ids)
	{
		if (OnAdAvailabilityChange != null)
		{
			foreach (string zone in zone_ids)
			{
				OnAdAvailabilityChange(false, zone);
			}
		}
	}

	public static bool IsVideoAvailable(string zone_id)
	{
		return false;
	}

	// Nothing to show: the answer is false, and no finish follows.
	public static bool ShowVideoAd(string zone_id)
	{
		return false;
	}
}
