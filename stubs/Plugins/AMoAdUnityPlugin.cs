// Stand-in for the AMoAd banner SDK (AMoAdUnityPlugin): there is no ad network here, so no banner
// ever fills; it keeps which spots are registered and whether each is asked to show.
using System.Collections.Generic;

public static class AMoAdUnityPlugin
{
	public enum BannerSize
	{
		Banner_320x50,
	}

	public enum HorizontalAlign
	{
		Center,
	}

	public enum VerticalAlign
	{
		Bottom,
	}

	// Registered spot ID -> asked to show.
	public static Dictionary<string, bool> spots = new Dictionary<string, bool>();

	public static void Register(string sid, BannerSize size, HorizontalAlign x, VerticalAlign y)
	{
		spots[sid] = false;
	}

	public static void Show(string sid)
	{
		if (spots.ContainsKey(sid))
		{
			spots[sid] = true;
		}
	}

	public static void Hide(string sid)
	{
		if (spots.ContainsKey(sid))
		{
			spots[sid] = false;
		}
	}

	public static void Dispose(string sid)
	{
		spots.Remove(sid);
	}
}
