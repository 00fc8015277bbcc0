// Stand-in for the Android display-metrics plug-in (DisplayMetricsAndroid): no device here, so the
// density is a plain value, 1 (one logical unit a pixel).
public static class DisplayMetricsAndroid
{
	public static float Density
	{
		get { return 1f; }
	}
}
