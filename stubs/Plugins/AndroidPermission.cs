// Stand-in for the Android runtime-permission plug-in (AndroidPermission): there is no device here,
// so every permission asked for answers granted; only a test's own call may set granted to false.
public static class AndroidPermission
{
	public static bool granted = true;

	public const string AP_READ_PHONE_STATE = "android.permission.READ_PHONE_STATE";
	public const string AP_WRITE_EXTERNAL_STORAGE = "android.permission.WRITE_EXTERNAL_STORAGE";
	public const string AP_GET_ACCOUNTS = "android.permission.GET_ACCOUNTS";

	public static bool IsPermit(string[] permissions)
	{
		return granted;
	}

	// The device's app-settings screen: there is none to open.
	public static void OpenManageActivity()
	{
	}
}
