// Stand-in for the AMoAd banner SDK (AMoAdUnityPlugin): there is no ad network here, so no banner
// ever fills and nothing is shown.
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

	public static void Register(string sid, BannerSize size, HorizontalAlign x, VerticalAlign y)
	{
	}

	public static void Show(string sid)
	{
	}

	public static void Hide(string sid)
	{
	}

	public static void Dispose(string sid)
	{
	}
}
