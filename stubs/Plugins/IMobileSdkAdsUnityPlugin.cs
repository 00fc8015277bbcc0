// Stand-in for the i-mobile ad SDK (IMobileSdkAdsUnityPlugin): there is no ad network here, so a
// spot never fills; the observer object of a started spot is told so through its
// imobileSdkAdsSpotDidFail message, as the SDK would send it.
using System.Collections.Generic;
using UnityEngine;

public static class IMobileSdkAdsUnityPlugin
{
	public enum AdType
	{
		BANNER_SP,
		BANNER_SP_LARGE,
		INTERSTITIAL_SP,
	}

	public enum AdAlignPosition
	{
		Left,
		Center,
		Right,
	}

	public enum AdValignPosition
	{
		Top,
		Center,
		Bottom,
	}

	public static string observer;
	// Spot ID -> name of the observer object that was added last before the spot was registered.
	public static Dictionary<string, string> spots = new Dictionary<string, string>();
	// View ID (from show) -> visible.
	public static Dictionary<int, bool> views = new Dictionary<int, bool>();

	public static void setTestMode(bool test_mode)
	{
	}

	public static void addObserver(string game_object_name)
	{
		observer = game_object_name;
	}

	public static void registerInline(string partner_id, string media_id, string spot_id)
	{
		spots[spot_id] = observer;
	}

	public static void start(string spot_id)
	{
		string name;
		if (!spots.TryGetValue(spot_id, out name) || name == null)
		{
			return;
		}

		GameObject go = GameObject.Find(name);
		if (go != null)
		{
			go.SendMessage("imobileSdkAdsSpotDidFail", spot_id, SendMessageOptions.DontRequireReceiver);
		}
	}

	public static int show(string spot_id, AdType type, int x, int y)
	{
		int view_id = views.Count + 1;
		views[view_id] = true;
		return view_id;
	}

	public static void setVisibility(int view_id, bool visible)
	{
		if (views.ContainsKey(view_id))
		{
			views[view_id] = visible;
		}
	}
}
